/*
 * Receives callbacks from the Evsarix SDK's feature modules (virtual store, banner ads, push,
 * Facebook, takeover, app state, crash report and others) and turns each one into a colour-coded
 * log entry. Each handler passes its own MethodBase and its arguments to the private Log. Log
 * picks a hex colour from a colour name and writes a short line to Unity's Debug.Log. It then
 * sends a formatted block listing each argument's type and value to LogController. No state is
 * kept between calls, so the handlers need no particular order.
 */
using UnityEngine;
using System.Collections;
using Evsarix;
using Evsarix.Facebook;
using Evsarix.AppVersionCheck;
using Evsarix.VirtualStore;
using Evsarix.Takeover;
using Evsarix.AppEvent;
using Evsarix.AppState;
using Evsarix.PushNotification;
using Evsarix.CrashReport;
using Evsarix.BannerAd;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

/// <summary>
/// One object implements all the listed callback interfaces, so it can be registered for each
/// feature. Most handlers only log, and the colour groups them by area: red for Facebook, takeover
/// and version check, green for purchases and events, white for push and app state, brown for
/// banner ads, olive for text and untyped messages, and yellow for the rest.
/// </summary>
public class EvsarixLogCallback 
: IEvsarixCallback
, IFacebookSessionCallback
, IFacebookApiCallback
, IAppVersionCheckCallback
, IProductMessageCallback
, IProductPurchaseStatusCallback
, ITakeoverCallback
, IAppEventCallback
, ITextMessageCallback
, IFacebookDialogCallback
, IAppStateCallback
, IUntypedMessagecallback
, IPushMessageCallback
, IPushNotificationCallback
, ICrashReportCallback
, IBannerAdCallback
, IVirtualStoreCallback
{
    #region IVirtualStoreCallback implement

    public void OnProductPackagesQueryComplete (List<Evsarix.VirtualStore.ProductPackage> productPackages)
    {
        // ToArray spreads the list into the params array, so each package is logged on its own
        // line rather than as one List entry. A null list would throw here.
        Log ("yellow", MethodBase.GetCurrentMethod (), productPackages.ToArray ());
    }

    public void OnProductPackagesQueryFail (VirtualStoreException e)
    {
        Log ("yellow", MethodBase.GetCurrentMethod (), e);
    }

    public void OnProductsQueryComplete (List<Evsarix.VirtualStore.Product> products)
    {
        // Products are spread into separate entries the same way as packages in
        // OnProductPackagesQueryComplete.
        Log ("yellow", MethodBase.GetCurrentMethod (), products.ToArray ());
    }

    public void OnProductsQueryFail (VirtualStoreException e)
    {
        Log ("yellow", MethodBase.GetCurrentMethod (), e);
    }

    #endregion

    #region IBannerAdCallback implement
    public void OnBannerAdInit (BannerAdEvent bannerAdEvent)
    {
        Log ("brown", MethodBase.GetCurrentMethod (), bannerAdEvent);
    }

    public void OnBannerAdLoad (BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse)
    {
        Log ("brown", MethodBase.GetCurrentMethod (), bannerAdEvent, bannerAdResponse);
    }

    public void OnBannerAdDismiss (BannerAdEvent bannerAdEvent)
    {
        Log ("brown", MethodBase.GetCurrentMethod (), bannerAdEvent);
    }

    public void OnBannerAdFail (BannerAdEvent bannerAdEvent, EvsarixException e)
    {
        Log ("brown", MethodBase.GetCurrentMethod (), bannerAdEvent, e);
    }
    #endregion

    #region IAppVersionCheckCallback
    public void OnNewVersionAvailable (Evsarix.AppVersionCheck.NewAppVersion newAppVersion)
    {
        // Unlike most handlers, this one does more than log. The NewAppVersion is not passed to
        // Log and is used right away to open the app store.
        Log ("red", MethodBase.GetCurrentMethod ());
        newAppVersion.GoToAppStore ();
    }
    #endregion

    #region IPushMessageCallback implementation

    public void OnPushMessageReceive (PushMessage pushMessage)
    {
        Log ("yellow", MethodBase.GetCurrentMethod (), pushMessage);
    }

    #endregion

    #region IUntypedMessagecallback implementation

    public void OnUntypedMessageReceive (Evsarix.Message message)
    {
        Log ("olive", MethodBase.GetCurrentMethod (), message);
    }

    #endregion

    #region ITextMessageCallback implementation

    public void OnTextMessageReceive (Evsarix.TextMessage textMessage)
    {
        Log ("olive", MethodBase.GetCurrentMethod (), textMessage);
    }

    #endregion

    #region IPushRegistrationCallback implementation

    public void OnGooglePushRegister (string registrationId)
    {
        // The Google-specific registration handlers log in white, the same as OnPushRegister, so
        // all push registration output looks alike.
        Log ("white", MethodBase.GetCurrentMethod (), registrationId);
    }

    public void OnGooglePushUnregister (string registrationId)
    {
        Log ("white", MethodBase.GetCurrentMethod (), registrationId);
    }

    public void OnGooglePushRegistrationFail (PushRegistrationException e)
    {
        Log ("white", MethodBase.GetCurrentMethod (), e);
    }

    #endregion

    #region IPushNotificationCallback implementation

    public void OnPushRegister (string registrationId)
    {
        Log ("white", MethodBase.GetCurrentMethod (), registrationId);
    }

    public void OnPushRegistrationFail (PushRegistrationException e)
    {
        Log ("white", MethodBase.GetCurrentMethod (), e);
    }

    #endregion

    #region ICrashReportCallback implementation

    public void OnPreviousCrashDetect ()
    {
        Log ("yellow", MethodBase.GetCurrentMethod ());
    }

    #endregion

    #region IAppStateCallback implementation

    public void OnAppStateBackupComplete (string owner)
    {
        Log ("white", MethodBase.GetCurrentMethod (), owner);
    }

    public void OnAppStateBackupFail (string owner, AppStateException e)
    {
        Log ("white", MethodBase.GetCurrentMethod (), owner, e);
    }

    public void OnAppStateRestoreComplete (string owner)
    {
        Log ("white", MethodBase.GetCurrentMethod (), owner);
    }

    public void OnAppStateRestoreFail (string owner, AppStateException e)
    {
        Log ("white", MethodBase.GetCurrentMethod (), owner, e);
    }

    public void OnAppStateConflict (string owner, AppStateConflict appStateConflict)
    {
        Log ("white", MethodBase.GetCurrentMethod (), owner, appStateConflict);
    }

    #endregion

    #region IProductMessageCallback implementation

    public void OnProductMessageReceive (ProductMessage productMessage)
    {
        Log ("green", MethodBase.GetCurrentMethod (), productMessage);
    }

    #endregion

    #region IAppEventCallback implementation

    public void OnEvent (string eventName, Hashtable args)
    {
        // Adding the key changes the caller's Hashtable, so the event name becomes visible to
        // anyone else holding it. Hashtable.Add throws ArgumentException if "(event name)" is
        // already a key, and a null args throws before anything is logged.
        args.Add ("(event name)", eventName);
        Log ("green", MethodBase.GetCurrentMethod (), args);
    }

    #endregion

    #region IProductPurchaseStatusCallback implementation

    public void OnProductPurchaseComplete (ProductPackage productPackage)
    {
        Log ("green", MethodBase.GetCurrentMethod (), productPackage);
    }

    public void OnProductPurchaseFail (ProductPackage productPackage, VirtualStoreException e)
    {
        Log ("green", MethodBase.GetCurrentMethod (), productPackage, e);
    }

    public void OnProductPurchaseCancel (ProductPackage productPackage)
    {
        Log ("green", MethodBase.GetCurrentMethod (), productPackage);
    }

    public void OnProductRestoreComplete (ArrayList productPackages)
    {
        // The ArrayList is passed as a single object, so it appears as one entry formatted by its
        // ToString. The List handlers above instead log one entry per element.
        Log ("green", MethodBase.GetCurrentMethod (), productPackages);
    }

    public void OnProductRestoreFail (VirtualStoreException e)
    {
        Log ("green", MethodBase.GetCurrentMethod (), e);
    }

    #endregion

    #region IFacebookSession implementation
    public void OnFacebookLogin ()
    {
        Log ("red", MethodBase.GetCurrentMethod ());
    }

    public void OnFacebookLogout ()
    {
        Log ("red", MethodBase.GetCurrentMethod ());
    }

    public void OnFacebookCancelLogin ()
    {
        Log ("red", MethodBase.GetCurrentMethod ());
    }

    public void OnFacebookSessionFail (System.Exception e)
    {
        Log ("red", MethodBase.GetCurrentMethod (), e);
    }
    #endregion

    #region IFacebookDialogCallback implementation

    public void OnFacebookDialogDialogResponse (Hashtable value, Hashtable cargo)
    {
        // Hashtable arguments such as value and cargo are rendered through toJson in Log rather
        // than ToString.
        Log ("red", MethodBase.GetCurrentMethod (), value, cargo);
    }

    public void OnFacebookDialogFail (System.Exception e, Hashtable cargo)
    {
        Log ("red", MethodBase.GetCurrentMethod (), e, cargo);
    }

    public void OnFacebookDialogCancel (Hashtable cargo)
    {
        Log ("red", MethodBase.GetCurrentMethod (), cargo);
    }

    #endregion

    #region IFacebookApiCallback implementation
    public void OnFacebookApiResponse (Hashtable graphObject, Hashtable cargo)
    {
        Log ("red", MethodBase.GetCurrentMethod (), graphObject, cargo);
    }

    public void OnFacebookApiFail (FacebookApiException e, Hashtable cargo)
    {
        Log ("red", MethodBase.GetCurrentMethod (), e, cargo);
    }
    #endregion

    #region ITakeoverCallback implementation
    public void OnTakeoverRequestStart (TakeoverEvent takeoverEvent)
    {
        Log ("red", MethodBase.GetCurrentMethod (), takeoverEvent);
    }

    public void OnTakeoverLoaded (TakeoverEvent takeoverEvent)
    {
        Log ("red", MethodBase.GetCurrentMethod (), takeoverEvent);
    }

    public void OnTakeoverDismiss (TakeoverEvent takeoverEvent)
    {

        Log ("red", MethodBase.GetCurrentMethod (), takeoverEvent);
    }

    public void OnTakeoverFail (TakeoverEvent takeoverEvent, Evsarix.EvsarixException evsarixException)
    {
        // Only the exception's Message string is logged, not the exception object, so the
        // parameter type shows as String. A null exception would throw here.
        Log ("red", MethodBase.GetCurrentMethod (), takeoverEvent, evsarixException.Message);
    }

    public void OnTakeoveRequestEnd (TakeoverEvent takeoverEvent)
    {
        Log ("red", MethodBase.GetCurrentMethod (), takeoverEvent);
    }
    #endregion

    #region "log"
    /// <summary>
    /// Each param becomes one line of the LogController block. Color only chooses the hex code, and
    /// the name itself is printed as-is in the Debug.Log line.
    /// </summary>
    private void Log (string color, MethodBase method, params object[] parameters)
    {

        // "FFFF00" is the fallback, so "yellow" and any colour name not listed below both give
        // yellow. For example, "brown" gives "999900" and "blue" gives "FFFF00".
        string hex = "FFFF00";//yellow
        if (color == "red")
            hex = "FF0000";
        else if (color == "green")
            hex = "00FF00";
        else if (color == "white")
            hex = "FFFFFF";
        else if (color == "olive")
            hex = "99FF00";
        else if (color == "brown")
            hex = "999900";
        
        // The params array is handed to String.Format as one object for {2}, unlike the
        // per-argument detail built on the next line.
        Debug.Log (System.String.Format ("color {0} method {1} params{2}", color, method.Name, parameters));
        // Null arguments print as "null" with no type. Hashtables go through toJson and everything
        // else through ToString, one argument per line. For example, (null, "abc") gives "null"
        // then "paramType:String value:abc".
        var str = string.Join ("\n", parameters.Select (p => p == null? "null" : string.Format ("paramType:{0} value:{1}", p.GetType ().Name, p is Hashtable? (p as Hashtable).toJson () : p.ToString ())).ToArray ());
        // {2}, the chosen hex, is placed in brackets just before the method name, and the fixed
        // [999999] and [-] markers wrap the labels. Changing this string changes what
        // LogController receives for every callback.
        LogController.Log (System.String.Format ("*************[999999]\n [LogCallback] \n method:[-][{2}]{0}[-][999999] \n parameters:[-]{1}[999999] \n[-]*************", method.Name, str, hex));
    }
    #endregion

}
