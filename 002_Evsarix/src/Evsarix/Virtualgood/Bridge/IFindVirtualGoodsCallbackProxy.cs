/*
 * Receives IFindVirtualGoodsCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Virtualgood.Bridge
{
    public class IFindVirtualGoodsCallbackProxy : CallbackProxy<IFindVirtualGoodsCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.virtualgood.FindVirtualGoodsCallbackProxy";

        public IFindVirtualGoodsCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onFindVirtualGoods is dispatched, and any other name is logged and dropped. Null
        /// goes back to the Java caller on every path.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onFindVirtualGoods"))
            {
                DebugUtil.Log("Invoking IFindVirtualGoodsCallback.onFindVirtualGoods");
                try
                {
                    // Five arguments arrive: the callback type and id as boxed ints, then JSON for
                    // the goods list, the callback context and the exception, in interface order.
                    // A cast, index or deserialization failure is caught and logged, so the
                    // listener is not called.
                    onFindVirtualGoods((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4]);
                }
                catch (Exception e)
                {
                    DebugUtil.Log("Invocation error", e);
                }
            }
            else
            {
                DebugUtil.Log("Invocation error, no such method:" + methodName);
            }
            return null;
        }

        private void onFindVirtualGoods(int callbackType, int callbackId, string virtualGoods, string callbackContext, string exception)
        {
            // The whole goods list arrives as one JSON string and becomes a List<VirtualGood>.
            // Every value is built before dispatch, so one bad argument drops the entire callback.
            var _virtualGoods = JsonHelper.Deserialize<List<VirtualGood>>(virtualGoods);
            var _callbackContext = JsonHelper.Deserialize<CallbackContext>(callbackContext);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // The trailing true matches the purchase proxy.
            CallbackCenter.InvokeCallback<IFindVirtualGoodsCallback>(callbackType, callbackId, delegate(IFindVirtualGoodsCallback instance) { instance.onFindVirtualGoods(_virtualGoods, _callbackContext, _exception); }, true);
        }
    }
}
