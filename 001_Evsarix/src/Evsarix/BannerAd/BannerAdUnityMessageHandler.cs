/*
 * Turns a banner-ad callback message into calls on an IBannerAdCallback. It reads the
 * "bannerAdEvent" table from the message params, builds one BannerAdEvent, then picks the callback
 * method from the message's method name. Callbacks of other types and unknown method names are
 * ignored.
 */
using System;
using Evsarix;
using System.Collections;
namespace Evsarix.BannerAd{
    public class BannerAdUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
    {
        public void HandleMessage(EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
        {
            if (evsarixCallback is IBannerAdCallback)
            {
                IBannerAdCallback bannerCallback = (evsarixCallback as IBannerAdCallback);

                Hashtable bannerAdEventTable = evsarixCallbackUnityMessage.Params.OptTable("bannerAdEvent");

                // The size is parsed by enum member name before the switch, so every banner
                // message, whatever its method, needs a "bannerSize" string matching a BannerSize
                // member. A missing table or name gives null, and Enum.Parse throws on it.
                BannerAdEvent bannerAdEvent = new BannerAdEvent(bannerAdEventTable.OptString("event"), bannerAdEventTable.OptTable("cargo"), (BannerSize)Enum.Parse(typeof(BannerSize), bannerAdEventTable.OptString("bannerSize")));
                switch (evsarixCallbackUnityMessage.Method)
                {
                    case "onBannerAdInit":
                        bannerCallback.OnBannerAdInit(bannerAdEvent);
                        break;
                    case "onBannerAdLoad":
                        // Only the load event reads a "bannerAdResponse" table, and its "objectId"
                        // is wrapped in a BannerAdResponse for the callback.
                        Hashtable bannerAdResponseTable = evsarixCallbackUnityMessage.Params.OptTable("bannerAdResponse");
                        string objectId = bannerAdResponseTable.OptString("objectId");
                        bannerCallback.OnBannerAdLoad(bannerAdEvent, new BannerAdResponse(objectId));
                        break;
                    case "onBannerAdDismiss":
                        bannerCallback.OnBannerAdDismiss(bannerAdEvent);
                        break;
                    case "onBannerAdFail":
                        // The failure text is read as a plain string under "exception" in the
                        // params, outside the event table, and becomes the exception message.
                        EvsarixException exception = new EvsarixException(evsarixCallbackUnityMessage.Params.OptString("exception"));
                        bannerCallback.OnBannerAdFail(bannerAdEvent, exception);
                        break;

                }

            }

    }


    }
}
