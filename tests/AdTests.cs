using System.Text.RegularExpressions;
using static IronSourceEvents;

public class AdTests
{
    List<object> got_ = new List<object>();

    // A fresh SDK, the handler started, its plain actions recording their names.
    IronSource Init()
    {
        // The events are static, so without this, subscriptions from an earlier test would still
        // be in place when IronSourceHandler.Init adds its own.
        foreach (var field in typeof(IronSourceEvents).GetFields())
            field.SetValue(null, null);
        IronSource.Agent = new IronSource();
        IronSourceHandler.Init();
        // Each plain Action records the part of its own field name between "Ad" and "Even"; for
        // example, onInterstitialAdClosedEvent records "Closed". Every other field is set to null,
        // so the tests assign the typed actions themselves. Each lambda keeps its own loop
        // variable.
        foreach (var field in typeof(IronSourceHandler).GetFields())
            field.SetValue(null, field.FieldType == typeof(Action) ? () => got_.Add(Regex.Match(field.Name, "Ad(.*)Even").Groups[1].Value) : null);
        return IronSource.Agent;
    }

    [Fact]
    public void InitStartsTheSdkAndRequestsOneInterstitial()
    {
        // The stub's Debug.Log writes to Console, so capturing Console output lets the test read
        // what was logged.
        var log = new StringWriter();
        Console.SetOut(log);
        IronSource agent = Init();
        Assert.True(IronSourceConfig.Instance.clientSideCallbacks && agent.integrationValidated);
        Assert.Contains("getAdvertiserId : 00000000-0000-0000-0000-000000000000", log.ToString());
        // Init has already requested one interstitial, which later counts start from.
        Assert.Equal(("uniqueUserId", null, 1), (agent.userId, agent.appKey, agent.interstitialLoads)); // app key: iPhone only
    }

    [Fact]
    public void RewardedVideoEventsReachTheirActions()
    {
        Init();
        var placement = new IronSourcePlacement("coins", 5);
        // This runs before any action is assigned, and the expected list leaves it out, so the
        // handler must skip a missing action.
        onRewardedVideoAdRewardedEvent(placement); // nobody assigned: skipped
        IronSourceHandler.onRewardedVideoAdRewardedEvent = got_.Add;
        IronSourceHandler.onRewardedVideoAvailabilityChangedEvent = canShow => got_.Add(canShow);
        onRewardedVideoAvailabilityChangedEvent(true);
        onRewardedVideoAdOpenedEvent();
        onRewardedVideoAdStartedEvent();
        onRewardedVideoAdClickedEvent(placement);
        onRewardedVideoAdEndedEvent();
        onRewardedVideoAdRewardedEvent(placement);
        onRewardedVideoAdClosedEvent();
        onRewardedVideoAdShowFailedEvent(new IronSourceError(520, "no ad"));
        Assert.Equal(new object[] { true, "Opened", "Started", "Clicked", "Ended", placement, "Closed", "ShowFailed" }, got_);
    }

    [Fact]
    public void InterstitialEventsReachTheirActionsAndCloseOrLoadFailureAsksForAReload()
    {
        Init();
        onInterstitialAdReadyEvent();
        onInterstitialAdOpenedEvent();
        onInterstitialAdShowSucceededEvent();
        onInterstitialAdClickedEvent();
        // A null error must be tolerated. A failed show does not ask for a reload; only close and
        // load failure set the flag.
        onInterstitialAdShowFailedEvent(null);
        Assert.False(is_need_load_interstitial);
        onInterstitialAdClosedEvent();
        Assert.True(is_need_load_interstitial);
        is_need_load_interstitial = false;
        onInterstitialAdLoadFailedEvent(null);
        Assert.True(is_need_load_interstitial);
        Assert.Equal(new[] { "Ready", "Opened", "ShowSucceeded", "Clicked", "ShowFailed", "Closed", "LoadFailed" }, got_);
    }

    [Fact]
    public void LoadInterstitialAsksOnlyWhenNoneIsReadyOrPending()
    {
        IronSource agent = Init();
        IronSourceHandler.LoadInterstitial();
        IronSourceHandler.LoadInterstitial();
        // With Init's request counted, one of these two calls is held back while a load is
        // pending.
        Assert.Equal(2, agent.interstitialLoads);
        onInterstitialAdLoadFailedEvent(null);
        IronSourceHandler.LoadInterstitial();
        onInterstitialAdReadyEvent(); // and shown meanwhile
        IronSourceHandler.LoadInterstitial();
        agent.interstitialReady = true;
        IronSourceHandler.LoadInterstitial();
        // The five calls and Init's request make four, and the last call, with the agent reporting
        // an ad ready, must be one of those that asks for nothing.
        Assert.Equal(4, agent.interstitialLoads);
    }
}
