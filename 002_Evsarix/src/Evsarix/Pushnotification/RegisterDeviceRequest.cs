/*
 * Wraps a native request to register this device for push notifications, started when executed.
 */
using Evsarix.Bridge;

namespace Evsarix.Pushnotification
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.pushnotification.RegisterDeviceRequest")]
    public class RegisterDeviceRequest : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.pushnotification.RegisterDeviceRequestBridge";

        protected RegisterDeviceRequest(ObjectId objectId)
            : base(objectId)
        {
        }

        public void execute()
        {
            JniHelper.CallStatic(_bridgeClassName, "execute___void", GetObjectId());
        }
    }
}
