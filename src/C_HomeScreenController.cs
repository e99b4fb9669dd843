/*
 * Sets up the home screen. Start reads the stored coin count into the label and hides the in-app
 * button when PrefsManager reports ads as ignored. It also preselects option 0 and logs into the
 * leaderboard service after a short delay. SelectOption stores the chosen index in x, which
 * PurchaseNoAds later reads to pick one of two subscription packages. The other handlers load the
 * gameplay scene, open leaderboards or open store pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class C_HomeScreenController : MonoBehaviour
{
    /// <summary>
    /// Scene name passed to SceneManager.LoadScene, so it must match a scene added to the build.
    /// </summary>
    public const string gameplay = "GamePlay";

    public Text coin_Text;
    public int coin_Int;
    public GameObject InAppBtn;

    public GameObject selectionBtn1;
    public GameObject selectionBtn2;
    public Image img1;
    public Image img2;
    public Button purchaseButton;
    /// <summary>
    /// Index of the highlighted subscription: 0 buys the plain package, 1 the trial one, and any
    /// other value makes PurchaseNoAds do nothing.
    /// </summary>
    public int x = 0;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Wait());
        coin_Int = CoinController.instance.GetCoinFromDevice();

        coin_Text.text = coin_Int.ToString();
        InAppBtn.SetActive(!PrefsManager.IsIgnoreAds);

        SelectOption(0);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(.01f);
        LeaderBoardController.instance.LoginGameCenter();
    }

    public void PurchaseNoAds()
    {

        if (x == 0)
        {
            StoreManager.instance.PurchasePackage("com.bubble.premiumsubscription");
            Debug.LogError("Purchase No Ads");
        }

        else if (x == 1)
        {
            StoreManager.instance.PurchasePackage("com.bubble.subscriptionwithtrial");
            Debug.LogError("Purchase No Ads Trial");
        }
    }

    public void SelectOption(int i)
    {
        Debug.Log(i);
        x = i;
        selectionBtn1.SetActive(false);
        selectionBtn2.SetActive(false);
        img1.enabled = false;
        img2.enabled = false;
        if (i == 0)
        {
            selectionBtn1.SetActive(true);
            img1.enabled = true;
        }
        if (i == 1)
        {
            selectionBtn2.SetActive(true);
            img2.enabled = true;
        }
    }

    public void playButton()
    {
        SceneManager.LoadScene(gameplay);
    }

    public void leaderBoardIOSButton()
    {
        LeaderBoardController.instance.OpenLeaderboards();
    }

    public void leaderBoardAndroidButton()
    {
    }
    public void shareFBButton()
    {
    }

    public void openMoreAppsURL()
    {
        Application.OpenURL(GameInfo.Android.URL_MoreApp);
    }
    public void openAppURL()
    {
        Application.OpenURL("market://details?id=com.examplestudio.bubbleshooter");
    }

}
