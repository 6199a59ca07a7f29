// Stands in for GoogleMobileAds.Api.InterstitialAd of the Google Mobile Ads SDK: LoadAd loads an ad
// on a later frame, Show opens and then closes it on later frames. No ad is drawn.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
#pragma warning disable 67 // no ad fails or is clicked here
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
		private bool loaded, destroyed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			AdFrames.Later(() =>
			{
				if (destroyed) { return; }
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) { return; }
			loaded = false;
			AdFrames.Later(() =>
			{
				if (destroyed) { return; }
				Console.WriteLine("[ads] interstitial shown");
				OnAdOpening?.Invoke(this, EventArgs.Empty);
			}, () =>
			{
				if (destroyed) { return; }
				Console.WriteLine("[ads] interstitial closed");
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}
}
