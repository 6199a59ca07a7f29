/// <summary>
/// Two level modes, story and endless; the splash ad log passes story.
/// </summary>
public enum LevelType
{
	story
	,endless
}
