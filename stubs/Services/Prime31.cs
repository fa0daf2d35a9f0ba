// Stand-in for the Prime31 Play Game Services and Facebook plug-ins: a plain local stand-in written from
// the game's calls (no network, not the vendor's code). Sign-in, scores, achievements and the share dialog
// complete locally and are recorded in public state the host can print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action userSignedOutEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<Dictionary<string, object>> loadPlayerStatsSucceededEvent;

		static GPGManager()
		{
			Engine.Resetting += () => {
				authenticationSucceededEvent = null;
				authenticationFailedEvent = null;
				userSignedOutEvent = null;
				reloadDataForKeySucceededEvent = null;
				loadPlayerStatsSucceededEvent = null;
			};
		}

		internal static void RaiseAuthenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
		internal static void RaiseAuthenticationFailed(string error) { authenticationFailedEvent?.Invoke(error); }
		internal static void RaiseReloadDataForKeySucceeded(string key) { reloadDataForKeySucceededEvent?.Invoke(key); }
		internal static void RaiseLoadPlayerStatsSucceeded(Dictionary<string, object> stats) { loadPlayerStatsSucceededEvent?.Invoke(stats); }
	}

	public static class PlayGameServices
	{
		// Switch a test sets: the next sign-ins are cancelled by the user.
		public static bool CancelSignIn;

		public static string PlayerId = "player-1";
		public static Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();
		public static List<string> UnlockedAchievements = new List<string>();
		public static int LeaderboardsShown;
		public static int AchievementsShown;
		public static int SignInAttempts;

		static bool signedIn;

		static PlayGameServices()
		{
			Engine.Resetting += Clear;
		}

		static void Clear()
		{
			CancelSignIn = false;
			PlayerId = "player-1";
			SubmittedScores.Clear();
			UnlockedAchievements.Clear();
			LeaderboardsShown = 0;
			AchievementsShown = 0;
			SignInAttempts = 0;
			signedIn = false;
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		/// <summary>
		/// Unlike the plug-in, whose results come later as events from the native side, sign-in
		/// here ends inside the call. The success or failure event, and after success the two
		/// metadata reloads, all fire before authenticate returns.
		/// </summary>
		public static void authenticate()
		{
			SignInAttempts++;
			if (CancelSignIn) {
				Debug.Log("PlayGameServices: sign-in Canceled by the user");
				GPGManager.RaiseAuthenticationFailed("Sign-in Canceled by the user");
				return;
			}
			signedIn = true;
			Debug.Log("PlayGameServices: signed in as " + PlayerId);
			GPGManager.RaiseAuthenticationSucceeded(PlayerId);
			GPGManager.RaiseReloadDataForKeySucceeded("AchievementMetadata");
			GPGManager.RaiseReloadDataForKeySucceeded("LeaderboardMetadata");
		}

		public static void loadPlayerStats(bool forceReload)
		{
			if (!signedIn) {
				Debug.Log("PlayGameServices: loadPlayerStats ignored, not signed in");
				return;
			}
			var stats = new Dictionary<string, object>();
			stats["playerId"] = PlayerId;
			// Key spelled as the game reads it; a local player has no spending history.
			stats["spendPropbability"] = 0f;
			GPGManager.RaiseLoadPlayerStatsSucceeded(stats);
		}

		/// <summary>
		/// The score tag is ignored, and SubmittedScores keeps only the highest score for each
		/// leaderboard id.
		/// </summary>
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			if (!signedIn) {
				Debug.Log("PlayGameServices: submitScore ignored, not signed in");
				return;
			}
			long best;
			if (!SubmittedScores.TryGetValue(leaderboardId, out best) || score > best)
				SubmittedScores[leaderboardId] = score;
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!signedIn) {
				Debug.Log("PlayGameServices: unlockAchievement ignored, not signed in");
				return;
			}
			if (UnlockedAchievements.Contains(achievementId))
				return;
			UnlockedAchievements.Add(achievementId);
			if (showsCompletionNotification)
				Debug.Log("PlayGameServices: achievement unlocked " + achievementId);
		}

		public static void showLeaderboards()
		{
			LeaderboardsShown++;
			var sb = new StringBuilder("PlayGameServices: leaderboards");
			foreach (var pair in SubmittedScores)
				sb.Append("\n  ").Append(pair.Key).Append(": ").Append(pair.Value);
			Debug.Log(sb.ToString());
		}

		public static void showAchievements()
		{
			AchievementsShown++;
			var sb = new StringBuilder("PlayGameServices: achievements");
			foreach (string id in UnlockedAchievements)
				sb.Append("\n  ").Append(id);
			Debug.Log(sb.ToString());
		}
	}

	public static class FacebookManager
	{
		public static event Action<string> shareDialogSucceededEvent;

		static FacebookManager()
		{
			Engine.Resetting += () => shareDialogSucceededEvent = null;
		}

		internal static void RaiseShareDialogSucceeded(string postId) { shareDialogSucceededEvent?.Invoke(postId); }
	}

	public static class FacebookAndroid
	{
		// Switch a test sets: the share completes without a post id, as a cancelled dialog does.
		public static bool CancelShare;
		public static int ShareCount;

		static FacebookAndroid()
		{
			Engine.Resetting += () => {
				CancelShare = false;
				ShareCount = 0;
			};
		}

		/// <summary>
		/// The parameters are ignored and no dialog opens. The success event fires at once with
		/// post-1, post-2 and so on, or with an empty id when CancelShare is set.
		/// </summary>
		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			if (CancelShare) {
				FacebookManager.RaiseShareDialogSucceeded(string.Empty);
				return;
			}
			ShareCount++;
			FacebookManager.RaiseShareDialogSucceeded("post-" + ShareCount);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null)
				return "null";
			if (obj is string)
				return (string)obj;
			var dict = obj as IDictionary;
			if (dict != null) {
				var parts = new List<string>();
				foreach (DictionaryEntry e in dict)
					parts.Add(e.Key + ": " + Describe(e.Value));
				return "{ " + string.Join(", ", parts) + " }";
			}
			var list = obj as IEnumerable;
			if (list != null) {
				var parts = new List<string>();
				foreach (object o in list)
					parts.Add(Describe(o));
				return "[ " + string.Join(", ", parts) + " ]";
			}
			return obj.ToString();
		}
	}

	public static class DateTimeExtensions
	{
		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		// Whole seconds since 1970-01-01 UTC.
		public static long toEpochTime(this DateTime self)
		{
			return (long)(self.ToUniversalTime() - epoch).TotalSeconds;
		}
	}
}
