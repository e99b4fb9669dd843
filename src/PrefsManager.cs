/*
 * Static wrappers that store purchase and trial state in PlayerPrefs. Each bool is saved as an
 * int, 1 for true and 0 for false, and the trial dates are saved as strings. A key never written
 * reads as 0 or an empty string, so every flag starts out false.
 */
using UnityEngine;

public class PrefsManager : MonoBehaviour
{
    /// <summary>
    /// These strings are the PlayerPrefs keys, so renaming one loses values already saved on a
    /// device.
    /// </summary>
    private static string noAds = "_NoAds";
    private static string purchasesRestored = "_purchasesRestored";

    private static string isOfferGiven= "iog";
    private static string isTrialExpired="ite";
    private static string trialStartDate="tsd";
    private static string trialFinishDate="tfd";

    public static bool IsIgnoreAds
    {
        get { return (PlayerPrefs.GetInt(noAds) == 1); }
        set { PlayerPrefs.SetInt(noAds, value ? 1 : 0); }
    }

    public static string TrialStartDate
    {
        get { return PlayerPrefs.GetString(trialStartDate); }
        set { PlayerPrefs.SetString(trialStartDate, value ); }
    }

    public static string TrialFinishDate
    {
        get { return PlayerPrefs.GetString(trialFinishDate); }
        set { PlayerPrefs.SetString(trialFinishDate, value ); }
    }

    public static bool IsOfferGiven
    {
        get { return (PlayerPrefs.GetInt(isOfferGiven) == 1); }
        set { PlayerPrefs.SetInt(isOfferGiven, value ? 1 : 0); }
    }

    public static bool IsTrialExpired
    {
        get { return (PlayerPrefs.GetInt(isTrialExpired) == 1); }
        set { PlayerPrefs.SetInt(isTrialExpired, value ? 1 : 0); }
    }


    public static bool PurchasesRestored
    {
        get { return (PlayerPrefs.GetInt(purchasesRestored) == 1); }
        set { PlayerPrefs.SetInt(purchasesRestored, value ? 1 : 0); }
    }
}
