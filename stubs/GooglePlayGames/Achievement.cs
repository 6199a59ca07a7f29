// Stands in for GooglePlayGames.BasicApi.Achievement: an achievement's kept progress (percent reported
// and steps incremented) for the run.
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	internal class Achievement : IAchievement
	{
		public string id { get; set; }
		internal double percentCompleted;
		internal int currentSteps;

		public override string ToString()
		{
			return id + " " + percentCompleted.ToString(CultureInfo.InvariantCulture) + "% " + currentSteps + " steps";
		}
	}
}
