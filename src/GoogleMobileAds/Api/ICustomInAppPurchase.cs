/*
 * A pending in-app purchase handed to custom processing. It exposes its product id and accepts the
 * resolution decided for it.
 */
namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchase
    {
        // Get the product Id.
        string ProductId { get; }

        // Records information about how Google Mobile Ads SDK should handle the
        // post-purchase resolution, when the completion event that represents the
        // result of the custom in-app purchase processing is triggered.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
