/*
 * Shows the splash screen, then moves on to scene index 1, either after a plain wait or by way of
 * a full-screen interstitial ad. Start runs beforeStart, which either requests the ad under a four
 * second timeout or just waits; after that, the ad's callbacks (or the timeout) choose a wait path
 * or show the ad.
 * The coroutines and callbacks share the interstitial field and the skip flag. Coroutines are
 * started by string name because StopCoroutine with a string only finds coroutines started that
 * way.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour 
{
	[SerializeField] private GameObject adHandler;

	private InterstitialAd interstitial;
	/// <summary>
	/// Set by the four second timeout, so an ad that finishes loading later is not shown.
	/// </summary>
	private bool skipInterstitial;

    private string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

	// Use this for initialization
	void Start () 
	{
		StartCoroutine ("beforeStart");

	}

	#region Interstitial ads


	/// <summary>
	/// Players with no-ads status go straight to the two second wait. Otherwise a new ad gets all
	/// its callbacks attached before LoadAd starts the request.
	/// </summary>
	public void RequestInterstitial()
	{
		if (LevelData.hasNoAds ())
		{
			StartCoroutine ("waitBeforeStart2sec");
			return;
		}

		// Clean up interstitial before using it
		interstitial = null;

		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);

		// Called when an ad request has loaded or failed to load.
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		// Load the interstitial with the request.
		interstitial.LoadAd(createAdRequest());
	}
		
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder ().AddExtra ("color_bg", "9B30FF").Build ();
	}

	public IEnumerator beforeStart()
	{
		yield return new WaitForSeconds (1f);

		int playerGroup = PlayerStatistics.GetPlayerGroup ();
		// Example: group 665 requests the ad under the four second timeout, while group 666 just
		// waits two seconds.
		if (playerGroup < 666) //interstitial only for 2/3 of the player, 666 is the first wave of player with this feature activated
		{
			RequestInterstitial();
			StartCoroutine ("skipInterstitialIfLoadingIsTooLong");
		}
		else
		{
			StartCoroutine ("waitBeforeStart2sec");
		}
	}

	public IEnumerator skipInterstitialIfLoadingIsTooLong()
	{
		yield return new WaitForSeconds(4f); //if interstitiel is not loaded after 4 secs, we skip it

		this.skipInterstitial = true;
		DestroyInterstitial ();
		StartCoroutine ("waitBeforeStart2sec");
	}

	/// <summary>
	/// Started once the ad shows. After five seconds it frees the ad and loads scene 1, unless the
	/// closed handler stops it first.
	/// </summary>
	public IEnumerator waitBeforeStart5sec()
	{
		yield return new WaitForSeconds(5f);

		DestroyInterstitial ();

		SceneManager.LoadScene(1);
	}

	public IEnumerator waitBeforeStart2sec()
	{
		yield return new WaitForSeconds(2f);

		DestroyInterstitial ();

		SceneManager.LoadScene(1);
	}


	// Destroys the interstitial.
	public void DestroyInterstitial()
	{
		// The null check lets the timeout and several wait paths call this more than once.
		if (interstitial == null)
		{
			return;
		}

		interstitial.Destroy();
		interstitial = null;
	}
		
	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		Debug.Log ("interstitial loaded");
		if (this.interstitial != null && !this.skipInterstitial)
		{
			this.interstitial.Show ();
			// The ad arrived in time, so the timeout must no longer destroy it.
			StopCoroutine ("skipInterstitialIfLoadingIsTooLong");
			StartCoroutine ("waitBeforeStart5sec");
		} 
		else
		{
			StartCoroutine ("waitBeforeStart2sec");
		}
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("interstitial fail " + args.Message);
		StartCoroutine ("waitBeforeStart2sec");
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		Debug.Log ("interstitial opened");
	}

	// Handle the interstitial closing event.
	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		Debug.Log ("interstitial closing" + args.ToString ());

		StopCoroutine ("waitBeforeStart5sec");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		Debug.Log ("interstitial closed" + args.ToString ());

		// Without this, the five second cap would load the scene a second time.
		StopCoroutine ("waitBeforeStart5sec");

		FacebookTracking ft = adHandler.GetComponent<FacebookTracking> ();
		if (ft != null) 
		{
			ft.LogInterstitial (LevelType.story, 0, 0, 0, "Splashscreen");
		}

		DestroyInterstitial ();
		SceneManager.LoadScene(1);
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
	}
	#endregion

	#endregion
}
