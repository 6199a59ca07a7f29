 /// <summary>
 /// Holds the Game Center identifier strings for nine achievements and the endless mode leaderboard
 /// as compile-time constants. The member names match the Google Play class exactly, so the same
 /// achievement can be looked up on either platform by one name.
 /// </summary>
 public static class NotNotAppleGameCenter
{
	public const string achievement_the_beginning = "com.welbelix.notnot.thebeginning";
	public const string achievement_i_love_gold = "com.welbelix.notnot.ilovegold";
	public const string achievement_passion_for_gold = "com.welbelix.notnot.passionforgold";
	public const string achievement_endless_expert = "com.welbelix.notnot.endlessexpert";
	public const string achievement_try_them_all = "com.welbelix.notnot.trythemall";
	public const string achievement_endless_god = "com.welbelix.notnot.endlessgod";
	public const string achievement_golden_age = "com.welbelix.notnot.goldenage";
	public const string achievement_endless_novice = "com.welbelix.notnot.endlessnovice";
	public const string achievement_i_dont_fear_death = "com.welbelix.notnot.idontfeardeath";

	public const string leaderboard_endless_mode = "com.welvonex.notnot.endless.leaderboard";
}
