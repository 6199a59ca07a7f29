// Scene 0: the splash screen and the ad handler it reports to (kept across scenes by its SoundManager).
using UnityEngine;

public static class SplashScene
{
	public static void Build()
	{
		GameObject adHandler = Make.AdHandler(null);
		Make.Set(Make.Add<SplashScreen>(Make.Obj("SplashScreen")), "adHandler", adHandler);
	}
}
