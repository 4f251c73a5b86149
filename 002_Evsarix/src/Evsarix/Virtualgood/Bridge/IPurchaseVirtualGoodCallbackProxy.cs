/*
 * Receives IPurchaseVirtualGoodCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Virtualgood.Bridge
{
    public class IPurchaseVirtualGoodCallbackProxy : CallbackProxy<IPurchaseVirtualGoodCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.virtualgood.PurchaseVirtualGoodCallbackProxy";

        public IPurchaseVirtualGoodCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onPurchaseVirtualGood is dispatched, and other names are logged and ignored. Every
        /// path returns null, so the Java side gets no object back.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onPurchaseVirtualGood"))
            {
                DebugUtil.Log("Invoking IPurchaseVirtualGoodCallback.onPurchaseVirtualGood");
                try
                {
                    // Five arguments arrive: the callback type and id as boxed ints, then JSON for
                    // the purchased good, the callback context and the exception, in interface
                    // order. A bad cast or a short array is caught and only logged.
                    onPurchaseVirtualGood((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4]);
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

        private void onPurchaseVirtualGood(int callbackType, int callbackId, string virtualGood, string callbackContext, string exception)
        {
            // Unlike the find proxy, this one deserializes a single VirtualGood. All three values
            // are built before CallbackCenter is called, so one failing argument means the
            // listener hears nothing.
            var _virtualGood = JsonHelper.Deserialize<VirtualGood>(virtualGood);
            var _callbackContext = JsonHelper.Deserialize<CallbackContext>(callbackContext);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // The trailing true matches the find proxy.
            CallbackCenter.InvokeCallback<IPurchaseVirtualGoodCallback>(callbackType, callbackId, delegate(IPurchaseVirtualGoodCallback instance) { instance.onPurchaseVirtualGood(_virtualGood, _callbackContext, _exception); }, true);
        }
    }
}
