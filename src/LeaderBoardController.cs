using UnityEngine;

public class LeaderBoardController : MonoBehaviour
{
    public static LeaderBoardController instance;

    void Awake()
    {
        instance = this;
    }

    public void LoginGameCenter()
    {
        // The result is only logged; the leaderboard is not opened.
        Social.localUser.Authenticate(LogLogin);
    }

    /// <summary>
    /// Shows the leaderboard when the player is signed in; otherwise signs in first.
    /// </summary>
    public void OpenLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // After a failed sign-in nothing is shown; the next call tries to sign in again.
            Social.localUser.Authenticate(success =>
            {
                LogLogin(success);
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
    }

    private void LogLogin(bool success)
    {
        Debug.Log(success ? "Leaderboard login succeeded" : "Leaderboard login failed");
    }
}
