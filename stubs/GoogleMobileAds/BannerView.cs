// Stands in for GoogleMobileAds.Api.BannerView of the Google Mobile Ads SDK: the banner loads on a
// later frame and then shows at its position until hidden or destroyed. No ad is drawn.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
#pragma warning disable 67 // no ad fails or is clicked here
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
		private readonly AdPosition position;
		private bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			AdFrames.Later(() =>
			{
				if (destroyed) { return; }
				Console.WriteLine("[ads] banner shown at " + position);
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Hide()
		{
			Console.WriteLine("[ads] banner hidden");
		}

		public void Destroy()
		{
			destroyed = true;
		}
	}
}
