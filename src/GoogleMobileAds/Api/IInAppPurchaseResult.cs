/*
 * A completed purchase that exposes its product id and can be finished.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseResult
    {
        // Get the product Id.
        string ProductId { get; }

        // Finishes the purchase.
        void FinishPurchase();
    }
}
