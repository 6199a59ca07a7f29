// Stands in for GoogleMobileAds.Api.RewardBasedVideoAd of the Google Mobile Ads SDK, the one shared
// rewarded video: LoadAd loads on a later frame; Show opens, starts, rewards and closes the video,
// each on a later frame. No video is played.
using System;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
#pragma warning disable 67 // no ad fails or is clicked here
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 67
		public event EventHandler<Reward> OnAdRewarded;
		private bool loaded;

		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		private RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdFrames.Later(() =>
			{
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
				Console.WriteLine("[ads] rewarded video shown");
				OnAdOpening?.Invoke(this, EventArgs.Empty);
			}, () => OnAdStarted?.Invoke(this, EventArgs.Empty), () =>
			{
				Console.WriteLine("[ads] rewarded video watched to the end");
				OnAdRewarded?.Invoke(this, new Reward());
			}, () => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}
}
