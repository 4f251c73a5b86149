/*
 * Wraps a native message that delivers a bundle of virtual items to the player.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Messaging
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.messaging.VirtualItemBundleMessage")]
    public class VirtualItemBundleMessage : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.messaging.VirtualItemBundleMessageBridge";

        protected VirtualItemBundleMessage(ObjectId objectId)
            : base(objectId)
        {
        }

        /// <summary>
        /// Passes this message's object id to the bridge. The JSON reply becomes a separate
        /// VirtualItemBundle wrapper, whose own object id drives later calls such as
        /// getVirtualItemAndQuantities.
        /// </summary>
        public VirtualItemBundle getVirtualItemBundle()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getVirtualItemBundle___VirtualItemBundle", GetObjectId());
            return JsonHelper.Deserialize<VirtualItemBundle>(result);
        }
    }
}
