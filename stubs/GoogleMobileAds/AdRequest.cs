// Stands in for GoogleMobileAds.Api.AdRequest (with its Builder) and AdSize of the Google Mobile Ads
// SDK. With no ad server here, the request's targeting changes nothing.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddExtra(string key, string value)
			{
				return this;
			}

			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}
}
