using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shooter at the bottom: holds the colour of the next ball, fires it toward a tap and bursts
/// the group the landed ball joins.
/// </summary>
public class C_Player : MonoBehaviour
{
    public static C_Player instance;

    public Image image;
    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    public Sprite image4;
    public Sprite image5;
    public Sprite image6;
    public int kindOfBall;
    public GameObject player_Clone;
    public Transform enemies_Group;
    public Vector2 direction;
    public bool DontDestroy;
    public int countShot;
    public int temp_CountShot;
    public bool IsReadyCatch;
    public bool isBallAlreadyModify;
    public bool isScan_Cloneball;
    public bool isTakeScanTrigger;
    public GameObject scan_Trigger;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        image = GetComponent<Image>();
        NewBall();
    }

    void Update()
    {
        // A tap at or below the player fires nothing, nor one while a ball runs or time is stopped.
        if (Input.GetMouseButtonUp(0) && !C_GamePlayController.instance.Run && Time.timeScale > 0 && Input.mousePosition.y > transform.position.y)
        {
            direction = Input.mousePosition - transform.position;
            C_GamePlayController.instance.Run = true;
            C_GamePlayController.instance.isStartTurn = true;
            DontDestroy = true;
            // CloneBall snaps in Enemies_Group's space, so the new ball lives in that group.
            GameObject ball = Instantiate(player_Clone, transform.position, Quaternion.identity);
            ball.transform.parent = enemies_Group;
        }

        if (IsReadyCatch)
        {
            C_GamePlayController.instance.isStartTurn = false;
            DontDestroy = false;
            IsReadyCatch = false;
        }

        if (isBallAlreadyModify)
        {
            temp_CountShot = countShot;
            NewBall();
            if (countShot % 5 == 0)
            {
                C_GamePlayController.instance.moveRowsDown();
            }
            isBallAlreadyModify = false;
        }

        if (isScan_Cloneball && isTakeScanTrigger)
        {
            burstGroup();
            isScan_Cloneball = false;
            isTakeScanTrigger = false;
        }
    }

    public Vector2 takeDirection()
    {
        return direction;
    }

    /// <summary>
    /// Gathers the connected group of the landed ball's colour through each member's own scan
    /// trigger; three or more balls burst.
    /// </summary>
    private void burstGroup()
    {
        // A ball destroyed this frame still compares equal to null and does not count.
        List<GameObject> group = scan_Trigger.GetComponent<C_Scan>().scanchild.FindAll(ball => ball != null);
        for (int i = 0; i < group.Count; i++)
        {
            Enemy enemy = group[i].GetComponent<Enemy>();
            GameObject memberScan = enemy != null ? enemy.scan_Trigger : group[i].GetComponent<CloneBall>().scan_Trigger;
            foreach (GameObject ball in memberScan.GetComponent<C_Scan>().scanchild)
            {
                if (ball != null && !group.Contains(ball))
                {
                    group.Add(ball);
                }
            }
        }

        if (group.Count >= 3)
        {
            foreach (GameObject ball in group)
            {
                if (ball.GetComponent<Enemy>() != null)
                {
                    ball.GetComponent<Enemy>().isDestroy = true;
                }
                else
                {
                    ball.GetComponent<CloneBall>().isDestroy = true;
                }
            }
        }
    }

    private void NewBall()
    {
        kindOfBall = Random.Range(1, 7);

        switch (kindOfBall)
        {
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
            default:
                image.sprite = image6;
                break;
        }
    }
}
