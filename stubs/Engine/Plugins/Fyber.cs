// Stand-in for the Fyber ad SDK: the SDK start (FyberPlugin) and the ad formats (Fyber). A request loads an
// ad at once; showing a loaded rewarded video reports it as watched; banner and interstitial calls only
// keep their state. Nothing is shown.
using System;
using System.Collections.Generic;

namespace FyberPlugin
{
	public static class FairBid
	{
		public static string AppId { get; private set; }
		public static bool Started { get { return AppId != null; } }

		public static void Start(string appId)
		{
			AppId = appId;
		}
	}
}

namespace Fyber
{
	public static class Rewarded
	{
		static readonly HashSet<string> loaded = new HashSet<string>();

		public static void Request(string placementId)
		{
			loaded.Add(placementId);
		}

		public static bool IsAvailable(string placementId)
		{
			return loaded.Contains(placementId);
		}

		// onCompletion(placementId, watched) runs when the video closes: here at once, watched to the end.
		public static void Show(string placementId, Action<string, bool> onCompletion)
		{
			if (!loaded.Remove(placementId))
				return;
			if (onCompletion != null)
				onCompletion(placementId, true);
		}
	}

	public static class Interstitial
	{
		static readonly HashSet<string> loaded = new HashSet<string>();

		public static void Request(string placementId)
		{
			loaded.Add(placementId);
		}

		public static bool IsAvailable(string placementId)
		{
			return loaded.Contains(placementId);
		}

		public static void Show(string placementId)
		{
			loaded.Remove(placementId);
		}
	}

	public static class Banner
	{
		public static string Showing { get; private set; }   // placement of the banner on screen, null when none

		public static void Show(string placementId)
		{
			Showing = placementId;
		}

		public static void Hide()
		{
			Showing = null;
		}
	}
}
