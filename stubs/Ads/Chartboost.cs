// Stand-in for the Chartboost SDK (ChartboostSDK): interstitials cached and shown on request, events raised on the next frame; no networking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string m_name;

		CBLocation(string name) { m_name = name; }

		public static readonly CBLocation Default = new CBLocation("Default");

		public override string ToString() { return m_name; }
	}

	public enum CBImpressionError { NoAdFound }

	public enum CBClickError { }

	public class Chartboost : MonoBehaviour
	{
		// Only tests set this: caching then fails instead of succeeding.
		public static bool failLoads;

		public static event Action<bool> didInitialize;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;
		public static event Action<CBLocation> willDisplayVideo;

		static Chartboost s_instance;
		static readonly Queue<Action> s_pending = new Queue<Action>();
		static readonly HashSet<CBLocation> s_cached = new HashSet<CBLocation>();

		// Makes the kept "Chartboost" object once; it reports didInitialize(true) on its first Update.
		// When the engine has destroyed it (a new launch), the old state and handlers go too.
		public static Chartboost Create()
		{
			if (s_instance != null) return s_instance;
			if ((object)s_instance != null) ResetAll();
			var go = new GameObject("Chartboost");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<Chartboost>();
			s_pending.Enqueue(() => didInitialize?.Invoke(true));
			return s_instance;
		}

		public static bool isInitialized() { return s_instance != null; }

		public static void setAutoCacheAds(bool autoCacheAds) { }

		public static void setShouldPrefetchVideoContent(bool shouldPrefetch) { }

		public static void cacheInterstitial(CBLocation location)
		{
			s_pending.Enqueue(() =>
			{
				if (failLoads) { didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound); return; }
				s_cached.Add(location);
				didCacheInterstitial?.Invoke(location);
			});
		}

		public static bool hasInterstitial(CBLocation location) { return s_cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			if (!s_cached.Contains(location)) return;
			if (shouldDisplayInterstitial != null)
				foreach (Func<CBLocation, bool> ask in shouldDisplayInterstitial.GetInvocationList())
					if (!ask(location)) return;
			s_cached.Remove(location);
			Debug.Report("Ad shown: Chartboost interstitial " + location);
			s_pending.Enqueue(() => didCloseInterstitial?.Invoke(location));
		}

		// Forgets the SDK's state and every handler (a new launch); failLoads is left as it is.
		public static void ResetAll()
		{
			s_instance = null;
			s_pending.Clear();
			s_cached.Clear();
			didInitialize = null; didFailToLoadInterstitial = null; didDismissInterstitial = null;
			didCloseInterstitial = null; didClickInterstitial = null; didCacheInterstitial = null;
			shouldDisplayInterstitial = null; didFailToRecordClick = null;
			didFailToLoadRewardedVideo = null; didDismissRewardedVideo = null; didCloseRewardedVideo = null;
			didClickRewardedVideo = null; didCacheRewardedVideo = null; shouldDisplayRewardedVideo = null;
			didCompleteRewardedVideo = null; didCacheInPlay = null;
			didFailToLoadInPlay = null; didPauseClickForConfirmation = null; willDisplayVideo = null;
		}

		// Raises the events waiting since the last frame, in order.
		void Update()
		{
			int n = s_pending.Count;
			for (int i = 0; i < n && s_pending.Count > 0; i++) s_pending.Dequeue()();
		}
	}
}
