using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class AdTests
{
    // A fresh SDK with no subscribers, then the handler's start.
    static void Init()
    {
        foreach (var field in typeof(IronSourceEvents).GetFields())
            field.SetValue(null, null);
        IronSource.Agent = new IronSource();
        IronSourceHandler.Init();
    }

    [Fact]
    public void InitStartsTheSdkAndRequestsOneInterstitial()
    {
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Init();
        Assert.True(IronSourceConfig.Instance.clientSideCallbacks && IronSource.Agent.adaptersDebug && IronSource.Agent.integrationValidated);
        Assert.Contains("getAdvertiserId : 00000000-0000-0000-0000-000000000000", log.ToString());
        Assert.Equal("uniqueUserId", IronSource.Agent.userId);
        Assert.Null(IronSource.Agent.appKey); // the app key goes to the SDK on iPhone only
        Assert.Equal(1, IronSource.Agent.interstitialLoads);
        Assert.All(typeof(IronSourceEvents).GetFields().Where(f => f.FieldType != typeof(bool)), f => Assert.NotNull(f.GetValue(null)));
    }

    [Fact]
    public void RewardedVideoEventsReachTheirActions()
    {
        Init();
        List<object> got = new List<object>();
        IronSourcePlacement placement = new IronSourcePlacement("coins", 5);
        IronSourceHandler.onRewardedVideoAdRewardedEvent = p => got.Add(p);
        IronSourceHandler.onRewardedVideoAvailabilityChangedEvent = canShow => got.Add(canShow);
        IronSourceHandler.onRewardedVideoAdOpenedEvent = () => got.Add("opened");
        IronSourceHandler.onRewardedVideoAdStartedEvent = () => got.Add("started");
        IronSourceHandler.onRewardedVideoAdEndedEvent = () => got.Add("ended");
        IronSourceHandler.onRewardedVideoAdClosedEvent = () => got.Add("closed");
        IronSourceHandler.onRewardedVideoAdShowFailedEvent = () => got.Add("show failed");
        IronSourceHandler.onRewardedVideoAdClickedEvent = null;

        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent(true);
        IronSourceEvents.onRewardedVideoAdOpenedEvent();
        IronSourceEvents.onRewardedVideoAdStartedEvent();
        IronSourceEvents.onRewardedVideoAdClickedEvent(placement);
        IronSourceEvents.onRewardedVideoAdEndedEvent();
        IronSourceEvents.onRewardedVideoAdRewardedEvent(placement);
        IronSourceEvents.onRewardedVideoAdClosedEvent();
        IronSourceEvents.onRewardedVideoAdShowFailedEvent(new IronSourceError(520, "no ad"));
        Assert.Equal(new object[] { true, "opened", "started", "ended", placement, "closed", "show failed" }, got);
    }

    [Fact]
    public void InterstitialEventsReachTheirActionsAndCloseOrFailureAsksForAReload()
    {
        Init();
        List<string> got = new List<string>();
        IronSourceHandler.onInterstitialAdReadyEven = () => got.Add("ready");
        IronSourceHandler.onInterstitialAdOpenedEvent = () => got.Add("opened");
        IronSourceHandler.onInterstitialAdShowSucceededEvent = () => got.Add("shown");
        IronSourceHandler.onInterstitialAdClickedEvent = () => got.Add("clicked");
        IronSourceHandler.onInterstitialAdShowFailedEvent = () => got.Add("show failed");
        IronSourceHandler.onInterstitialAdClosedEvent = () => got.Add("closed");
        IronSourceHandler.onInterstitialAdLoadFailedEvent = () => got.Add("load failed");
        IronSourceError error = new IronSourceError(509, "no fill");

        IronSourceEvents.onInterstitialAdReadyEvent();
        IronSourceEvents.onInterstitialAdOpenedEvent();
        IronSourceEvents.onInterstitialAdShowSucceededEvent();
        IronSourceEvents.onInterstitialAdClickedEvent();
        IronSourceEvents.onInterstitialAdShowFailedEvent(error);
        Assert.False(IronSourceEvents.is_need_load_interstitial);
        IronSourceEvents.onInterstitialAdClosedEvent();
        Assert.True(IronSourceEvents.is_need_load_interstitial);
        IronSourceEvents.is_need_load_interstitial = false;
        IronSourceEvents.onInterstitialAdLoadFailedEvent(error);
        Assert.True(IronSourceEvents.is_need_load_interstitial);
        Assert.Equal(new[] { "ready", "opened", "shown", "clicked", "show failed", "closed", "load failed" }, got);
    }

    [Fact]
    public void LoadInterstitialAsksOnlyWhenNoneIsReadyOrPending()
    {
        Init();
        IronSourceEvents.onInterstitialAdLoadFailedEvent(new IronSourceError(509, "no fill"));
        IronSourceHandler.LoadInterstitial();
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(2, IronSource.Agent.interstitialLoads);
        IronSourceEvents.onInterstitialAdLoadFailedEvent(new IronSourceError(509, "no fill"));
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(3, IronSource.Agent.interstitialLoads);
        IronSourceEvents.onInterstitialAdReadyEvent();
        IronSourceHandler.LoadInterstitial(); // the ready one was shown meanwhile
        Assert.Equal(4, IronSource.Agent.interstitialLoads);
        IronSourceEvents.onInterstitialAdReadyEvent();
        IronSource.Agent.interstitialReady = true;
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(4, IronSource.Agent.interstitialLoads);
    }
}
