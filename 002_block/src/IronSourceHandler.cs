/*
 * Static bridge between the IronSource SDK's ad events and game code. Init configures the agent,
 * subscribes the private handlers to IronSourceEvents, and requests a first interstitial. Each
 * handler logs, then forwards to the matching public Action if game code has assigned one; most
 * handlers drop the SDK arguments. A private flag stops LoadInterstitial from issuing a second
 * load while one is pending, and the ready and load-failed handlers clear it. The closed and
 * load-failed handlers also set IronSourceEvents.is_need_load_interstitial.
 */
using System;

public static class IronSourceHandler
{
	/// <summary>
	/// These are public hooks for game code. When a hook is null nobody listens, and its handler
	/// skips the call. Plain assignment replaces an earlier subscriber, while += adds to it.
	/// </summary>
	public static Action onRewardedVideoAdClosedEvent;
	public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

	public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static Action onRewardedVideoAdStartedEvent;
	public static Action onRewardedVideoAdEndedEvent;
	public static Action onRewardedVideoAdOpenedEvent = null;
	public static Action onRewardedVideoAdShowFailedEvent;
	public static Action onRewardedVideoAdClickedEvent;



	public static Action onInterstitialAdReadyEven;
	public static Action onInterstitialAdLoadFailedEvent;
	public static Action onInterstitialAdShowSucceededEvent;
	public static Action onInterstitialAdShowFailedEvent;
	public static Action onInterstitialAdClickedEvent;
	public static Action onInterstitialAdOpenedEvent;
	public static Action onInterstitialAdClosedEvent;
	
	

	public static void Init(){
		// Set before any of the agent calls below.
		IronSourceConfig.Instance.setClientSideCallbacks (true);

		string id = IronSource.Agent.getAdvertiserId ();
		UnityEngine.Debug.Log ("unity-script: IronSource.Agent.getAdvertiserId : " + id);

		IronSource.Agent.setAdaptersDebug(true);

		// SDK init
		IronSource.Agent.setUserId("uniqueUserId");
		// The agent is initialised only on iPhone; the Android branch does nothing. Event
		// registration and the interstitial request below still run on every platform.
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			IronSource.Agent.init ("YOUR_IRONSOURCE_APP_KEY");
		}
		else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
		}
		// Calling Init a second time would subscribe every handler again, so each event would be
		// forwarded twice.
		RegisterRewardeVideoEvent ();

		RegisterInterstitial ();

		IronSource.Agent.validateIntegration();

		// This first request bypasses LoadInterstitial, so isloading_interstitial stays false
		// while the load is pending.
		IronSource.Agent.loadInterstitial ();
	}
	public static void RegisterRewardeVideoEvent(){
		
		// Add Rewarded Video Events
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
		IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
	}

	public static void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
	{
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAvailabilityChangedEvent, canshowad = " + canShowAd);
		if (onRewardedVideoAvailabilityChangedEvent != null) {
			onRewardedVideoAvailabilityChangedEvent (canShowAd);
		}
	}
	public static void RewardedVideoAdOpenedEvent()
	{
		if (onRewardedVideoAdOpenedEvent != null) {
			onRewardedVideoAdOpenedEvent ();
		}
	}
	public static void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
	{
		// ssp is dereferenced for the log before forwarding, so a null placement would throw here.
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
		if (onRewardedVideoAdRewardedEvent != null) {
			onRewardedVideoAdRewardedEvent (ssp);
		}
	}
	
	public static void RewardedVideoAdClosedEvent()
	{	
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdClosedEvent");
		if (onRewardedVideoAdClosedEvent != null) {
			onRewardedVideoAdClosedEvent ();
		}
	}
	
	public static void RewardedVideoAdStartedEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdStartedEvent");
		if (onRewardedVideoAdStartedEvent != null) {
			onRewardedVideoAdStartedEvent ();
		}
	}
	
	public static void RewardedVideoAdEndedEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdEndedEvent");
		if (onRewardedVideoAdEndedEvent != null) {
			onRewardedVideoAdEndedEvent ();
		}
	}
	
	public static void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
		if (onRewardedVideoAdShowFailedEvent != null) {
			// The error is only logged; subscribers learn only that showing failed.
			onRewardedVideoAdShowFailedEvent ();
		}
	}
	
	public static void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
	{
		UnityEngine.Debug.Log ("unity-script: I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName ());
		if (onRewardedVideoAdClickedEvent != null) {
			// The placement is only logged, because this hook takes no arguments.
			onRewardedVideoAdClickedEvent ();
		}
	}

	/// <summary>
	/// Requests an interstitial only when none is ready and none is pending. For example, two calls
	/// in a row issue one load; a call after InterstitialAdReadyEvent returns early because the ad
	/// is ready.
	/// </summary>
	public static void LoadInterstitial(){
		UnityEngine.Debug.Log ("load interstitial");
		if (IronSource.Agent.isInterstitialReady()) {
			return;
		}
		if (isloading_interstitial) {
			return;
		}
		isloading_interstitial = true;
		IronSource.Agent.loadInterstitial ();
	}

		
	/// <summary>
	/// True from a LoadInterstitial request until the SDK reports ready or load failure. The closed
	/// and show-failed events leave it unchanged.
	/// </summary>
	private static bool isloading_interstitial;
	private static void RegisterInterstitial(){
		

		IronSourceEvents.onInterstitialAdReadyEvent			+= InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent	+= InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent 	+= InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent 		+= InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent 		+= InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent 		+= InterstitialAdClosedEvent;
	}
	static void InterstitialAdClosedEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdClosedEvent");
		if (onInterstitialAdClosedEvent != null) {
			onInterstitialAdClosedEvent ();
		}
		// Marks that a new interstitial is wanted after this one closes; this handler does not
		// load one itself.
		IronSourceEvents.is_need_load_interstitial = true;
	}
	
	static void InterstitialAdOpenedEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdOpenedEvent");
		if (onInterstitialAdOpenedEvent != null) {
			onInterstitialAdOpenedEvent ();
		}
	}
	
	static void InterstitialAdShowFailedEvent(IronSourceError obj)
	{
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdShowFailedEvent");
		if (onInterstitialAdShowFailedEvent != null) {
			onInterstitialAdShowFailedEvent ();
		}
	}
	
	static void InterstitialAdClickedEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdClickedEvent");
		if (onInterstitialAdClickedEvent != null) {
			onInterstitialAdClickedEvent ();
		}
	}
	
	static void InterstitialAdShowSucceededEvent()
	{
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdShowSucceededEvent");
		if (onInterstitialAdShowSucceededEvent != null) {
			onInterstitialAdShowSucceededEvent ();
		}
	}
	
	static void InterstitialAdLoadFailedEvent(IronSourceError obj)
	{
		// Cleared before the hook runs, so a subscriber that retries through LoadInterstitial is
		// not blocked.
		isloading_interstitial = false;
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdLoadFailedEvent");
		if (onInterstitialAdLoadFailedEvent != null) {
			onInterstitialAdLoadFailedEvent ();
		}
		IronSourceEvents.is_need_load_interstitial = true;

	}
	
	static void InterstitialAdReadyEvent()
	{
		// Cleared before the hook, so subscribers calling LoadInterstitial see no pending load.
		isloading_interstitial = false;
		UnityEngine.Debug.Log ("unity-script: I got InterstitialAdReadyEvent");
		if (onInterstitialAdReadyEven != null) {
			onInterstitialAdReadyEven ();
		}
	}

}
