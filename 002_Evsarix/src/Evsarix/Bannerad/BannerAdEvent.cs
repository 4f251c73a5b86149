/*
 * Wraps a banner ad event held on the Android side and reached only through its object id. Every
 * getter calls a static bridge method with GetObjectId() and converts the reply into a managed
 * value. Every setter serializes its argument and sends it with the id. Nothing is cached here, so
 * each call crosses the bridge again.
 */
using Evsarix.Bridge;
using Evsarix.Impl.Ui;
using System;
using System.Collections.Generic;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdEvent")]
    public class BannerAdEvent : BridgeObject
    {
        protected BannerAdEvent(ObjectId objectId)
            : base(objectId)
        {
        }

        /// <summary>
        /// Bridge method names below join the method name, three underscores, then the return and
        /// parameter types, and each must match a native bridge method exactly.
        /// </summary>
        private static string _bridgeClassName = "evsarix.bridge.bannerad.BannerAdEventBridge";

        public IBannerAdCallback getCallback() 
        {
            // The native side answers with an int id rather than the callback itself, and
            // CallbackCenter maps that id back to a registered inline callback.
            var result = JniHelper.CallStatic<int>(_bridgeClassName, "getCallback___BannerAdCallback", GetObjectId());
            return CallbackCenter.GetInlineCallback<IBannerAdCallback>(result);
        }


        public List<BannerAdException> getExceptions() 
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getExceptions___List", GetObjectId());
            return JsonHelper.Deserialize<List<BannerAdException>>(result);
        }


        public BannerAdSize getBannerAdSize() 
        {
            var result = JniHelper.CallStatic<int>(_bridgeClassName, "getBannerAdSize___BannerAdSize", GetObjectId());
            // The size travels as an int through SerializationHelper, while the exceptions,
            // Dimension and cargo travel as JSON strings.
            return SerializationHelper.Deserialize<BannerAdSize>(result);
        }


        public Dimension getBannerSizeDimension() 
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getBannerSizeDimension___Dimension", GetObjectId());
            return JsonHelper.Deserialize<Dimension>(result);
        }


        public JsonObject getCargo() 
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getCargo___JSONObject", GetObjectId());
            return JsonHelper.Deserialize<JsonObject>(result);
        }


        public void setBannerAdSize(BannerAdSize bannerAdSize) 
        {
            var bannerAdSizeValue = SerializationHelper.Serialize(bannerAdSize);
            JniHelper.CallStatic(_bridgeClassName, "setBannerAdSize___void_BannerAdSize", GetObjectId(), bannerAdSizeValue);
        }


        public void setBannerSize(Dimension dimension) 
        {
            var dimensionValue = JsonHelper.Serialize(dimension);
            JniHelper.CallStatic(_bridgeClassName, "setBannerSize___void_Dimension", GetObjectId(), dimensionValue);
        }


        public String getEvent()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getEvent___String", GetObjectId());
            // The event name arrives as a plain string and needs no conversion.
            return result;
        }        
    }
}
