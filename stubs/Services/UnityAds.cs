// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a plain local stand-in written from the
// game's calls (no network, not the vendor's code). An ad is ready once initialized while the network
// has one to give; Show plays it at once and reports the result.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// Switch a test sets to false to simulate that no ad is available.
		public static bool AdAvailable = true;
		// Switch a test sets to true to simulate a player who skips the video.
		public static bool PlayerSkips;
		public static int ShowCount;

		static bool initialized;

		static Advertisement()
		{
			Engine.Resetting += () => {
				AdAvailable = true;
				PlayerSkips = false;
				ShowCount = 0;
				initialized = false;
			};
		}

		public static bool isInitialized {
			get { return initialized; }
		}

		public static void Initialize(string gameId)
		{
			initialized = true;
			Debug.Log("Advertisement: initialized with game id " + gameId);
		}

		public static bool IsReady()
		{
			return initialized && AdAvailable;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result;
			if (IsReady()) {
				ShowCount++;
				result = PlayerSkips ? ShowResult.Skipped : ShowResult.Finished;
			} else {
				result = ShowResult.Failed;
			}
			Debug.Log("Advertisement: show " + (placementId ?? "default") + " -> " + result);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
