/// <summary>
/// Holds the Google Play Games identifier strings for the same nine achievements and the endless
/// leaderboard. The member names match the Game Center class, so code can switch platforms by
/// swapping only the class.
/// </summary>
public static class NotNotGooglePlayGame
{
	public const string achievement_the_beginning = "CgkI5unh5qcOEAIQCg";
	public const string achievement_i_love_gold = "CgkI5unh5qcOEAIQCA";
	public const string achievement_passion_for_gold = "CgkI5unh5qcOEAIQCQ";
	public const string achievement_endless_expert = "CgkI5unh5qcOEAIQAw";
	public const string achievement_try_them_all = "CgkI5unh5qcOEAIQAQ";
	public const string achievement_endless_god = "CgkI5unh5qcOEAIQBw";
	public const string achievement_golden_age = "CgkI5unh5qcOEAIQBA";
	public const string achievement_endless_novice = "CgkI5unh5qcOEAIQAg";
	public const string achievement_i_dont_fear_death = "CgkI5unh5qcOEAIQBQ";

	public const string leaderboard_endless_mode = "CgkI5unh5qcOEAIQBg";
}
