// Stand-in for the IronSource ad SDK, with no ad network: the agent keeps what it was asked, and
// whoever plays the network (a test) raises IronSourceEvents.

public class IronSourceConfig
{
    public static IronSourceConfig Instance = new IronSourceConfig();
    public bool clientSideCallbacks;
    public void setClientSideCallbacks(bool status) => clientSideCallbacks = status;
}

public class IronSource
{
    public static IronSource Agent = new IronSource();
    public string appKey, userId;
    public bool adaptersDebug, integrationValidated, interstitialReady;
    public int interstitialLoads;

    // No device here: the id that a device reports when tracking is off.
    public string getAdvertiserId() => "00000000-0000-0000-0000-000000000000";
    public void setAdaptersDebug(bool enabled) => adaptersDebug = enabled;
    public void setUserId(string id) => userId = id;
    /// <summary>
    /// Only stores the key, where the SDK would start its ad networks.
    /// </summary>
    public void init(string key) => appKey = key;
    public void validateIntegration() => integrationValidated = true;
    /// <summary>
    /// Only counts requests: no ad arrives, and isInterstitialReady reports whatever a test set.
    /// </summary>
    public void loadInterstitial() => interstitialLoads++;
    public bool isInterstitialReady() => interstitialReady;
}

public class IronSourceEvents
{
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent, onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static bool is_need_load_interstitial;
}

public class IronSourcePlacement(string rewardName, int rewardAmount)
{
    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
}

public class IronSourceError(int code, string description)
{
    public int getCode() => code;
    public string getDescription() => description;
}
