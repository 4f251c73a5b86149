/*
 * Receives IReceiveVirtualItemBundleMessageCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Messaging.Bridge
{
    public class IReceiveVirtualItemBundleMessageCallbackProxy : CallbackProxy<IReceiveVirtualItemBundleMessageCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.messaging.ReceiveVirtualItemBundleMessageCallbackProxy";

        public IReceiveVirtualItemBundleMessageCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onReceiveVirtualItemBundleMessage is dispatched, and any other name is logged and
        /// ignored. Every path returns null, so the Java caller never gets an object back.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onReceiveVirtualItemBundleMessage"))
            {
                DebugUtil.Log("Invoking IReceiveVirtualItemBundleMessageCallback.onReceiveVirtualItemBundleMessage");
                try
                {
                    // args holds the callback type and id as boxed ints, then the message JSON. A
                    // wrong-typed or missing argument throws here and is only logged, so no
                    // callback runs.
                    onReceiveVirtualItemBundleMessage((int) args[0], (int) args[1], (string) args[2]);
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

        private void onReceiveVirtualItemBundleMessage(int callbackType, int callbackId, string message)
        {
            // The message is deserialized before dispatch, so a JSON failure stops the call before
            // CallbackCenter sees it. Dispatch goes through InvokeCallbackSync rather than the
            // flagged InvokeCallback that most other proxies here use.
            var _message = JsonHelper.Deserialize<VirtualItemBundleMessage>(message);
            CallbackCenter.InvokeCallbackSync<IReceiveVirtualItemBundleMessageCallback>(callbackType, callbackId, delegate(IReceiveVirtualItemBundleMessageCallback instance) { instance.onReceiveVirtualItemBundleMessage(_message); });
        }
    }
}
