/*
 * Wraps one Google Mobile Ads interstitial whose ad unit id comes from AdsManager.instance, so
 * that singleton must exist before construction. Building an instance subscribes four event
 * handlers and starts loading at once. Each handler logs and forwards its event to the matching
 * AdsManager.instance method with true. The loaded flag becomes true on a successful load and
 * false on a failed load or any call to show.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobAd
{

    InterstitialAd interstitial;
    AdRequest request;

    public bool loaded = false;

    public AdmobAd()
    {
        createAd();
    }

    public void createAd()
    {
        interstitial = new InterstitialAd(AdsManager.instance.adId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += OnAdLoaded;
        interstitial.OnAdClosed += OnAdClosed;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += OnAdOpening;

        request = new AdRequest.Builder().Build();
        // The load runs asynchronously; its outcome arrives later through OnAdLoaded or
        // OnAdFailedToLoad.
        interstitial.LoadAd(request);
    }

    public void OnAdLoaded(object sender, System.EventArgs args)
    {
        AdsManager.instance.OnAdLoaded(true);
        Debug.Log("OnAdLoaded event received.");
        this.loaded = true;
    }

    public void OnAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("OnAdClosed event received.");
        AdsManager.instance.OnAdClosed(true);
    }

    public void OnAdFailedToLoad(object sender, System.EventArgs args)
    {
        Debug.Log("OnAdFailedToLoad event received.");
        AdsManager.instance.OnAdFailedToLoad(true);
        this.loaded = false;
    }

    public void OnAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("OnAdOpening event received.");
        AdsManager.instance.OnAdOpening(true);
    }

    public void destroy()
    {
        interstitial.Destroy();
    }

    public void show()
    {
        // The flag is cleared before the check, so it reads false after any show attempt, even one
        // that showed nothing. Nothing here loads again afterwards; createAd has to run again for
        // a new ad.
        this.loaded = false;
        if (!this.interstitial.IsLoaded())
        {
            Debug.Log("show - not loaded");
            return;
        }
        this.interstitial.Show();
    }
}
