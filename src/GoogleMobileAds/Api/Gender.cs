/*
 * Gender values with Unknown first, so Unknown holds the default zero value.
 */
namespace GoogleMobileAds.Api
{
    // Specifies gender.
    public enum Gender
    {
        Unknown,

        Male,

        Female
    }
}
