/// <summary>
/// Holds the two no-ads subscription product IDs, which match the literals C_HomeScreenController
/// passes to StoreManager, plus a license key.
/// </summary>
public class InAppIDs

{

    // ID of subscriptions

    public const string NoAdsSubscription = "com.bubble.premiumsubscription";

    public const string NoAdsSubscriptionWithTrial = "com.bubble.subscriptionwithtrial";

    public const string LISENCEKEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";


}
