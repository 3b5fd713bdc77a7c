// Stand-in for Google's GoogleMobileAds.Api (AdMob): interstitials that load at once and print when shown; no networking.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }

			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class InterstitialAd
	{
		// Only tests set this: loads then fail instead of succeeding.
		public static bool failLoads;

		readonly string m_adUnitId;
		bool m_loaded, m_destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }

		// Raises OnAdLoaded, or OnAdFailedToLoad when failLoads is set, before returning.
		public void LoadAd(AdRequest request)
		{
			if (m_destroyed) return;
			if (failLoads)
			{
				m_loaded = false;
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				return;
			}
			m_loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return m_loaded && !m_destroyed; }

		public void Show()
		{
			if (!IsLoaded()) return;
			m_loaded = false;
			Debug.Report("Ad shown: AdMob interstitial " + m_adUnitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { m_destroyed = true; m_loaded = false; }
	}
}
