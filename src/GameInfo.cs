/// <summary>
/// Game information contain information of game url android sharing 
/// </summary>
public static class GameInfo
{
    public static readonly string leaderboard = string.Empty;

    public const string GameName = "";
    public const string URL_img = "";

    /// <summary>
    /// Android store and ad settings; the home screen's more-apps button opens URL_MoreApp.
    /// </summary>
    public static class Android
    {
        public const string URL_RateApp = "";
        /// <summary>
        /// Developer page on the store, passed to Application.OpenURL by openMoreAppsURL.
        /// </summary>
        public const string URL_MoreApp = "https://play.google.com/store/apps/developer?id=Example+Studio";
        public const string UnityAdsID = "";

        //Google Ads ID
        public const string GoogleAds_BannerAds = "";
        public const string GoogleAds_FullAds = "";
        public const string GoogleAds_VideoAds = "";

    }
    /// <summary>
    /// iOS counterpart with the same members as Android, kept separate so each platform has its own
    /// values.
    /// </summary>
    public static class IOS
    {
        public const string URL_RateApp = "";
        public const string URL_MoreApp = "";
        public const string UnityAdsID = "";
        public const string GoogleAds_BannerAds = "";
        public const string GoogleAds_FullAds = "";
        public const string GoogleAds_VideoAds = "";
    }
}
