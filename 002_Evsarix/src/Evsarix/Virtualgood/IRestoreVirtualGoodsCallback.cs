/*
 * Told the virtual goods bought earlier that the native store restored, or the error.
 */
using System.Collections.Generic;

namespace Evsarix.Virtualgood
{
    public interface IRestoreVirtualGoodsCallback : ICallback
    {
        void onRestoreVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception);
    }
}
