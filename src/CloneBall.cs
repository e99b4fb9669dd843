/*
 * Drives a shot ball that flies at a capped speed and bounces off objects tagged GroundLeft or
 * GroundRight. On first entering a free slot trigger of another ball, it stops and claims that
 * slot. It then takes the colour tag for kindOfBall and slides into the matching grid position
 * inside Enemies_Group. Its scan trigger's C_Scan gathers same-colour neighbours; once that scan
 * reports done, a destroy countdown runs only while both bottom slot references are empty. destroy
 * releases claimed slots, adds to the score and removes the ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloneBall : MonoBehaviour {

	public AudioClip destroySound;

	public float limitvelocity = 10f;
	public GameObject player;
	public RectTransform rect;
	public Rigidbody2D mrigid;
	/// <summary>
	/// Travel direction; it is zeroed on attachment, which stops the body and is one condition for
	/// the destroy countdown.
	/// </summary>
	public Vector2 direction;
	public float timeOnCollision;
	/// <summary>
	/// Set on the first attachment; it blocks every later slot entry from attaching the ball again.
	/// </summary>
	public bool isCollision;
	public Image image;
	public Sprite image1;
	public Sprite image2;
	public Sprite image3;
	public Sprite image4;
	public Sprite image5;
	public Sprite image6;
	/// <summary>
	/// Colour index 1 to 6 copied from the player in NewTurn; any other value falls back to white.
	/// </summary>
	public int kindOfBall;
	public int temp;
	public Vector3 vec_temp;
	public float width;
	public int temp_CountShot;
	public bool isModifyLeftRight;
	public RectTransform target_pos;
	public Vector3 target_pos_local;
	public Vector3 target_pos_world;
	public Vector3 target_inverse_pos;
	public Vector3 target_final_pos;
	public Transform group;
	public bool isTouchGroundLeft;
	public bool isTouchGroundRight; 
	public GameObject scan_Trigger;
	public GameObject bottomRight_Trigger;
	public GameObject bottomLeft_Trigger;
	public GameObject besideRight_Trigger;
	public GameObject besideLeft_Trigger;
	/// <summary>
	/// Slot triggers of other balls that this ball's scan trigger currently overlaps; C_Scan sets
	/// them through the setters below and nulls them on exit.
	/// </summary>
	public GameObject bottomRight;
	public GameObject bottomLeft;
	public GameObject besideRight;
	public GameObject besideLeft;
	public bool isAllowTrigger;
	private float temp_countDestroy;
	/// <summary>
	/// Seconds the ball must satisfy the countdown conditions before destroy runs; Start captures
	/// it as the refill value.
	/// </summary>
	public float countDestroy = 0.3f;
	public bool isFinishmodifyCloneball;
	public GameObject explosion;
	public bool isDestroy;
	/// <summary>
	/// Copied onto scan_Trigger's active state every frame; C_Scan sets it on balls it gathers.
	/// </summary>
	public bool allowScanTrigger;
	public bool AllowCountDestroy;

	// Use this for initialization
	void Start () {
		temp_countDestroy = countDestroy;
		C_Player.instance.scan_Trigger = scan_Trigger;
		C_Player.instance.isTakeScanTrigger = true;
		group = GameObject.Find ("Enemies_Group").GetComponent<Transform>();
		player = GameObject.Find ("Player");
		mrigid = GetComponent<Rigidbody2D> ();
		rect = GetComponent<RectTransform> ();
		width = C_GamePlayController.instance.widthEnemy;
		temp = C_GamePlayController.instance.score_int - 1;
		direction = C_Player.instance.takeDirection ();
		image = GetComponent<Image> ();
		// NewTurn writes image.sprite and the scan trigger's parentTag, so it must run after image
		// is fetched.
		NewTurn ();
		temp_CountShot = C_Player.instance.temp_CountShot;
	}
	
	// Update is called once per frame
	void Update () {
		// Reassigned every frame, so bounces never change the speed; direction (30, 40), length
		// 50, gives a velocity of (6, 8).
		mrigid.velocity = Vector2.ClampMagnitude(direction, limitvelocity);

		if (allowScanTrigger) {
			scan_Trigger.SetActive (true);
		} else {
			scan_Trigger.SetActive (false);
		}

		modifyLeftOrRight ();
		countDestroyObjects ();

		// One-shot handoff: both flags are cleared here, so the player is told once and
		// destruction may start counting.
		if (isFinishmodifyCloneball && scan_Trigger.GetComponent<C_Scan> ().isAlreadyScan) {
			C_Player.instance.isScan_Cloneball = true;
			scan_Trigger.GetComponent<C_Scan> ().isAlreadyScan = false;
			isFinishmodifyCloneball = false;
			AllowCountDestroy = true;
		}

		// isDestroy is public and never set in this class; when it is true, the ball is destroyed
		// on this Update.
		if (isDestroy) {
			destroy ();
		}
	}

	private void OnTriggerEnter2D(Collider2D target){
		// Each branch below needs the touched slot to be unclaimed; otherwise the ball keeps
		// flying.
		if (!isCollision) {
			if (target.tag == "LeftEnemy") {
				if (!target.GetComponent<C_AvoidBottomLR> ().isTouchBall) {
					// With its collider made a trigger and its body kinematic, the attached ball
					// no longer bounces or gets pushed.
					GetComponent<CircleCollider2D> ().isTrigger = true;
					direction = Vector2.zero;
					mrigid.isKinematic = true;
					// The slot trigger's parent is the ball being attached to; its world position
					// is converted into Enemies_Group space.
					target_pos = target.transform.parent.gameObject.GetComponent<RectTransform> ();
					target_pos_local = target_pos.position;
					target_inverse_pos = group.InverseTransformPoint (target_pos_local);
					// Bottom slots sit half a width sideways and width minus 10 lower; for width
					// 60 and a neighbour at (100, 200), the left slot gives (70, 150).
					target_final_pos = new Vector3 (target_inverse_pos.x - (width / 2), target_inverse_pos.y - (width - 10), target_pos.localPosition.z);
					vec_temp = target_final_pos;
					isModifyLeftRight = true;

					// The tag must match the parentTag that NewTurn wrote for the same kindOfBall,
					// so C_Scan instances gather this ball as the same colour.
					switch (kindOfBall) {
					case 1:
						gameObject.tag = "White";
						break;
					case 2:
						gameObject.tag = "Red";
						break;
					case 3:
						gameObject.tag = "Yellow";
						break;
					case 4:
						gameObject.tag = "Pink";
						break;
					case 5:
						gameObject.tag = "Green";
						break;
					case 6:
						gameObject.tag = "Blue";
						break;
					default:
						gameObject.tag = "White";
						break;
					}

					C_Player.instance.IsReadyCatch = true;
					isCollision = true;
					C_GamePlayController.instance.Run = false;
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					scan_Trigger.SetActive (true);
					allowScanTrigger = true;
					isFinishmodifyCloneball = true;
				}
			}

			if (target.tag == "RightEnemy") {
				if (!target.GetComponent<C_AvoidBottomLR> ().isTouchBall) {
					GetComponent<CircleCollider2D> ().isTrigger = true;
					direction = Vector2.zero;
					mrigid.isKinematic = true;
					target_pos = target.transform.parent.gameObject.GetComponent<RectTransform> ();
					target_pos_local = target_pos.position;
					target_inverse_pos = group.InverseTransformPoint (target_pos_local);
					// Mirror of the left case: for width 60 and a neighbour at (100, 200), the
					// target is (130, 150).
					target_final_pos = new Vector3 (target_inverse_pos.x + (width / 2), target_inverse_pos.y - (width - 10), target_pos.localPosition.z);
					vec_temp = target_final_pos;
					isModifyLeftRight = true;

					switch (kindOfBall) {
					case 1:
						gameObject.tag = "White";
						break;
					case 2:
						gameObject.tag = "Red";
						break;
					case 3:
						gameObject.tag = "Yellow";
						break;
					case 4:
						gameObject.tag = "Pink";
						break;
					case 5:
						gameObject.tag = "Green";
						break;
					case 6:
						gameObject.tag = "Blue";
						break;
					default:
						gameObject.tag = "White";
						break;
					}

					C_Player.instance.IsReadyCatch = true;
					isCollision = true;
					C_GamePlayController.instance.Run = false;
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					scan_Trigger.SetActive (true);
					allowScanTrigger = true;
					isFinishmodifyCloneball = true;
				}
			}

			if (target.tag == "RightBeside") {
				if (!target.GetComponent<C_AvoidBesideLR> ().isTouchBall) {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					GetComponent<CircleCollider2D> ().isTrigger = true;
					direction = Vector2.zero;
					mrigid.isKinematic = true;
					target_pos = target.transform.parent.gameObject.GetComponent<RectTransform> ();
					target_pos_local = target_pos.position;
					target_inverse_pos = group.InverseTransformPoint (target_pos_local);
					// Beside slots are one full width to the side at the same height; for width 60
					// and a neighbour at (100, 200), this gives (160, 200).
					target_final_pos = new Vector3 (target_inverse_pos.x + width, target_inverse_pos.y, target_pos.localPosition.z);
					vec_temp = target_final_pos;
					isModifyLeftRight = true;

					switch (kindOfBall) {
					case 1:
						gameObject.tag = "White";
						break;
					case 2:
						gameObject.tag = "Red";
						break;
					case 3:
						gameObject.tag = "Yellow";
						break;
					case 4:
						gameObject.tag = "Pink";
						break;
					case 5:
						gameObject.tag = "Green";
						break;
					case 6:
						gameObject.tag = "Blue";
						break;
					default:
						gameObject.tag = "White";
						break;
					}

					C_Player.instance.IsReadyCatch = true;
					isCollision = true;
					C_GamePlayController.instance.Run = false;
					scan_Trigger.SetActive (true);
					allowScanTrigger = true;
					isFinishmodifyCloneball = true;
				}
			}

			if (target.tag == "LeftBeside") {
				if (!target.GetComponent<C_AvoidBesideLR> ().isTouchBall) {
					GetComponent<CircleCollider2D> ().isTrigger = true;
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					direction = Vector2.zero;
					mrigid.isKinematic = true;
					target_pos = target.transform.parent.gameObject.GetComponent<RectTransform> ();
					target_pos_local = target_pos.position;
					target_inverse_pos = group.InverseTransformPoint (target_pos_local);
					target_final_pos = new Vector3 (target_inverse_pos.x - width, target_inverse_pos.y, target_pos.localPosition.z);
					vec_temp = target_final_pos;
					isModifyLeftRight = true;

					switch (kindOfBall) {
					case 1:
						gameObject.tag = "White";
						break;
					case 2:
						gameObject.tag = "Red";
						break;
					case 3:
						gameObject.tag = "Yellow";
						break;
					case 4:
						gameObject.tag = "Pink";
						break;
					case 5:
						gameObject.tag = "Green";
						break;
					case 6:
						gameObject.tag = "Blue";
						break;
					default:
						gameObject.tag = "White";
						break;
					}

					C_Player.instance.IsReadyCatch = true;
					isCollision = true;
					C_GamePlayController.instance.Run = false;
					scan_Trigger.SetActive (true);
					allowScanTrigger = true;
					isFinishmodifyCloneball = true;
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D target){
	}

	private void OnCollisionEnter2D(Collision2D target){
		if(target.gameObject.tag == "GroundLeft" || target.gameObject.tag == "GroundRight"){
			// Reflect mirrors the direction across the wall normal; (5, 5) against normal (-1, 0)
			// becomes (-5, 5).
			direction = Vector2.Reflect(direction, target.contacts [0].normal);
		}
	}

	private void OnCollisionStay2D(Collision2D target){
		if (target.gameObject.tag == "GroundLeft" || target.gameObject.tag == "GroundRight") {
			timeOnCollision += Time.deltaTime;
			// After 0.2 s of unbroken wall contact, toggling simulation off and on drops the
			// body's current contacts, and the timer restarts.
			if (timeOnCollision >= 0.2f) {
				Debug.Log ("Sleep1");
				timeOnCollision = 0f;
				mrigid.simulated = false;
				mrigid.simulated = true;
			}
		}
	}

	private void OnCollisionExit2D(Collision2D target){
		if (target.gameObject.tag == "GroundLeft" || target.gameObject.tag == "GroundRight") {
			// Leaving the wall restarts the contact timer, so separate short touches never add up.
			timeOnCollision = 0f;
		}
	}

	private void NewTurn(){
		kindOfBall = C_Player.instance.kindOfBall;

		switch (kindOfBall) {
		case 1:
			image.sprite = image1;
			break;
		case 2:
			image.sprite = image2;
			break;
		case 3:
			image.sprite = image3;
			break;
		case 4:
			image.sprite = image4;
			break;
		case 5:
			image.sprite = image5;
			break;
		case 6:
			image.sprite = image6;
			break;
		default:
			image.sprite = image1;
			break;
		}

		switch (kindOfBall) {
		case 1:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "White";
			break;
		case 2:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "Red";
			break;
		case 3:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "Yellow";
			break;
		case 4:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "Pink";
			break;
		case 5:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "Green";
			break;
		case 6:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "Blue";
			break;
		default:
			scan_Trigger.GetComponent<C_Scan> ().parentTag = "White";
			break;
		}
	}


	private void modifyLeftOrRight(){
		if (isCollision && isModifyLeftRight) {
			// Moves at most 20 units per frame; MoveTowards lands exactly on the target once
			// within range, so the equality test below eventually passes.
			rect.localPosition = Vector3.MoveTowards (rect.localPosition, vec_temp, 20);

			if (rect.localPosition == vec_temp) {
				isModifyLeftRight = false;
				C_Player.instance.countShot++;
				C_Player.instance.isBallAlreadyModify = true;

				// Edge slot triggers are turned off, the beside ones at |x| ≥ 460 and the bottom
				// ones at |x| ≥ 495; at x = -470, beside-left is off and bottom-left stays on.
				if (rect.localPosition.x <= -460f) {
					besideLeft_Trigger.SetActive (false);
				} else {
					besideLeft_Trigger.SetActive (true);
				}

				if (rect.localPosition.x >= 460f) {
					besideRight_Trigger.SetActive (false);
				} else {
					besideRight_Trigger.SetActive (true);
				}

				if (rect.localPosition.x <= -495f) {
					bottomLeft_Trigger.SetActive (false);
				} else {
					bottomLeft_Trigger.SetActive (true);
				}

				if (rect.localPosition.x >= 495f) {
					bottomRight_Trigger.SetActive (false);
				} else {
					bottomRight_Trigger.SetActive (true);
				}

			}
		}
	}

	/// <summary>
	/// Called by C_Scan with the overlapped slot trigger, or with null when it leaves.
	/// </summary>
	public void setBottomLeft(GameObject left){
		bottomLeft = left;
	}

	public void setBottomRight(GameObject right){
		bottomRight = right;
	}

	public void setBesideLeft(GameObject left){
		besideLeft = left;
	}

	public void setBesideRight(GameObject right){
		besideRight = right;
	}

	private void countDestroyObjects(){
		// Counts down only after the scan is done, with both bottom references empty, the ball
		// stopped and the player allowing destruction; any failed condition refills the timer.
		if (AllowCountDestroy && bottomLeft == null && bottomRight == null && direction == Vector2.zero && !C_Player.instance.DontDestroy) {
			countDestroy -= Time.deltaTime;
		} else {
			countDestroy = temp_countDestroy;
		}

		if (countDestroy <= 0 && !isDestroy) {
			destroy ();
		}
	}

	public void destroy(){
		// Releases every slot this ball still holds, so other balls can attach there.
		if (bottomLeft != null) {
			bottomLeft.GetComponent<C_AvoidBottomLR> ().isTouchBall = false;
		}
		if (bottomRight != null) {
			bottomRight.GetComponent<C_AvoidBottomLR> ().isTouchBall = false;
		}
		if (besideLeft != null) {
			besideLeft.GetComponent<C_AvoidBesideLR> ().isTouchBall = false;
		}
		if (besideRight != null) {
			besideRight.GetComponent<C_AvoidBesideLR> ().isTouchBall = false;
		}

		GameObject effectObj = Instantiate (explosion, this.transform.position, Quaternion.identity);
		// The explosion effect object is removed after 2 seconds.
		Destroy (effectObj,2);

		C_GamePlayController.instance.score_int++;
		C_GamePlayController.instance.updateScoreToScreen ();	
		AudioSource.PlayClipAtPoint(destroySound, transform.position);
		Destroy (this.gameObject);
	}
}
