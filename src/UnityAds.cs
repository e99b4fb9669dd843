/*
 * Wraps Unity Ads in a singleton that survives scene loads. Start calls MakeInstance, then
 * initializes the SDK with the Android game ID when the platform supports ads. ShowVideoAds and
 * ShowRewardedVideo play the "video" and "rewardedVideo" placements only when ready, and otherwise
 * log a message. A finished rewarded video calls afterAdsFinish on the gameplay controller, but
 * only while the GamePlay scene is active.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
public class UnityAds : MonoBehaviour
{
    public static UnityAds instance;
    //Game IDs
    private string gameID_IOS = "";
    private string gameID_Android = "";

    public string gameID;
    public bool enableTestMode;

    public int count = 0;

    #region Make Instance

    void MakeInstance()

    {

        DontDestroyOnLoad(this);

        // Any copy beyond the first is destroyed so a single object persists across scenes, and
        // instance is set only while still null.
        if (FindObjectsOfType(GetType()).Length > 1)

        {

            Destroy(gameObject);

        }



        if (instance == null)

        {

            instance = this;

        }

    }

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        MakeInstance();
        gameID = gameID_Android;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameID, enableTestMode);
        }
    }

    public void ShowVideoAds()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
        else
        {
            Debug.Log("Ad not loaded");
        }
    }

    public void ShowRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // resultCallback routes the outcome to HandleShowResult; ShowVideoAds passes no
            // callback, so it grants nothing.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ad not loaded");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                // Matches the scene by the same text as C_HomeScreenController.gameplay, and
                // C_GamePlayController.instance is only touched inside that scene.
                if (SceneManager.GetActiveScene().name == "GamePlay")
                {
                    //after watch vide ads
                    C_GamePlayController.instance.afterAdsFinish();
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

}
