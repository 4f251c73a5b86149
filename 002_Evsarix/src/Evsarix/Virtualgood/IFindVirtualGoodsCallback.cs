/*
 * Told the virtual goods the native store offers, or the error.
 */
using System.Collections.Generic;

namespace Evsarix.Virtualgood
{
    public interface IFindVirtualGoodsCallback : ICallback
    {
        void onFindVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception);
    }
}
