/*
 * Receives each purchase so custom code can process and resolve it.
 */
namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
