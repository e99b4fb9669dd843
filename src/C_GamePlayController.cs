using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a round: lays out the starting grid, keeps the score, brings the rows down and ends the
/// round when a ball reaches the dead line.
/// </summary>
public class C_GamePlayController : MonoBehaviour
{
    public static C_GamePlayController instance;

    public float widthEnemy = 100f;
    public int score_int;
    public bool isStartTurn;
    public bool Run;
    public bool isLose;
    public int rows = 5;
    public GameObject enemy;
    public Transform enemies_Group;
    public Text score_Text;
    public GameObject losePanel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Rows are widthEnemy - 10 apart, the spacing CloneBall snaps to; every other row is
        // shifted half a width and holds one ball less, so all stay within +-500.
        for (int row = 0; row < rows; row++)
        {
            for (float x = row % 2 == 0 ? -500f : -500f + widthEnemy / 2; x <= 500f; x += widthEnemy)
            {
                GameObject ball = Instantiate(enemy, enemies_Group.position, Quaternion.identity);
                ball.transform.parent = enemies_Group;
                ball.transform.localPosition = new Vector3(x, -row * (widthEnemy - 10), 0);
            }
        }
        updateScoreToScreen();
    }

    public void updateScoreToScreen()
    {
        score_Text.text = score_int.ToString();
    }

    public void moveRowsDown()
    {
        enemies_Group.localPosition = enemies_Group.localPosition - new Vector3(0, widthEnemy - 10, 0);
    }

    public void Lose()
    {
        // Several balls crossing the dead line at once end the round once.
        if (isLose)
        {
            return;
        }
        isLose = true;
        losePanel.SetActive(true);
        Time.timeScale = 0;
        if (!PrefsManager.IsIgnoreAds)
        {
            UnityAds.instance.ShowVideoAds();
        }
    }

    public void afterAdsFinish()
    {
        isLose = false;
        losePanel.SetActive(false);
        Time.timeScale = 1;
    }
}
