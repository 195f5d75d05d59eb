/*
 * Thin wrappers over Unity's Social API: they authenticate the local user, report a score to one
 * leaderboard, open the leaderboard and achievement screens, and mark achievements complete. Each
 * callback only logs whether the call succeeded.
 */
using UnityEngine;
using Utility;

namespace Service
{
	/// <summary>
	/// Leaderboard and achievements through the platform's social service.
	/// </summary>
	public static class LeaderboardManager
	{
		public const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
		public const string CHARACTER_ACHIEVEMENT_ID = "ACHIEVEMENT_ID_CHARACTER_";

		public static void AuthenticateToGameCenter()
		{
			Social.localUser.Authenticate(success => DebugUtils.Log("Authenticate: " + success));
		}

		public static void ReportScore(long score)
		{
			Social.ReportScore(score, LEADERBOARD_ID, success => DebugUtils.Log("ReportScore: " + success));
		}

		public static void ShowLeaderboard()
		{
			Social.ShowLeaderboardUI();
		}

		public static void ShowAchievements()
		{
			Social.ShowAchievementsUI();
		}

		public static void UnlockAchi(string achievementId)
		{
			// 100.0 is full progress, so this reports the achievement as unlocked.
			Social.ReportProgress(achievementId, 100.0, success => DebugUtils.Log("UnlockAchi: " + success));
		}

		/// <summary>
		/// Each character has its own achievement, e.g. ACHIEVEMENT_ID_CHARACTER_3.
		/// </summary>
		public static void UnlockAchiByBoughtCharacter(int index)
		{
			UnlockAchi(CHARACTER_ACHIEVEMENT_ID + index);
		}
	}
}
