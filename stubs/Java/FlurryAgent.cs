// Stand-in for the Java class com.flurry.android.FlurryAgent (Flurry analytics): prints sessions and events.
using UnityEngine;

namespace com.flurry.android
{
	public class FlurryAgent
	{
		/// <summary>
		/// The context argument is ignored here, unlike the real agent, which uses it.
		/// </summary>
		public static void onStartSession(object context, string apiKey)
		{
			Debug.Report("Flurry: session started " + apiKey);
		}

		public static void onEndSession(object context)
		{
			Debug.Report("Flurry: session ended");
		}

		public static void logEvent(string eventId) { Debug.Report("Flurry: event " + eventId); }

		public static void logEvent(string eventId, java.util.HashMap parameters) { Debug.Report("Flurry: event " + eventId + " " + parameters); }

		public static void onPageView() { Debug.Report("Flurry: page view"); }
	}
}
