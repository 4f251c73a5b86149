/*
 * A test controller drives the Evsarix integration through the shared EvsarixManager. Its public
 * methods request ads, cloud app-state save and load, installation and push-notification IDs, and
 * the customer-support and more-apps screens. The manager's result events come back into handlers
 * that only log what arrived. Awake fetches the manager and subscribes before Start requests the
 * installation ID, and OnDestroy removes the same handlers. All output goes to the Unity console
 * through UpdateStatusDebug, and nothing is stored or shown on screen.
 */
using UnityEngine;
using Evsarix.Pushnotification;
using Evsarix;
using Evsarix.Virtualgood;
using Evsarix.Messaging;
using System.Collections.Generic;
using CYNEVEL;


public class AstroEvsarixController : MonoBehaviour 
{
	private const string TAG = "AstroEvsarixController";

	/// <summary>
	/// This is fetched in Awake. The public methods call it without a null check, so they rely on
	/// Awake having run first.
	/// </summary>
	private CYNEVEL.EvsarixManager evsarixManager;

	string rootAppStateKeyName = "rootAppStateKey";

	/// <summary>
	/// Subscribing in Awake rather than Start attaches the handlers before this object's Start, or
	/// any other script's Start, can trigger a request.
	/// </summary>
	void Awake () 
	{
		evsarixManager = EvsarixManager.GetInstance ();
		AddEventListener ();
	}

	// Use this for initialization
	void Start () 
	{
		GetInstallationId ();
	}

