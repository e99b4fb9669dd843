/*
 * Runs a ball's scan trigger. It records on the owning Enemy or CloneBall which slot triggers of
 * other balls it overlaps. While no turn is running, it collects overlapping balls whose tag
 * equals parentTag into scanchild. Gathering a ball also sets that ball's allowScanTrigger, so the
 * search can spread to its neighbours. A short timer starts only when the owner is named
 * Player_Clone(Clone). When it expires, the timer raises isAlreadyScan, which CloneBall polls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_Scan : MonoBehaviour {

	/// <summary>
	/// The owning ball; its object name decides whether parent_Enemy_C or parent_CloneBall_C
	/// receives the slot updates.
	/// </summary>
	public GameObject parent;
	public Enemy parent_Enemy_C;
	public CloneBall parent_CloneBall_C;
	/// <summary>
	/// Colour tag a ball must carry to be gathered; Start fills it for enemies, and
	/// CloneBall.NewTurn writes it for clone balls.
	/// </summary>
	public string parentTag;
	/// <summary>
	/// Balls in the same-colour group, starting with the owner; entries for destroyed objects are
	/// pruned every frame.
	/// </summary>
	public List<GameObject> scanchild;
	public bool isStart;
	/// <summary>
	/// Raised when the timer runs out; CloneBall clears it again after reading it.
	/// </summary>
	public bool isAlreadyScan;
	public float countTime = 0.2f;
	/// <summary>
	/// Latches on the first expiry; nothing in this class clears it, so the timer can finish at
	/// most once.
	/// </summary>
	public bool isStop;

	/// <summary>
	/// Full countdown length, captured in Start and used to refill countTime.
	/// </summary>
	private float temp_countTime;

	// Use this for initialization
	void Start () {
		// Overrides the inspector value, so each countdown lasts 0.3 s, about 18 frames at 60 fps.
		countTime = 0.3f;
		temp_countTime = countTime;
		if (parent.name == "Enemy(Clone)") {
			parentTag = parent.tag;
		}
		// Seeded with the owner so the owning ball always counts as part of its own group.
		scanchild = new List<GameObject> ();
		scanchild.Add (parent);
	}
	
	// Update is called once per frame
	void Update () {
		// The countdown only advances while isStart stays set; any frame without it refills the
		// full time.
		if (isStart && !isStop) {
			countTime -= Time.deltaTime;
		} else {
			countTime = temp_countTime;
		}

		// Expiry fires once, because isStop then blocks both further counting and a second expiry.
		if (countTime <= 0 && !isStop) {
			isAlreadyScan = true;
			isStart = false;
			countTime = temp_countTime;
			isStop = true;
		}

		// Walks backwards so removals don't shift items not yet visited; Unity compares destroyed
		// objects equal to null, which is how they are caught here.
		for (int i = scanchild.Count - 1; i >= 0; i--) {
			if (scanchild [i] == null) {
				scanchild.Remove (scanchild [i]);
			}
		}
	}

	/// <summary>
	/// Does the same slot marking as markTouchedSlots, but on first contact, so the slot is claimed
	/// without waiting for a stay callback.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D target){
		if (parent.name == "Enemy(Clone)") {
			// Triggers sharing this trigger's parent belong to the owning ball itself and are
			// skipped.
			if (transform.parent != target.transform.parent) {
				if (target.tag == "LeftEnemy") {
					// Setting isTouchBall claims the slot, and CloneBall will not attach to a slot
					// whose isTouchBall is already true.
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_Enemy_C.setBottomLeft (target.gameObject);
				}

				if (target.tag == "RightEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_Enemy_C.setBottomRight (target.gameObject);
				}

				if (target.tag == "LeftBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_Enemy_C.setBesideLeft (target.gameObject);
				}

				if (target.tag == "RightBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_Enemy_C.setBesideRight (target.gameObject);
				}
			}

		} else {
			if (transform.parent != target.transform.parent) {
				if (target.tag == "LeftEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_CloneBall_C.setBottomLeft (target.gameObject);
				}

				if (target.tag == "RightEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_CloneBall_C.setBottomRight (target.gameObject);
				}

				if (target.tag == "LeftBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_CloneBall_C.setBesideLeft (target.gameObject);
				}

				if (target.tag == "RightBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_CloneBall_C.setBesideRight (target.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Repeats on every physics step of the overlap, so a ball skipped during a turn is still
	/// gathered once the turn ends.
	/// </summary>
	private void OnTriggerStay2D(Collider2D target){
		markTouchedSlots (target);
		gatherSameColour (target);
	}

	private void markTouchedSlots(Collider2D target){
		if (parent.name == "Enemy(Clone)") {
			if (transform.parent != target.transform.parent) {
				if (target.tag == "LeftEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_Enemy_C.setBottomLeft (target.gameObject);
				}

				if (target.tag == "RightEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_Enemy_C.setBottomRight (target.gameObject);
				}

				if (target.tag == "LeftBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_Enemy_C.setBesideLeft (target.gameObject);
				}

				if (target.tag == "RightBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_Enemy_C.setBesideRight (target.gameObject);
				}
			}

		} else {
			if (transform.parent != target.transform.parent) {
				if (target.tag == "LeftEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_CloneBall_C.setBottomLeft (target.gameObject);
				}

				if (target.tag == "RightEnemy") {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = true;
					parent_CloneBall_C.setBottomRight (target.gameObject);
				}

				if (target.tag == "LeftBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_CloneBall_C.setBesideLeft (target.gameObject);
				}

				if (target.tag == "RightBeside") {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = true;
					parent_CloneBall_C.setBesideRight (target.gameObject);
				}
			}
		}
	}

	private void gatherSameColour(Collider2D target){
		if (!C_GamePlayController.instance.isStartTurn) {
			if (target.tag == parentTag) {
				// Only a player clone starts the finishing timer; enemies gather without raising
				// isAlreadyScan here.
				if (parent.name == "Player_Clone(Clone)") {
					isStart = true;
				}

				// The Contains check keeps each ball in the list once, since this runs on every
				// stay step.
				if (!scanchild.Contains (target.gameObject)) {
					scanchild.Add (target.gameObject);

					// CloneBall.Update keeps its own scan trigger active while allowScanTrigger is
					// set, so the search spreads outward from ball to ball.
					if (target.GetComponent<CloneBall> () != null) {
						target.GetComponent<CloneBall> ().allowScanTrigger = true;
					}

					if (target.GetComponent<Enemy> () != null) {
						target.GetComponent<Enemy> ().allowScanTrigger = true;
					}
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D target){
		if (parent.name == "Enemy(Clone)") {
			if (transform.parent != target.transform.parent) {

				// isTouchBall is released on whichever slot component the leaving collider has;
				// its tag then decides which stored slot is nulled.
				if (target.GetComponent<C_AvoidBottomLR> () != null) {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = false;
				}
				if (target.tag == "LeftEnemy") {
					parent_Enemy_C.setBottomLeft (null);
				}

				if (target.tag == "RightEnemy") {
					parent_Enemy_C.setBottomRight (null);
				}

				if (target.GetComponent<C_AvoidBesideLR> () != null) {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = false;
				}
				if (target.tag == "LeftBeside") {
					parent_Enemy_C.setBesideLeft (null);
				}

				if (target.tag == "RightBeside") {
					parent_Enemy_C.setBesideRight (null);
				}
			}

		} else {
			if (transform.parent != target.transform.parent) {

				if (target.GetComponent<C_AvoidBottomLR> () != null) {
					target.GetComponent<C_AvoidBottomLR> ().isTouchBall = false;
				}
				if (target.tag == "LeftEnemy") {
					parent_CloneBall_C.setBottomLeft (null);
				}

				if (target.tag == "RightEnemy") {
					parent_CloneBall_C.setBottomRight (null);
				}

				if (target.GetComponent<C_AvoidBesideLR> () != null) {
					target.GetComponent<C_AvoidBesideLR> ().isTouchBall = false;
				}
				if (target.tag == "LeftBeside") {
					parent_CloneBall_C.setBesideLeft (null);
				}

				if (target.tag == "RightBeside") {
					parent_CloneBall_C.setBesideRight (null);
				}
			}
		}

		// A leaving ball drops out of the group only between turns; during a turn the list keeps
		// it.
		if (!C_GamePlayController.instance.isStartTurn) {
			if (scanchild.Contains (target.gameObject)) {
				scanchild.Remove (target.gameObject);
			}
		}
	}
}
