/*
 * Base of the managed wrappers of native objects. It keeps the object's id; its string form is
 * the native object's own, asked over the bridge.
 */
namespace Evsarix.Bridge
{
    public class BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.core.ObjectBridge";

        private ObjectId objectId;

        protected BridgeObject(ObjectId objectId)
        {
            this.objectId = objectId;
        }

        public ObjectId GetObjectId()
        {
            return objectId;
        }

        public override string ToString()
        {
            var result = JniHelper.CallStatic<string>(_bridgeClassName, "toString___String", GetObjectId());
            return result ?? GetType().Name + "(" + objectId + ")";
        }
    }
}
