/*
 * Told the virtual good bought in the native store, or the error of a purchase that failed.
 */
namespace Evsarix.Virtualgood
{
    public interface IPurchaseVirtualGoodCallback : ICallback
    {
        void onPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, EvsarixException exception);
    }
}
