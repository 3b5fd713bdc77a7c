/*
 * Shows interstitial ads from admob or chartboost through one object that survives scene loads.
 * Start waits until a web request succeeds, then creates one network wrapper, picked by the error
 * counters and the enable flags. The wrappers report back through OnAdLoaded, OnAdClosed and
 * OnAdFailedToLoad (ChartboostAd calls them with false), which set needLoadAd and push
 * _nextCreateAllowTime later. Update shows a requested ad once one is loaded and, after the create
 * delay, calls loadAd to get another. showInterstitial only records a request, and a later Update
 * shows it only if that happens within one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ChartboostSDK;

public class AdsManager : MonoBehaviour {
	/// <summary>
	/// Picks which network Start and loadAd try first; Awake turns it into error-count offsets and
	/// enable flags.
	/// </summary>
	public enum EMode {
		admobFirst,
		chartboostFirst,
		onlyAdmob,
		onlyChartboost,
	}
	public EMode mode = EMode.admobFirst;
	
	public static AdsManager instance = null;
	public bool enableAdmob = true;
	public bool enableChartboost = true;
	public bool enableLogs = false;
	/// <summary>
	/// Minimum seconds between two accepted show requests.
	/// </summary>
	private const float NO_SPAM_TIME = 16f;
	private const string GOOGLE_PLAY_AD_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    private const string AMAZON_AD_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	
	
	bool needShow = false;
	private float showTime = 0;
	
	/// <summary>
	/// Both are Time.unscaledTime values, so pausing through timeScale does not stretch these
	/// delays.
	/// </summary>
	private float _nextShowAllowTime;
	private float _nextCreateAllowTime;
	
	public string adId;
	
	bool needLoadAd = false;//To load ads after the first load
	
	/// <summary>
	/// Failure counts that only ever increase. Start and loadAd compare them to choose the network,
	/// so the network that fails less gets more of the retries.
	/// </summary>
	int admobLoadErrors = 0;
	AdmobAd admobAd = null;
	
	int chartboostLoadErrors = 0;
	ChartboostAd chartboostAd = null;

	private bool admobLoaded {
		get {
			return admobAd != null && admobAd.loaded;
		}
	}
	private bool chartboostLoaded {
		get {
			return chartboostAd != null && chartboostAd.loaded;
		}
	}

	void Awake() {
		// A second AdsManager destroys itself, and the first one stays the only instance.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		
		_nextShowAllowTime = 0;
		_nextCreateAllowTime = 0;
		
		// DontDestroyOnLoad works only on root objects, so the object is detached from its parent
		// first.
		transform.parent = null;
		DontDestroyOnLoad(gameObject);

		if (mode == EMode.chartboostFirst) {
			// Admob starts three errors behind. Start needs admob <= chartboost and picks
			// chartboost; loadAd needs admob <= chartboost+1, so 3 <= 1 fails until chartboost has
			// failed twice and 3 <= 3 holds.
			admobLoadErrors += 3;
		}
		// The only-one modes turn the other network off, so Start and loadAd never create it.
		if (mode == EMode.onlyAdmob) {
			enableChartboost = false;
		} else if (mode == EMode.onlyChartboost) {
			enableAdmob = false;
		}
	}
	
	/// <summary>
	/// Makes one web request and passes true to action only when it finishes with no error.
	/// </summary>
	IEnumerator checkInternetConnection(Action<bool> action){
		var www = new WWW("http://google.com");
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			if( enableLogs )
				Debug.LogWarning(  "AdsManager - InternetError: "  + www.error);
			action (false);
		} else {
			action (true);
		}     
		www.Dispose();
	 } 
	
	private IEnumerator waitForInternet() {
		bool waitForInternet = true;
		while (waitForInternet) {
			if( enableLogs )
				Debug.LogWarning(  "waitForInternet"  );
			yield return new WaitForSeconds (3f);
			// Each poll runs in its own coroutine, and the loop does not wait for it. The lambda
			// captures the local flag, so a success from any poll ends the loop at its next
			// 3-second wake.
			this.StartCoroutine (
				checkInternetConnection (
					(bool isConnected) => {
						if (isConnected && waitForInternet) {
							if( enableLogs )
								Debug.LogWarning(  "AdsManager - Internet connection!"  );
							waitForInternet = false;
						}
					}
				)
			);
		}
	}
	
	private IEnumerator Start() {
		// Turning the component off stops Update, and makes showInterstitial0 ignore requests,
		// until the internet check succeeds.
		enabled = false;
		
		adId = GeneralProperties.instance.platform == GeneralProperties.EPlatform.googlePlay ? GOOGLE_PLAY_AD_ID : AMAZON_AD_ID;
		
		if( enableLogs )
			Debug.LogWarning(  "AdsManager - Check Internet Connection!"  );
		yield return StartCoroutine( waitForInternet() );
		
		enabled = true;
		// Ties go to admob; a disabled network is never created.
		if (enableAdmob && (admobLoadErrors <= chartboostLoadErrors || !enableChartboost))
		{
			if( enableLogs )
				Debug.LogWarning(  "AdsManager - Init ADMOB"  );
			admobAd = new AdmobAd();
		}
		else if (enableChartboost)
		{
			if( enableLogs )
				Debug.LogWarning(  "AdsManager - Init CHARTBOOST"  );
			chartboostAd = new ChartboostAd();
		}
		// Sets the earliest time for the first loadAd, but loadAd runs only after a callback sets
		// needLoadAd.
		_nextCreateAllowTime = Time.unscaledTime + 20;
	}
	
	public void showInterstitial0() {
		// Test can't show ads
		if (!enabled) return;
		
		if (Time.unscaledTime < _nextShowAllowTime) {
			if( enableLogs )
				Debug.LogWarning(  "AdsManager - showInterstitial: wait " + (instance._nextShowAllowTime - Time.unscaledTime).ToString( "0.00" ) + "secs to show Ad"  );
			return;
		}
		// The block starts even when no ad is loaded. A request at t=100 makes every request
		// before t=116 be ignored.
		_nextShowAllowTime = Time.unscaledTime + NO_SPAM_TIME;
		
		needShow = true;
		showTime = Time.unscaledTime;
	}
	
	static public void showInterstitial() {
		instance.showInterstitial0();
	}
	
	private void Update() {
		if (admobLoaded || chartboostLoaded) {
			if (needShow) {
				needShow = false;
				// An older request is dropped, not kept. A request at 10.0 is shown by an Update
				// at 10.5, but at 11.2 it is cleared without showing.
				if (Time.unscaledTime-1 < showTime) {
					if (admobLoaded) {
						if( instance.enableLogs )
								Debug.LogWarning(  "AdsManager - ADMOB"  );
						admobAd.show();
					} else {
						if( instance.enableLogs )
								Debug.LogWarning(  "AdsManager - CHARTBOST"  );
						chartboostAd.show();
					}
				}
			}
		}

		if (needLoadAd) {
			if (Time.unscaledTime < _nextCreateAllowTime)
				return ;
			loadAd();
		}
	}
	
	void loadAd() {
		// Every attempt pushes the next one at least 15 seconds later.
		_nextCreateAllowTime = Time.unscaledTime + 15;
		// Admob is retried while its errors are at most one more than chartboost's, e.g. 3 admob
		// versus 2 chartboost still picks admob; with chartboost off admob is always retried.
		if (enableAdmob && (admobLoadErrors <= chartboostLoadErrors+1 || !enableChartboost))
		{
				// Admob gets a fresh wrapper on each retry. Chartboost keeps its single wrapper
				// and is only asked to cache again.
				if (admobAd != null)
					admobAd.destroy();
				admobAd = new AdmobAd();
		}
		else if (enableChartboost )
		{
			if (chartboostAd == null) {
				chartboostAd = new ChartboostAd();
			} else {    
				chartboostAd.loadAd();
			}
		}
		needLoadAd = false;
	}
	
	public void OnAdLoaded(bool isAdmob) {
		needLoadAd = false;
	}
	
	public void OnAdClosed(bool isAdmob) {
		// A reload is queued only if no network still holds a loaded ad. The extra second pushes
		// the next create back.
		needLoadAd = !admobLoaded && !chartboostLoaded;
		_nextCreateAllowTime++;
	}

	/// <summary>
	/// The 10 seconds add to the 15 set by loadAd: a load at t=25 that fails sets the next try to
	/// 50.
	/// </summary>
	public void OnAdFailedToLoad( bool isAdmob ) {
		needLoadAd = true;
		_nextCreateAllowTime += 10;
		if (isAdmob) {
			admobLoadErrors++;
		} else {
			chartboostLoadErrors++;
		}
	}

	public void OnAdOpening(bool isAdmob) {

	}

	/// <summary>
	/// Only extends the show block, never shortens it: a block until 116 stays at 116 after
	/// noAdsNextSeconds(5) at t=100.
	/// </summary>
	public void noAdsNextSeconds(float time) {
		if (Time.unscaledTime + time > _nextShowAllowTime) {
			_nextShowAllowTime = Time.unscaledTime + time;
		}
	}

	public void disableAds() {
		// The component stays off until enableAds, so Update stops and showInterstitial0 returns.
		enabled = false;
	}

	public void enableAds() {
		enabled = true;
	}
}
