/*
 * Receives ITakeoverRequestCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged. A
 * takeover request ends with onEndTakeoverRequest, which releases an inline callback. The event is
 * the first generation's TakeoverEvent, built from {"eventName", "provider", "cargo"}.
 */
using System;
using System.Collections;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Takeover.Bridge
{
    public class ITakeoverRequestCallbackProxy : CallbackProxy<ITakeoverRequestCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.takeover.TakeoverCallbackProxy";

        public ITakeoverRequestCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// The name is checked inside the try, and only after the shared arguments are read. So
        /// every method, even an unknown one, first casts args[0] and args[1] and decodes args[2],
        /// and any failure there is logged with nothing dispatched. Null is returned on every path.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            DebugUtil.Log("Invoking ITakeoverRequestCallback." + methodName);
            try
            {
                var callbackType = (int) args[0];
                var callbackId = (int) args[1];
                // The event JSON sits at args[2] for all five methods. Only onLoadTakeover and
                // onFailTakeover read a fourth argument.
                var takeoverEvent = ToTakeoverEvent((string) args[2]);
                if (methodName.Equals("onStartTakeoverRequest"))
                {
                    CallbackCenter.InvokeCallback<ITakeoverRequestCallback>(callbackType, callbackId, delegate(ITakeoverRequestCallback instance) { instance.onStartTakeoverRequest(takeoverEvent); }, false);
                }
                else if (methodName.Equals("onLoadTakeover"))
                {
                    var takeoverResponse = JsonHelper.Deserialize<TakeoverResponse>((string) args[3]);
                    // onLoadTakeover is the one event dispatched through InvokeCallbackSync. The
                    // response is deserialized first, so bad response JSON means no callback.
                    CallbackCenter.InvokeCallbackSync<ITakeoverRequestCallback>(callbackType, callbackId, delegate(ITakeoverRequestCallback instance) { instance.onLoadTakeover(takeoverEvent, takeoverResponse); });
                }
                else if (methodName.Equals("onDismissTakeover"))
                {
                    CallbackCenter.InvokeCallback<ITakeoverRequestCallback>(callbackType, callbackId, delegate(ITakeoverRequestCallback instance) { instance.onDismissTakeover(takeoverEvent); }, false);
                }
                else if (methodName.Equals("onFailTakeover"))
                {
                    var exception = JsonHelper.Deserialize<EvsarixException>((string) args[3]);
                    // The exception comes from args[3] and is built before dispatch. The flag
                    // stays false, as for start and dismiss.
                    CallbackCenter.InvokeCallback<ITakeoverRequestCallback>(callbackType, callbackId, delegate(ITakeoverRequestCallback instance) { instance.onFailTakeover(takeoverEvent, exception); }, false);
                }
                else if (methodName.Equals("onEndTakeoverRequest"))
                {
                    // Only this event passes true as the last argument.
                    CallbackCenter.InvokeCallback<ITakeoverRequestCallback>(callbackType, callbackId, delegate(ITakeoverRequestCallback instance) { instance.onEndTakeoverRequest(takeoverEvent); }, true);
                }
                else
                {
                    DebugUtil.Log("Invocation error, no such method:" + methodName);
                }
            }
            catch (Exception e)
            {
                DebugUtil.Log("Invocation error", e);
            }
            return null;
        }

        /// <summary>
        /// The event is decoded with MiniJSON instead of JsonHelper and built by hand from three
        /// fields. A decode result that is not a Hashtable gives null, and the callbacks then
        /// receive a null event. A missing key or a wrong-typed value becomes a null field through
        /// the as casts, so {"eventName":"start"} yields TakeoverEvent("start", null, null).
        /// </summary>
        private static TakeoverEvent ToTakeoverEvent(string json)
        {
            var values = MiniJSON.jsonDecode(json) as Hashtable;
            return values == null ? null : new TakeoverEvent(values["eventName"] as string, values["provider"] as string, values["cargo"] as Hashtable);
        }
    }
}
