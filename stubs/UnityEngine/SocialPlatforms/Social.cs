// Stands in for UnityEngine.Social: a local player who always signs in, as Unity's local social
// platform has; scores (best per leaderboard) and achievement progress are kept for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		internal static readonly LocalUser user = new LocalUser();
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		internal static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			}
			callback?.Invoke(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Achievement achievement = achievementWithID(achievementID);
				achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
			}
			callback?.Invoke(user.authenticated);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(achievements.Values.ToArray<IAchievement>());
		}

		public static void ShowAchievementsUI()
		{
			// Writes the list to the console where Unity would open the platform's achievements
			// interface.
			Console.WriteLine("[social] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Values)));
		}

		internal static Achievement achievementWithID(string id)
		{
			if (!achievements.TryGetValue(id, out Achievement achievement))
			{
				achievements[id] = achievement = new Achievement { id = id };
			}
			return achievement;
		}
	}
}
