/// <summary>
/// Distinguishes the two kinds of advert, video and interstitial.
/// </summary>
public enum AdType
{
	video,
	interstitial
}
