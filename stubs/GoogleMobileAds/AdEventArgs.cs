// Stands in for the Google Mobile Ads SDK's event arguments (GoogleMobileAds.Api.AdFailedToLoadEventArgs,
// Reward, CustomNativeEventArgs).
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
