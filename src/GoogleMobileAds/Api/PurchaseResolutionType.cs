/*
 * Outcomes passed to RecordResolution on a custom purchase. Failure comes first, so it holds the
 * default zero value.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        // A resolution indicating that the purchase should not be consumed.
        Failure,

        // A resolution indicating that the purchase should be consumed.
        Success,

        // A resolution indicating that the user canceled the purchase, and it should
        // not be consumed.
        Cancelled,

        // A resolution indicating that the purchase is invalid.
        InvalidProduct,
    }
}
