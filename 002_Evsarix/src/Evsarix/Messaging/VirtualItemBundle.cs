/*
 * Wraps a native bundle of virtual items: each item's id with its quantity.
 */
using System;
using System.Collections.Generic;
using Evsarix.Bridge;

namespace Evsarix.Messaging
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.messaging.VirtualItemBundle")]
    public class VirtualItemBundle : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.messaging.VirtualItemBundleBridge";

        protected VirtualItemBundle(ObjectId objectId)
            : base(objectId)
        {
        }

        /// <summary>
        /// Passes this bundle's object id so the bridge reads the right native bundle. The reply is
        /// a JSON string that JsonHelper deserializes into the dictionary, and "___Map" names the
        /// native return type.
        /// </summary>
        public Dictionary<String, int> getVirtualItemAndQuantities()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getVirtualItemAndQuantities___Map", GetObjectId());
            return JsonHelper.Deserialize<Dictionary<String, int>>(result);
        }
    }
}
