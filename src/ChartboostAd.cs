/*
 * Wraps the Chartboost SDK for one interstitial at the default location and reports its state to
 * AdsManager. The constructor creates the SDK, turns off auto caching and video prefetch, and
 * subscribes handlers to the SDK's static events; didInitialize then asks for the first
 * interstitial. A cached ad sets loaded and calls OnAdLoaded(false). A failed load or a close
 * clears loaded and calls OnAdFailedToLoad(false) or OnAdClosed(false). Most of the other handlers
 * only write to the log.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAd {
	/// <summary>
	/// Set to true only by didCacheInterstitial. AdsManager reads it through chartboostLoaded.
	/// </summary>
	public bool loaded = false;
	
	public ChartboostAd() {
		if( AdsManager.instance.enableLogs )
				Debug.LogWarning(  "AdsManager - init CHARTBOST"  );
		Chartboost.Create();
		
		// If the SDK is not initialized, no handlers are subscribed, so this object never sets
		// loaded and never calls AdsManager.
		if (!Chartboost.isInitialized())
		{
			Debug.Log("ERROR: Chartboost is not inicialized");
			return;
		}

		// With auto caching off, new interstitials come only from the explicit cacheInterstitial
		// calls in didInitialize and loadAd.
		Chartboost.setAutoCacheAds(false);
		Chartboost.setShouldPrefetchVideoContent(false);
		
		//This is necessary to register the event handlers with the SDK
		//Optionally, you can implement just the handlers for the events you want
		SetupDelegates();
	}
	
	/// <summary>
	/// Called by AdsManager.loadAd when it reuses this wrapper instead of making a new one.
	/// </summary>
	public void loadAd() {
		if( AdsManager.instance.enableLogs )
			Debug.LogWarning(  "AdsManager - CHARTBOST - loadAd"  );
			Chartboost.cacheInterstitial( CBLocation.Default );
	}
	
	/// <summary>
	/// These are static SDK events, so the subscriptions stay attached until OnDisable removes
	/// them.
	/// </summary>
	void SetupDelegates()
	{
		Chartboost.didInitialize += didInitialize;
		
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;

		Chartboost.didFailToRecordClick += didFailToRecordClick;
	
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}
	
	void OnDisable()
	{
		// Removes the same handlers that SetupDelegates added.
		Chartboost.didInitialize -= didInitialize;
		
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;

		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		Chartboost.willDisplayVideo -= willDisplayVideo;
	}

	void didInitialize(bool status)
	{
		Debug.Log(string.Format("CB didInitialize: {0}", status));
		// Asks for the first interstitial right after the SDK has initialized.
		Chartboost.cacheInterstitial (CBLocation.Default);
	}

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadInterstitial: {0} at location {1}", error, location));
		// The order of these two lines does not matter, because OnAdFailedToLoad does not read
		// loaded.
		AdsManager.instance.OnAdFailedToLoad (false);
		loaded = false;
	}
	
	void didDismissInterstitial(CBLocation location)
	{
		Debug.Log("CB didDismissInterstitial: " + location);
	}
	
	void didCloseInterstitial(CBLocation location)
	{
		// show has already cleared loaded, and it must still be false here because OnAdClosed
		// queues a reload only when chartboostLoaded is false.
		loaded = false;
		AdsManager.instance.OnAdClosed (false);
		Debug.Log("CB didCloseInterstitial: " + location);
	}
	
	void didClickInterstitial(CBLocation location)
	{
		Debug.Log("CB didClickInterstitial: " + location);
	}
	
	void didCacheInterstitial(CBLocation location)
	{
		// Set before OnAdLoaded, so chartboostLoaded is already true when AdsManager next checks
		// it.
		loaded = true;
		AdsManager.instance.OnAdLoaded (false);
		Debug.Log("CB didCacheInterstitial: " + location);
	}
	
	bool shouldDisplayInterstitial(CBLocation location)
	{
		// Always allows the interstitial to display.
		bool result = true;
		Debug.Log("CB shouldDisplayInterstitial @" + location + " : " + result);
		return result;
	}
	
	void didDisplayInterstitial(CBLocation location)
	{
		Debug.Log("CB didDisplayInterstitial: " + location);
	}

	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	void didDismissMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didDismissMoreApps at location: {0}", location));
	}
	
	void didCloseMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didCloseMoreApps at location: {0}", location));
	}
	
	void didClickMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("CB didClickMoreApps at location: {0}", location));
	}
	
	void didCacheMoreApps(CBLocation location)
	{
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}
	
	bool shouldDisplayMoreApps(CBLocation location)
	{
		bool result = true;
		Debug.Log(string.Format("CB shouldDisplayMoreApps at location: {0}: {1}", location, result));
		return result;
	}
	
	void didDisplayMoreApps(CBLocation location)
	{
		Debug.Log("CB didDisplayMoreApps: " + location);
	}

	void didFailToRecordClick(CBLocation location, CBClickError error)
	{
		Debug.Log(string.Format("CB didFailToRecordClick: {0} at location: {1}", error, location));
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didCloseRewardedVideo: " + location);
	}
	
	void didClickRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didClickRewardedVideo: " + location);
	}
	
	void didCacheRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didCacheRewardedVideo: " + location);
	}
	
	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		bool result = true;
		Debug.Log("CB shouldDisplayRewardedVideo @" + location + " : " + result);
		return result;
	}
	
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Debug.Log(string.Format("CB didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}
	
	void didDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("CB didDisplayRewardedVideo: " + location);
	}
	
	void didCacheInPlay(CBLocation location)
	{
		Debug.Log("CB didCacheInPlay called: " + location);
	}
	
	void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("CB didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
	void didPauseClickForConfirmation()
	{
	}
	
	void willDisplayVideo(CBLocation location)
	{
		Debug.Log("CB willDisplayVideo: " + location);
	}
	
	public void show() {
		// Cleared first so that AdsManager does not try to show the same ad twice. When nothing is
		// cached, it returns without showing and without calling back.
		loaded = false;
		if(!Chartboost.hasInterstitial(CBLocation.Default))
		{
			Debug.Log("CB show chartboost - not loaded");
			return;
		}
		Chartboost.showInterstitial (CBLocation.Default);
	}
}
