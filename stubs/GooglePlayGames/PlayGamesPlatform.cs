// Stands in for GooglePlayGames.PlayGamesPlatform of the Google Play Games plug-in. It shares the
// local player and the kept scores and achievements of the Social stand-in; its screens print them.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (Social.user.authenticated)
			{
				Social.achievementWithID(achievementID).currentSteps += steps;
			}
			callback?.Invoke(Social.user.authenticated);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Console.WriteLine("[social] leaderboard " + leaderboardId + ": " + (Social.scores.TryGetValue(leaderboardId, out long best) ? "best score " + best : "no score"));
		}

		public void SignOut()
		{
			Social.user.authenticated = false;
		}
	}
}
