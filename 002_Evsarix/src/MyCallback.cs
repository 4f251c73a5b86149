/*
 * Every callback from the Evsarix SDK features listed below is written to two logs: one line to
 * the Unity console and one colour-coded trace block sent to an injected IColorizedOutput. Each
 * feature group has its own colour. For example, store purchases are green, Facebook and takeovers
 * are red, and banner ads are brown. A few handlers also act on the callback. A banner load keeps
 * the latest response. A new-version notice opens the app store. An app-state conflict is resolved
 * by the ConflictResolution setting. Output must be set before the first callback arrives, because
 * every handler goes through Log, and Log writes to it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evsarix;
using Evsarix.AppEvent;
using Evsarix.AppState;
using Evsarix.AppVersionCheck;
using Evsarix.BannerAd;
using Evsarix.CrashReport;
using Evsarix.Facebook;
using Evsarix.PushNotification;
using Evsarix.Takeover;
using Evsarix.VirtualStore;
using Debug = UnityEngine.Debug;

/// <summary>
/// One instance serves every listed interface, so state kept here, such as BannerAdResponse and
/// ConflictResolution, is shared by all features.
/// </summary>
public class MyCallback: IEvsarixCallback,
						 IFacebookSessionCallback,
		                 IFacebookApiCallback,
						 IAppVersionCheckCallback,
						 IProductMessageCallback,
						 IProductPurchaseStatusCallback,
						 ITakeoverCallback,
						 IAppEventCallback,
						 ITextMessageCallback,
						 IFacebookDialogCallback,
						 IAppStateCallback,
						 IUntypedMessagecallback,
						 IPushMessageCallback,
						 IPushNotificationCallback,
						 ICrashReportCallback,
						 IBannerAdCallback,
						 IVirtualStoreCallback
{
	/// <summary>
	/// ConflictResolution starts as Restore, so conflicts are restored unless a caller switches it
	/// to Replace.
	/// </summary>
	public MyCallback(IColorizedOutput output)
	{
		Output = output;
		ConflictResolution = AppStateConflictResolution.Restore;
	}
	
	/// <summary>
	/// Receives the finished trace text and the colour name chosen by the handler, for example
	/// "yellow", "white" or "olive".
	/// </summary>
	public interface IColorizedOutput
	{
		void print(string text, string color);
	}
	
	/// <summary>
	/// Log calls this on every callback, so a null value here makes each handler throw after the
	/// console line has been written.
	/// </summary>
	public IColorizedOutput Output
	{
		get;
		set;
	}
	
	/// <summary>
	/// Read again on each OnAppStateConflict call, so a change affects the next conflict that
	/// arrives.
	/// </summary>
	public AppStateConflictResolution ConflictResolution
	{
		get;
		set;
	}
	
	/// <summary>
	/// Only OnBannerAdLoad writes this. It is null until the first load, and a later dismiss or
	/// failure leaves it unchanged.
	/// </summary>
	public BannerAdResponse BannerAdResponse
	{
		get;
		private set;
	}
	
	public void OnProductPackagesQueryComplete(List<ProductPackage> productPackages)
	{
		// ToArray spreads the list into the params array, so each package gets its own trace line.
		// A list of three packages therefore yields three "paramType:ProductPackage" lines.
		Log("yellow", MethodBase.GetCurrentMethod(), productPackages.ToArray());
	}
	
	public void OnProductPackagesQueryFail(VirtualStoreException e)
	{
		Log("yellow", MethodBase.GetCurrentMethod(), e);
	}
	
	public void OnProductsQueryComplete(List<Product> products)
	{
		Log("yellow", MethodBase.GetCurrentMethod(), products.ToArray());
	}
	
	public void OnProductsQueryFail(VirtualStoreException e)
	{
		Log("yellow", MethodBase.GetCurrentMethod(), e);
	}

	public void OnBannerAdInit(BannerAdEvent bannerAdEvent)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent);
	}
	
	public void OnBannerAdLoad(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent, bannerAdResponse);
		BannerAdResponse = bannerAdResponse;
	}
	
	public void OnBannerAdDismiss(BannerAdEvent bannerAdEvent)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent);
	}
	
	public void OnBannerAdFail(BannerAdEvent bannerAdEvent, EvsarixException e)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent, e);
	}
	
	public void OnNewVersionAvailable(NewAppVersion newAppVersion)
	{
		Log("red", MethodBase.GetCurrentMethod());
		// Logs only the method name, then opens the store every time a newer version is reported.
		newAppVersion.GoToAppStore();
	}
	
	public void OnPushMessageReceive(PushMessage pushMessage)
	{
		Log("yellow", MethodBase.GetCurrentMethod(), pushMessage);
	}
	
	public void OnUntypedMessageReceive(Message message)
	{		
		Log("olive", MethodBase.GetCurrentMethod(), message);
	}
	
	public void OnTextMessageReceive(TextMessage textMessage)
	{
		Log("olive", MethodBase.GetCurrentMethod(), textMessage);
	}
	
	public void OnGooglePushRegister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnGooglePushUnregister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnGooglePushRegistrationFail(PushRegistrationException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), e);
	}
	
	public void OnPushRegister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnPushRegistrationFail(PushRegistrationException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), e);
	}
	
	public void OnPreviousCrashDetect()
	{
		Log("yellow", MethodBase.GetCurrentMethod());
	}
	
	public void OnAppStateBackupComplete(string owner)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner);
	}

	public void OnAppStateBackupFail(string owner, AppStateException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner, e);
	}
	
	public void OnAppStateRestoreComplete(string owner)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner);
	}
	
	public void OnAppStateRestoreFail(string owner, AppStateException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner, e);
	}
	
	public void OnAppStateConflict(string owner, AppStateConflict appStateConflict)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner, appStateConflict);
		// Any setting other than Replace, Restore included, falls through to Restore.
		if (ConflictResolution == AppStateConflictResolution.Replace)
			appStateConflict.Replace();
		else
			appStateConflict.Restore();
	}
	
	public void OnProductMessageReceive(ProductMessage productMessage)
	{
		Log("green", MethodBase.GetCurrentMethod(), productMessage);
	}
	
	/// <summary>
	/// Only args is passed to Log, so the trace shows the method name OnEvent but not eventName.
	/// </summary>
	public void OnEvent(string eventName, Hashtable args)
	{
		Log("green", MethodBase.GetCurrentMethod(), args);
	}

	public void OnProductPurchaseComplete(ProductPackage productPackage)
	{
		Log("green", MethodBase.GetCurrentMethod(), productPackage);
	}
	
	public void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e)
	{
		Log("green", MethodBase.GetCurrentMethod(), productPackage, e);
	}
	
	public void OnProductPurchaseCancel(ProductPackage productPackage)
	{
		Log("green", MethodBase.GetCurrentMethod(), productPackage);
	}
	
	public void OnProductRestoreComplete(ArrayList productPackages)
	{
		// The ArrayList is passed as a single parameter, so it appears as one trace line built
		// from its ToString, not one line per package.
		Log("green", MethodBase.GetCurrentMethod(), productPackages);
	}
	
	public void OnProductRestoreFail(VirtualStoreException e)
	{
		Log("green", MethodBase.GetCurrentMethod(), e);
	}
	
	public void OnFacebookLogin()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookLogout()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookCancelLogin()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookSessionFail(Exception e)
	{
		Log("red", MethodBase.GetCurrentMethod(), e);
	}

	public void OnFacebookDialogDialogResponse(Hashtable value, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), value, cargo);
	}
	
	public void OnFacebookDialogFail(Exception e, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), cargo);
	}
	
	public void OnFacebookDialogCancel(Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), cargo);
	}
	
	public void OnFacebookApiResponse(Hashtable graphObject, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), graphObject, cargo);
	}
	
	public void OnFacebookApiFail(FacebookApiException e, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), e, cargo);
	}

	public void OnTakeoverRequestStart(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
	}
	
	public void OnTakeoverLoaded(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
	}
	
	public void OnTakeoverDismiss(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
	}
	
	public void OnTakeoverFail(TakeoverEvent takeoverEvent, EvsarixException evsarixException)
	{
		// Only the message string is logged, so this line reads paramType:String rather than the
		// exception type.
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent, evsarixException.Message);
	}
	
	public void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
	}
	
	private void Log(string color, MethodBase method, params object[] parameters)
	{
		// Here the parameter array is a single format argument, so the console shows its type
		// name; the individual values appear only in the coloured trace.
		Debug.Log(string.Format("color {0} method {1} params{2}", color, method.Name, parameters));
				  
		// Turns each parameter into "paramType:X value:Y". A null becomes the word "null", a
		// Hashtable goes through toJson, and anything else uses ToString. For example, ("abc",
		// null) gives "paramType:String value:abc" and "null". The lazy Select runs when ToArray
		// is called below.
		var traces = parameters.Select (p => p == null ? "null" : string.Format("paramType:{0} value:{1}", p.GetType().Name, p is Hashtable ? (p as Hashtable).toJson() : p.ToString()));
		
		// The traces are joined with newlines, so a handler called with no parameters prints an
		// empty parameters section between the star rules.
		Output.print(string.Format("*************\n [MyCallback] \n method:{0} \n parameters:{1} \n*************", 
		                           method.Name,
		                           string.Join("\n", traces.ToArray ())),
		                           color);
	}
	
	/// <summary>
	/// Chooses which AppStateConflict method OnAppStateConflict calls. Replace maps to Replace(),
	/// and every other value maps to Restore().
	/// </summary>
	public enum AppStateConflictResolution
	{
		Replace,
		Restore
	}
}
