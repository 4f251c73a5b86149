/*
 * Receives ISendVirtualItemBundleAcknowledgmentCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Messaging.Bridge
{
    public class ISendVirtualItemBundleAcknowledgmentCallbackProxy : CallbackProxy<ISendVirtualItemBundleAcknowledgmentCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.messaging.SendVirtualItemBundleAcknowledgmentCallbackProxy";

        public ISendVirtualItemBundleAcknowledgmentCallbackProxy()
            : base(sNativeClassName)
        {
        }

        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            // Only this method name is dispatched. Any other name is logged and ignored, and null
            // is returned either way.
            if (methodName.Equals("onSendVirtualItemBundleAcknowledgment"))
            {
                DebugUtil.Log("Invoking ISendVirtualItemBundleAcknowledgmentCallback.onSendVirtualItemBundleAcknowledgment");
                try
                {
                    // Six arguments arrive: the callback type and id as boxed ints, then JSON for
                    // the acknowledgment, the outbox acknowledgment, the callback context and the
                    // exception, in the interface's parameter order. A bad cast or a short array
                    // is caught below and logged, and the listener is not called.
                    onSendVirtualItemBundleAcknowledgment((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4], (string) args[5]);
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

        private void onSendVirtualItemBundleAcknowledgment(int callbackType, int callbackId, string acknowledgment, string outboxAcknowledgment, string callbackContext, string exception)
        {
            // All four values are built before dispatch, so if any one throws, the listener gets
            // none of them. Both acknowledgments share a type, so swapping args[2] and args[3]
            // would hand them over crosswise with no error.
            var _acknowledgment = JsonHelper.Deserialize<VirtualItemBundleAcknowledgment>(acknowledgment);
            var _outboxAcknowledgment = JsonHelper.Deserialize<VirtualItemBundleAcknowledgment>(outboxAcknowledgment);
            var _callbackContext = JsonHelper.Deserialize<CallbackContext>(callbackContext);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // The trailing true matches the register, unregister, find and purchase proxies and
            // onEndTakeoverRequest. The open proxy and the other takeover events pass false.
            CallbackCenter.InvokeCallback<ISendVirtualItemBundleAcknowledgmentCallback>(callbackType, callbackId, delegate(ISendVirtualItemBundleAcknowledgmentCallback instance) { instance.onSendVirtualItemBundleAcknowledgment(_acknowledgment, _outboxAcknowledgment, _callbackContext, _exception); }, true);
        }
    }
}