	/// <summary>
	/// This removes the handlers so the manager holds no delegates pointing at this destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		RemoveEventListener ();
	}


	/// <summary>
	/// Every handler added here needs a matching removal in RemoveEventListener. A handler present
	/// in only one of the two lists stays attached after the component is destroyed.
	/// </summary>
	void AddEventListener ()
	{
		if (evsarixManager != null)
		{
			evsarixManager.OnCheckTakeOverAvailabilityComplete += OnCheckTakeOverAvailabilityComplete;
			evsarixManager.OnEvsarixBannerAdStatusChange += OnEvsarixBannerAdStatusChange;
			evsarixManager.OnEvsarixTakeOverAdStatusChange += OnEvsarixTakeOverAdStatusChange;

			evsarixManager.OnSaveAppState += OnSaveAppState;
			evsarixManager.OnLoadAppState += OnLoadAppState;
			evsarixManager.OnUploadAppState += OnUploadAppState;
			evsarixManager.OnGetAppState += OnGetAppState;
			
			evsarixManager.OnRegisterEvsarixPushNotification += OnRegisterEvsarixPushNotification;
			evsarixManager.OnUnRegisterEvsarixPushNotification += OnUnRegisterEvsarixPushNotification;
			evsarixManager.OnOpenEvsarixPushNotification += OnOpenEvsarixPushNotification;
			
			evsarixManager.OnPurchaseEvsarixVirtualGood += OnPurchaseEvsarixVirtualGood;
			evsarixManager.OnFindEvsarixVirtualGoods += OnFindEvsarixVirtualGoods;
			evsarixManager.OnRestoreEvsarixVirtualGoods += OnRestoreEvsarixVirtualGoods;
			
			evsarixManager.OnReceiveEvsarixVirtualItemBundleMessage += OnReceiveEvsarixVirtualItemBundleMessage;
			evsarixManager.OnSendEvsarixVirtualItemBundleAcknowledgment += OnSendEvsarixVirtualItemBundleAcknowledgment;

		}
	}


	void RemoveEventListener()
	{
		if (evsarixManager != null)
		{
			evsarixManager.OnCheckTakeOverAvailabilityComplete -= OnCheckTakeOverAvailabilityComplete;
			evsarixManager.OnEvsarixBannerAdStatusChange -= OnEvsarixBannerAdStatusChange;
			evsarixManager.OnEvsarixTakeOverAdStatusChange -= OnEvsarixTakeOverAdStatusChange;
			
			evsarixManager.OnSaveAppState -= OnSaveAppState;
			evsarixManager.OnLoadAppState -= OnLoadAppState;
			evsarixManager.OnUploadAppState -= OnUploadAppState;
			evsarixManager.OnGetAppState -= OnGetAppState;
			
			evsarixManager.OnRegisterEvsarixPushNotification -= OnRegisterEvsarixPushNotification;
			evsarixManager.OnUnRegisterEvsarixPushNotification -= OnUnRegisterEvsarixPushNotification;
			evsarixManager.OnOpenEvsarixPushNotification -= OnOpenEvsarixPushNotification;
			
			evsarixManager.OnPurchaseEvsarixVirtualGood -= OnPurchaseEvsarixVirtualGood;
			evsarixManager.OnFindEvsarixVirtualGoods -= OnFindEvsarixVirtualGoods;
			evsarixManager.OnRestoreEvsarixVirtualGoods -= OnRestoreEvsarixVirtualGoods;
			
			evsarixManager.OnReceiveEvsarixVirtualItemBundleMessage -= OnReceiveEvsarixVirtualItemBundleMessage;
			evsarixManager.OnSendEvsarixVirtualItemBundleAcknowledgment -= OnSendEvsarixVirtualItemBundleAcknowledgment;
			
		}
	}

	/// <summary>
	/// Nothing is returned here. The available take-over count is logged only when the manager
	/// raises OnCheckTakeOverAvailabilityComplete.
	/// </summary>
	public void CheckTakeOverAvailability()
	{
		evsarixManager.CheckTakeOverAvailability ("testAppEvents");
	}

	/// <summary>
	/// The rich-text colour tags make these lines stand out in the editor console. The text is only
	/// logged.
	/// </summary>
	void UpdateStatusDebug(string val)
	{
		Debug.Log (" <color=yellow> " + val + " </color> ");
	}

	/// <summary>
	/// Any banner state change comes back through OnEvsarixBannerAdStatusChange.
	/// </summary>
	public void ShowBannerAd()
	{
		evsarixManager.ShowBannerAd("testAppEvents");
	}

	/// <summary>
	/// Any state change of the take-over ad comes back through OnEvsarixTakeOverAdStatusChange.
	/// </summary>
	public void ShowTakeOverBannerAd()
	{
		evsarixManager.ShowTakeOverAd("testAppEvents");
	}


	void OnCheckTakeOverAvailabilityComplete(int availableCount , bool isPrecise)
	{
		Debug.Log("[EvsarixManager]: OnCheckTakeOverAvailabilityComplete availableCount " + availableCount + " isPrecise " + isPrecise);
		UpdateStatusDebug ("OnCheckTakeOverAvailabilityComplete availableCount " + availableCount + " isPrecise " + isPrecise);
	}

	void OnEvsarixBannerAdStatusChange(BannerAdStatusType bannerAdStatusType)
	{
		UpdateStatusDebug ("OnEvsarixBannerAdStatusChange bannerAdStatusType " + bannerAdStatusType.ToString());
	}

	void OnEvsarixTakeOverAdStatusChange(TakeOverAdStatusType takeOverAdStatusType)
	{
		UpdateStatusDebug ("OnEvsarixTakeOverAdStatusChange takeOverAdStatusType " + takeOverAdStatusType.ToString());
	}


	/// <summary>
	/// The save goes ahead only when all three strings are non-empty. For example, ("root",
	/// "score", "") does nothing and logs nothing. A null argument throws from Equals instead of
	/// being skipped.
	/// </summary>
	public void SaveAppStateData(string rootAppStateKey, string key, string dataToSave)
	{
		if(!rootAppStateKey.Equals(string.Empty) && !key.Equals (string.Empty) && !dataToSave.Equals(string.Empty))
		{
			evsarixManager.SaveAppStateData (rootAppStateKey, key, dataToSave, false);
			UpdateStatusDebug ("SaveAppStateData rootAppStateKey: " + rootAppStateKey + " key: " + key + " dataToSave: " + dataToSave);
		}
	}


	/// <summary>
	/// The log line is written right after the request is made, whether or not loading has
	/// finished. The manager's load status is logged separately by OnLoadAppState.
	/// </summary>
	public void LoadAppStateData (string rootAppStateKey)
	{
		evsarixManager.LoadAppStateData (rootAppStateKey);
		UpdateStatusDebug ("LoadAppStateData");

	}

	 /// <summary>
	 /// The value read is only logged. The method returns nothing, so callers cannot use the data.
	 /// </summary>
	 public void GetAppStateData(string key)
	{
		string loadedData = evsarixManager.GetAppStateData (key, false);
	 
		UpdateStatusDebug ("GetAppStateData loadedData " + loadedData);

	}


	public void GetPushNotificationRegistrationId ()
	{
		string pushNotificationRegistrationId = evsarixManager.GetPushNotificationRegistrationId ();
		UpdateStatusDebug ("Get pushNotificationRegistrationId " + pushNotificationRegistrationId);

	}

	/// <summary>
	/// Start calls this, so the installation ID appears in the log each time this object starts.
	/// </summary>
	public void GetInstallationId ()
	{
		string installationId = evsarixManager.GetInstallationId();
		UpdateStatusDebug ("Get installationId " + installationId);

	}

	public void ShowCustomerSupport()
	{
		evsarixManager.ShowCustomerSupport ("customersupport");
	}

	public void ShowMoreApps()
	{
		evsarixManager.ShowMoreApps ("moreapps");
	}

	void OnSaveAppState(AppStateStatusType status)
	{
		UpdateStatusDebug ("OnSaveAppState status " + status);
	}
	
	void OnLoadAppState(AppStateStatusType status)
	{
		UpdateStatusDebug ("OnLoadAppState status " + status);
	}
	
	void OnUploadAppState(AppStateStatusType status)
	{
		UpdateStatusDebug ("OnUploadAppState status " + status);
	}
	
	void OnGetAppState(AppStateStatusType status)
	{
		UpdateStatusDebug ("OnGetAppState status " + status);
	}

	void OnRegisterEvsarixPushNotification(string registrationId , PushNotificationServiceProvider provider , EvsarixException exception)
	{
		UpdateStatusDebug ("OnRegisterEvsarixPushNotification registrationId " + registrationId + " provider " + provider +  " exception " + exception);
	}
	
	void OnUnRegisterEvsarixPushNotification(string registrationId , PushNotificationServiceProvider provider , EvsarixException exception)
	{
		UpdateStatusDebug ("OnUnRegisterEvsarixPushNotification registrationId " + registrationId + " provider " + provider +  " exception " + exception);
	}
	
	void OnOpenEvsarixPushNotification(JsonObject data)
	{
		UpdateStatusDebug ("OnOpenEvsarixPushNotification data " + data);
	}
	
	/// <summary>
	/// Concatenating a null exception adds an empty string, so a call with no exception logs an
	/// empty exception field.
	/// </summary>
	public void OnPurchaseEvsarixVirtualGood(VirtualGood virtualGood , CallbackContext callbackContext , EvsarixException exception)
	{
		UpdateStatusDebug ("OnPurchaseEvsarixVirtualGood virtualGood " + virtualGood + " callbackContext " + callbackContext +  " exception " + exception);
	}
	
	/// <summary>
	/// Concatenating a List prints only its type name, so the log does not show the individual
	/// goods.
	/// </summary>
	public void OnFindEvsarixVirtualGoods(List<VirtualGood> virtualGoods , CallbackContext callbackContext , EvsarixException exception)
	{
		UpdateStatusDebug ("OnFindEvsarixVirtualGoods virtualGood " + virtualGoods + " callbackContext " + callbackContext +  " exception " + exception);
	}
	
	/// <summary>
	/// As with find results, the list prints only as its type name.
	/// </summary>
	public void OnRestoreEvsarixVirtualGoods(List<VirtualGood> virtualGoods , CallbackContext callbackContext , EvsarixException exception)
	{
		UpdateStatusDebug ("OnRestoreEvsarixVirtualGoods virtualGoods " + virtualGoods + " callbackContext " + callbackContext +  " exception " + exception);
	}

	/// <summary>
	/// The last log line reads the bundle from the message twice: once for its item quantities and
	/// once for its runtime type name.
	/// </summary>
	public void OnReceiveEvsarixVirtualItemBundleMessage(VirtualItemBundleMessage message)
	{
		UpdateStatusDebug ("OnReceiveEvsarixVirtualItemBundleMessage message " + message);
		Debug.Log(" message: ===========================================================>>>>>>>>>>>>>>>> " + message);
		Debug.Log (" quantities: " + message.getVirtualItemBundle().getVirtualItemAndQuantities() + " type: " + message.getVirtualItemBundle().GetType());
	}
	
	/// <summary>
	/// Both the acknowledgment and the outbox acknowledgment are logged as they are, through their
	/// string conversion.
	/// </summary>
	public void OnSendEvsarixVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment , VirtualItemBundleAcknowledgment outboxAcknowledgment , CallbackContext callbackContext , EvsarixException exception)
	{
		UpdateStatusDebug ("OnSendEvsarixVirtualItemBundleAcknowledgment acknowledgment " + acknowledgment + " outboxAcknowledgment " + outboxAcknowledgment + " callbackContext " + callbackContext + " exception " + exception);
	}
	
}
