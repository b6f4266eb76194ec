using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class AdTests
{
    List<object> got_ = new List<object>();

    // A fresh SDK with no subscribers, the handler started, and its plain actions recording their names.
    void Init()
    {
        foreach (FieldInfo field in typeof(IronSourceEvents).GetFields())
            field.SetValue(null, null);
        IronSource.Agent = new IronSource();
        IronSourceHandler.Init();
        foreach (FieldInfo field in typeof(IronSourceHandler).GetFields())
            field.SetValue(null, field.FieldType == typeof(Action) ? () => got_.Add(field.Name.Substring(2)) : null);
    }

    [Fact]
    public void InitStartsTheSdkAndRequestsOneInterstitial()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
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
        IronSourcePlacement placement = new IronSourcePlacement("coins", 5);
        IronSourceEvents.onRewardedVideoAdRewardedEvent(placement); // nobody assigned: skipped
        IronSourceHandler.onRewardedVideoAdRewardedEvent = p => got_.Add(p);
        IronSourceHandler.onRewardedVideoAvailabilityChangedEvent = canShow => got_.Add(canShow);
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent(true);
        IronSourceEvents.onRewardedVideoAdOpenedEvent();
        IronSourceEvents.onRewardedVideoAdStartedEvent();
        IronSourceEvents.onRewardedVideoAdClickedEvent(placement);
        IronSourceEvents.onRewardedVideoAdEndedEvent();
        IronSourceEvents.onRewardedVideoAdRewardedEvent(placement);
        IronSourceEvents.onRewardedVideoAdClosedEvent();
        IronSourceEvents.onRewardedVideoAdShowFailedEvent(new IronSourceError(520, "no ad"));
        Assert.Equal(new object[] { true, "RewardedVideoAdOpenedEvent", "RewardedVideoAdStartedEvent", "RewardedVideoAdClickedEvent",
            "RewardedVideoAdEndedEvent", placement, "RewardedVideoAdClosedEvent", "RewardedVideoAdShowFailedEvent" }, got_);
    }

    [Fact]
    public void InterstitialEventsReachTheirActionsAndCloseOrLoadFailureAsksForAReload()
    {
        Init();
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
        Assert.Equal(new[] { "InterstitialAdReadyEven", "InterstitialAdOpenedEvent", "InterstitialAdShowSucceededEvent", "InterstitialAdClickedEvent",
            "InterstitialAdShowFailedEvent", "InterstitialAdClosedEvent", "InterstitialAdLoadFailedEvent" }, got_);
    }

    [Fact]
    public void LoadInterstitialAsksOnlyWhenNoneIsReadyOrPending()
    {
        Init();
        IronSourceHandler.LoadInterstitial();
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(2, IronSource.Agent.interstitialLoads);
        IronSourceEvents.onInterstitialAdLoadFailedEvent(new IronSourceError(509, "no fill"));
        IronSourceHandler.LoadInterstitial();
        IronSourceEvents.onInterstitialAdReadyEvent(); // and shown meanwhile
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(4, IronSource.Agent.interstitialLoads);
        IronSource.Agent.interstitialReady = true;
        IronSourceHandler.LoadInterstitial();
        Assert.Equal(4, IronSource.Agent.interstitialLoads);
    }
}
