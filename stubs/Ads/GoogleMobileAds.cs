// Stand-in for Google's GoogleMobileAds.Api (AdMob): interstitials that load on the next frame and print when shown; no networking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class InterstitialAd
	{
		// Only tests set this: loads then fail instead of succeeding.
		public static bool failLoads;

		readonly string m_adUnitId;
		bool m_loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }

		// Raises OnAdLoaded, or OnAdFailedToLoad when failLoads is set, on the next frame, as the SDK
		// answers after the request has gone out.
		public void LoadAd(AdRequest request)
		{
			bool fail = failLoads;
			AdEvents.Later(() =>
			{
				if (fail)
				{
					m_loaded = false;
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
					return;
				}
				m_loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() { return m_loaded; }

		// Releases the ad: it is no longer loaded and raises no more events.
		public void Destroy()
		{
			m_loaded = false;
			OnAdLoaded = null; OnAdFailedToLoad = null; OnAdOpening = null; OnAdClosed = null;
		}

		public void Show()
		{
			if (!IsLoaded()) return;
			m_loaded = false;
			Debug.Report("Ad shown: AdMob interstitial " + m_adUnitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			AdEvents.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}

	// The kept "GoogleMobileAds" object that raises the SDK's events on the frame after they happen.
	class AdEvents : MonoBehaviour
	{
		static AdEvents s_instance;
		static readonly Queue<Action> s_pending = new Queue<Action>();

		internal static void Later(Action action)
		{
			if (s_instance == null)
			{
				s_pending.Clear();
				var go = new GameObject("GoogleMobileAds");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<AdEvents>();
			}
			s_pending.Enqueue(action);
		}

		void Update()
		{
			int n = s_pending.Count;
			for (int i = 0; i < n && s_pending.Count > 0; i++) s_pending.Dequeue()();
		}
	}
}
