/*
 * Wraps a native app event report, sent when executed.
 */
using Evsarix.Bridge;

namespace Evsarix.Appevent
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.appevent.AppEventReportRequest")]
    public class AppEventReportRequest : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.appevent.AppEventReportRequestBridge";

        /// <summary>
        /// The constructor is protected because JsonHelper builds instances by reflection through
        /// this ObjectId constructor. Having it is also what marks the type as a bridge type.
        /// </summary>
        protected AppEventReportRequest(ObjectId objectId)
            : base(objectId)
        {
        }

        public void execute()
        {
            // JniHelper passes the ObjectId as its int value. Off Android the call does nothing.
            JniHelper.CallStatic(_bridgeClassName, "execute___void", GetObjectId());
        }
    }
}
