/*
 * Kinds of native ad; CustomTemplate is the only member.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
