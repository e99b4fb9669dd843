/*
 * Runs one colored ball in the grid. On start it picks one of six colors at random and sets the
 * matching sprite and tag, then switches off side and lower triggers near the left and right
 * edges. Other code links its lower and side neighbors through the setters. While the player's
 * DontDestroy flag is clear, a ball with neither lower neighbor counts down countDestroy and then
 * destroys itself. Destroying it frees the neighbors' flags, spawns an explosion, adds a point and
 * plays a sound, and touching the DeadLine ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public Image image;
    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    public Sprite image4;
    public Sprite image5;
    public Sprite image6;
    RectTransform rectTransform;
    public int kindOfBall;
    public AudioClip destroySound;

    public float width;
    public int temp;
    public Vector3 vec_temp;
    public GameObject explosion;
    public int temp_CountShot;
    public bool isTouchGroundLeft;
    public bool isTouchGroundRight;
    public GameObject scan_Trigger;
    public GameObject bottomRight_Trigger;
    public GameObject bottomLeft_Trigger;
    public GameObject besideRight_Trigger;
    public GameObject besideLeft_Trigger;

    public GameObject bottomRight;
    public GameObject bottomLeft;
    public GameObject besideRight;
    public GameObject besideLeft;
    /// <summary>
    /// Seconds a ball may go without lower neighbors before it destroys itself; temp_countDestroy
    /// keeps the start value so the timer can be reset.
    /// </summary>
    public float countDestroy = 0.3f;
    private float temp_countDestroy;
    public bool isDestroy;
    public bool allowScanTrigger;

    void Start()
    {
        temp_countDestroy = countDestroy;

        image = GetComponent<Image>();


        // The integer overload of Random.Range excludes the upper bound, so kindOfBall is 1 to 6
        // and the default case is not reached from here.
        kindOfBall = Random.Range(1, 7);


        switch (kindOfBall)
        {
            case 1:
                image.sprite = image1;
                gameObject.tag = "White";
                break;
            case 2:
                image.sprite = image2;
                gameObject.tag = "Red";
                break;
            case 3:
                image.sprite = image3;
                gameObject.tag = "Yellow";
                break;
            case 4:
                image.sprite = image4;
                gameObject.tag = "Pink";
                break;
            case 5:
                image.sprite = image5;
                gameObject.tag = "Green";
                break;
            case 6:
                image.sprite = image6;
                gameObject.tag = "Blue";
                break;
            default:
                image.sprite = image1;
                gameObject.tag = "White";
                break;
        }

        // Local x drives the trigger choices below. Side triggers turn off at or beyond ±460 and
        // lower triggers at or beyond ±495, so a ball at x = -470 keeps its lower-left trigger but
        // loses its left side trigger.
        rectTransform = GetComponent<RectTransform>();


        width = C_GamePlayController.instance.widthEnemy;
        temp = C_GamePlayController.instance.score_int - 1;
        temp_CountShot = C_Player.instance.temp_CountShot - 5;

        //ẩn vùng trigger hai bên
        if (rectTransform.localPosition.x <= -460f)
        {
            besideLeft_Trigger.SetActive(false);
        }
        else
        {
            besideLeft_Trigger.SetActive(true);
        }

        if (rectTransform.localPosition.x >= 460f)
        {
            besideRight_Trigger.SetActive(false);
        }
        else
        {
            besideRight_Trigger.SetActive(true);
        }

        //ẩn vùng trigger dưới trái,dưới phải
        if (rectTransform.localPosition.x <= -495f)
        {
            bottomLeft_Trigger.SetActive(false);
        }
        else
        {
            bottomLeft_Trigger.SetActive(true);
        }

        if (rectTransform.localPosition.x >= 495f)
        {
            bottomRight_Trigger.SetActive(false);
        }
        else
        {
            bottomRight_Trigger.SetActive(true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        //tắt khi tạo bóng mới
        if (!C_Player.instance.DontDestroy)
        {
            scan_Trigger.SetActive(true);
        }
        else
        {
            // While DontDestroy is set, the scan trigger is off and all four neighbor links are
            // cleared, so any link needed later must be set again through the setters.
            scan_Trigger.SetActive(false);
            bottomRight = null;
            bottomLeft = null;
            besideRight = null;
            besideLeft = null;
        }
        // Either path can destroy the ball: the hanging timer inside countDestroyObjects, or a
        // true isDestroy checked right after.
        countDestroyObjects();


        if (isDestroy)
        {
            destroy();
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "DeadLine")
        {
            // A collider tagged DeadLine makes the gameplay controller run Lose before this ball
            // is removed.
            C_GamePlayController.instance.Lose();
            Destroy(gameObject);
        }
    }

    public void setBottomLeft(GameObject left)
    {
        bottomLeft = left;
    }
    public void setBottomRight(GameObject right)
    {
        bottomRight = right;
    }
    public void setBesideLeft(GameObject left)
    {
        besideLeft = left;
    }
    public void setBesideRight(GameObject right)
    {
        besideRight = right;
    }

    private void countDestroyObjects()
    {
        // The timer only runs while both lower links are null and DontDestroy is clear; any lower
        // link or a set DontDestroy resets it. With the default 0.3, a ball left hanging for about
        // 0.3 seconds of scaled time destroys itself.
        if (bottomLeft == null && bottomRight == null && !C_Player.instance.DontDestroy)
        {
            countDestroy -= Time.deltaTime;
        }
        else
        {
            countDestroy = temp_countDestroy;
        }
        // Skipping when isDestroy is set avoids a second destroy call in the same frame from
        // Update, since Destroy only removes the object at frame end and the score would be added
        // twice.
        if (countDestroy <= 0 && !isDestroy)
        {
            destroy();
        }
    }

    public void destroy()
    {
        // Each linked neighbor gets isTouchBall cleared on its C_AvoidBottomLR or C_AvoidBesideLR
        // component; a linked object without that component would throw here.
        if (bottomLeft != null)
        {
            bottomLeft.GetComponent<C_AvoidBottomLR>().isTouchBall = false;
        }
        if (bottomRight != null)
        {
            bottomRight.GetComponent<C_AvoidBottomLR>().isTouchBall = false;
        }
        if (besideLeft != null)
        {
            besideLeft.GetComponent<C_AvoidBesideLR>().isTouchBall = false;
        }
        if (besideRight != null)
        {
            besideRight.GetComponent<C_AvoidBesideLR>().isTouchBall = false;
        }


        GameObject obj = Instantiate(explosion, transform.position, Quaternion.identity);//Clone Es3Bomb
        Destroy(obj, 2f);

        // Each destroyed ball adds one point and refreshes the score display.
        C_GamePlayController.instance.score_int++;
        C_GamePlayController.instance.updateScoreToScreen();
        AudioSource.PlayClipAtPoint(destroySound, transform.position);

        Destroy(gameObject);
    }



    /// <summary>
    /// Parses hex color text after stripping "0x" and "#": pairs one to three give red, green and
    /// blue, and an eight-digit string adds alpha, which otherwise is 255. For example "#FF8000"
    /// gives 255, 128, 0, 255. Fewer than six digits make Substring throw, and a non-hex pair makes
    /// byte.Parse throw.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }
}
