/*
 * Test screen for the Evsarix manager. Awake fetches the manager singleton and attaches one
 * handler per manager event, and OnDestroy detaches them all. The public methods forward requests
 * to the manager with fixed names and keys. Every method and handler reports by overwriting one
 * status text.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNEVEL;
using Evsarix;
using Evsarix.Pushnotification;
using Evsarix.Virtualgood;
using Evsarix.Messaging;

public class EvsarixTestController : MonoBehaviour {

	/// <summary>
	/// Fetched once in Awake; the public request methods use it without the null check that
	/// Add/RemoveEventListener make.
	/// </summary>
	private EvsarixManager evsarixManager;
	/// <summary>
	/// Root key shared by SaveAppStateData and LoadAppStateData; the inner key "test" must match
	/// between SaveAppStateData and GetAppStateData for the saved value to be read back.
	/// </summary>
	private string rootAppStateKey = "rootAppStateKey";

	/// <summary>
	/// Optional: UpdateStatusText does nothing when it is unassigned.
	/// </summary>
	public UnityEngine.UI.Text statusText;
	/// <summary>
	/// Source of the text saved by SaveAppStateData; when unassigned, nothing is saved or shown.
	/// </summary>
	public UnityEngine.UI.InputField appStateInputField;

	/// <summary>
	/// Subscribes as soon as the component is created so the handlers are attached before any
	/// request is sent.
	/// </summary>
	void Awake(){	
		evsarixManager = EvsarixManager.GetInstance();
		AddEventListener();
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Without this, the manager's events would keep delegates pointing at a destroyed component.
	/// </summary>
	void OnDestroy(){
		RemoveEventListener();
	}

	/// <summary>
	/// This list must mirror RemoveEventListener; a handler added here but missing there stays
	/// attached after this object is destroyed.
	/// </summary>
	private void AddEventListener(){
		if(evsarixManager != null){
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
	
	private void RemoveEventListener(){
		if(evsarixManager != null){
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
	/// Uses the same fixed name "testAppEvents" as ShowBannerAd and ShowTakeOverBannerAd.
	/// </summary>
	public void CheckTakeOverAvailability(){
		evsarixManager.CheckTakeOverAvailability("testAppEvents");
	}

	/// <summary>
	/// All output goes through here and replaces the previous text, so only the latest message is
	/// visible.
	/// </summary>
	private void UpdateStatusText(string val){
		if(statusText != null){
			statusText.text = string.Format("{0}", val);
		}
	}

	public void ShowBannerAd(){
		evsarixManager.ShowBannerAd("testAppEvents");
	}

	public void ShowTakeOverBannerAd(){
		evsarixManager.ShowTakeOverAd("testAppEvents");
	}

	/// <summary>
	/// Unlike the other handlers, this one also writes to the console, so the count is kept after
	/// the status text is overwritten.
	/// </summary>
	private void OnCheckTakeOverAvailabilityComplete(int availableCount, bool isPrecise){
		Debug.Log("[EvsarixManager]: OnCheckTakeOverAvailabilityComplete availableCount " + availableCount + " isPrecise " + isPrecise);
		UpdateStatusText("OnCheckTakeOverAvailabilityComplete availableCount " + availableCount + " isPrecise " + isPrecise);
	}

	private void OnEvsarixBannerAdStatusChange(BannerAdStatusType bannerAdStatusType){
		UpdateStatusText("OnEvsarixBannerAdStatusChange bannerAdStatusType " + bannerAdStatusType.ToString());
	}

	private void OnEvsarixTakeOverAdStatusChange(TakeOverAdStatusType takeOverAdStatusType){
		UpdateStatusText("OnEvsarixTakeOverAdStatusChange takeOverAdStatusType " + takeOverAdStatusType.ToString());
	}

	/// <summary>
	/// Saves the field's text under rootAppStateKey and the inner key "test", passing the false
	/// flag through unchanged. The status is written right after the request, whatever the manager
	/// does with it.
	/// </summary>
	public void SaveAppStateData(){

		if(appStateInputField != null){
			string dataToSave = appStateInputField.text;
			evsarixManager.SaveAppStateData(rootAppStateKey, "test", dataToSave, false);
			UpdateStatusText("SaveAppStateData dataToSave " + dataToSave);
		}
	}

	/// <summary>
	/// Takes only the root key; GetAppStateData later reads the inner "test" entry with the same
	/// false flag that SaveAppStateData used.
	/// </summary>
	public void LoadAppStateData(){
		evsarixManager.LoadAppStateData(rootAppStateKey);
	}

	/// <summary>
	/// The value is returned directly and shown, so a null or empty result shows nothing after the
	/// label.
	/// </summary>
	public void GetAppStateData(){
		string loadedData = evsarixManager.GetAppStateData("test", false);
		UpdateStatusText("GetAppStateData loadedData " + loadedData);
	}

	public void GetPushNotificationRegistrationId(){
		string pushNotificationRegistrationId = evsarixManager.GetPushNotificationRegistrationId();
		UpdateStatusText("Get pushNotificationRegistrationId " + pushNotificationRegistrationId);
	}

	public void GetInstallationId(){
		string installationId = evsarixManager.GetInstallationId();
		UpdateStatusText("Get installationId " + installationId);
	}

	public void ShowCustomerSupport(){
		evsarixManager.ShowCustomerSupport("customersupport");
	}

	public void ShowMoreApps(){
		evsarixManager.ShowMoreApps("moreapps");
	}

	/// <summary>
	/// The four app-state handlers print the AppStateStatusType they receive; concatenation prints
	/// an enum value by its name.
	/// </summary>
	private void OnSaveAppState(AppStateStatusType status){
		UpdateStatusText("OnSaveAppState status " + status);
	}

	private void OnLoadAppState(AppStateStatusType status){
		UpdateStatusText("OnLoadAppState status " + status);
	}

	private void OnUploadAppState(AppStateStatusType status){
		UpdateStatusText("OnUploadAppState status " + status);
	}

	private void OnGetAppState(AppStateStatusType status){
		UpdateStatusText("OnGetAppState status " + status);
	}

	/// <summary>
	/// The three push-notification handlers are attached but have empty bodies, so these events
	/// change nothing on screen.
	/// </summary>
	private void OnRegisterEvsarixPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception){
	}
	
	private void OnUnRegisterEvsarixPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception){
	}

	private void OnOpenEvsarixPushNotification(JsonObject data){
	}

	/// <summary>
	/// Concatenation uses each argument's ToString: a null exception prints as nothing, and a List
	/// prints its type name rather than its items.
	/// </summary>
	public void OnPurchaseEvsarixVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, EvsarixException exception){
		UpdateStatusText("OnPurchaseEvsarixVirtualGood virtualGood " + virtualGood + " callbackContext " + callbackContext + " exception " + exception);
	}

	public void OnFindEvsarixVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception){
		UpdateStatusText("OnFindEvsarixVirtualGoods virtualGood " + virtualGoods + " callbackContext " + callbackContext + " exception " + exception);
	}

	public void OnRestoreEvsarixVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception){
		UpdateStatusText("OnRestoreEvsarixVirtualGoods virtualGoods " + virtualGoods + " callbackContext " + callbackContext + " exception " + exception);
	}

	public void OnReceiveEvsarixVirtualItemBundleMessage(VirtualItemBundleMessage message){
		UpdateStatusText("OnReceiveEvsarixVirtualItemBundleMessage message " + message);
	}

	public void OnSendEvsarixVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, EvsarixException exception){
		UpdateStatusText("OnSendEvsarixVirtualItemBundleAcknowledgment acknowledgment " + acknowledgment + " outboxAcknowledgment " + 
			outboxAcknowledgment + " callbackContext " + callbackContext + " exception " + exception);
	}
}
