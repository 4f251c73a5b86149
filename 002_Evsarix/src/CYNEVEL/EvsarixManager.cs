/*
 * Provides one persistent Unity object that owns the Evsarix helpers (banner ad, takeover ad, push
 * notification, virtual goods and app-state controller) and re-raises their results as its own
 * events, so game code subscribes only to this manager. Creation through GetInstance triggers
 * Awake, which builds the helpers and registers the ad and virtual goods helpers with Callbacks.
 * Start then registers for push notifications and attaches the forwarding handlers. OnDestroy
 * undoes this: handlers are detached first, then push is unregistered and the callbacks removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evsarix;
using Evsarix.Appevent;
using Evsarix.Messaging;
using Evsarix.Pushnotification;
using Evsarix.Takeover;
using Evsarix.Virtualgood;

namespace CYNEVEL
{
	public class EvsarixManager : MonoBehaviour
	{
		/// <summary>
		/// Raised synchronously by CheckTakeOverAvailability with the available count and whether
		/// that count is precise.
		/// </summary>
		public event Action<int, bool> OnCheckTakeOverAvailabilityComplete;
		public event Action<BannerAdStatusType> OnEvsarixBannerAdStatusChange;
		public event Action<TakeOverAdStatusType> OnEvsarixTakeOverAdStatusChange;
		public event Action<AppStateStatusType> OnLoadAppState;
		public event Action<AppStateStatusType> OnSaveAppState;
		public event Action<AppStateStatusType> OnUploadAppState;
		public event Action<AppStateStatusType> OnGetAppState;
		public event Action<string, PushNotificationServiceProvider, EvsarixException> OnRegisterEvsarixPushNotification;
		public event Action<string, PushNotificationServiceProvider, EvsarixException> OnUnRegisterEvsarixPushNotification;
		public event Action<JsonObject> OnOpenEvsarixPushNotification;
		public event Action<VirtualGood, CallbackContext, EvsarixException> OnPurchaseEvsarixVirtualGood;
		public event Action<List<VirtualGood>, CallbackContext, EvsarixException> OnFindEvsarixVirtualGoods;
		public event Action<List<VirtualGood>, CallbackContext, EvsarixException> OnRestoreEvsarixVirtualGoods;
		public event Action<VirtualItemBundleMessage> OnReceiveEvsarixVirtualItemBundleMessage;
		public event Action<VirtualItemBundleAcknowledgment, VirtualItemBundleAcknowledgment, CallbackContext, EvsarixException> OnSendEvsarixVirtualItemBundleAcknowledgment;
		/// <summary>
		/// Set only by GetInstance; a manager added to a scene any other way does not become this
		/// instance.
		/// </summary>
		private static EvsarixManager instance;
		private static GameObject container;
		private static CYNEVELHolder cynevelHolder;
		private EvsarixBannerAd evsarixBannerAd;
		private TakeOverAd takeOverAd;
		private EvsarixPushNotification evsarixPushNotification;
		private EvsarixVirtualGoods evsarixVirtualGoods;
		private AppStateController appStateController;

		/// <summary>
		/// The object and component are created only on the first call; AddComponent runs Awake at
		/// once on the new active object, so the helpers exist when this returns, while Start (push
		/// registration and forwarding) runs later.
		/// </summary>
		public static EvsarixManager GetInstance()
		{
			if (instance == null) 
			{
				container = new GameObject(); 
				container.name = "EvsarixManager";
				instance = container.AddComponent(typeof(EvsarixManager)) as EvsarixManager;

				cynevelHolder = CYNEVELHolder.GetInstance();
				instance.gameObject.transform.SetParent(cynevelHolder.gameObject.transform);

				DontDestroyOnLoad(instance.gameObject);				
			}

			return instance;
		}

		private void Awake()
		{
			Init();
		}

		/// <summary>
		/// Push registration starts before the forwarding handlers are attached, and any helper
		/// status raised before AddEventListener runs has no manager handler to reach.
		/// </summary>
		private void Start()
		{
			RegisterPushNotification();
			AddEventListener();
		}
		
		/// <summary>
		/// Init replaces appStateController on every call, while the other Init methods create a
		/// helper only when none exists; a replaced controller has no forwarding handlers until
		/// AddEventListener runs again.
		/// </summary>
		public void Init()
		{
			appStateController = new AppStateController();
            InitPushNotification();
			InitBannerAd();
			InitTakeOverAd();
			InitVirtualGoods();
		}

		/// <summary>
		/// Handlers are detached first because RemoveBannerAd and RemoveTakeOverAd null their
		/// fields and RemoveEventListener skips null fields. The push helper is unregistered only
		/// if it still exists, since UnRegisterNotification uses it without a check.
		/// </summary>
		private void OnDestroy()
		{
			RemoveEventListener();
			if (evsarixPushNotification != null)
			{
				UnRegisterNotification();
			}
			RemoveBannerAd();
			RemoveTakeOverAd();
			// The virtual goods helper leaves Callbacks here, but its field keeps the reference.
			Callbacks.remove(evsarixVirtualGoods);
		}

		/// <summary>
		/// Every subscription is behind a null check, so a helper removed earlier is skipped and
		/// its events are simply not forwarded.
		/// </summary>
		private void AddEventListener()
		{
			if (evsarixBannerAd != null) 
			{
				evsarixBannerAd.OnBannerAdStatusChange += OnBannerAdStatusChange;
			}

            if (takeOverAd != null)
            {
                takeOverAd.OnTakeOverBannerAdStatusChange += OnTakeOverBannerAdStatusChange;
            }

			if (appStateController != null) 
			{
				appStateController.OnSaveAppStateStatusChange += OnSaveAppStateStatusChange;
                appStateController.OnLoadAppStateStatusChange += OnLoadAppStateStatusChange;
                appStateController.OnGetAppStateStatusChange += OnGetAppStateStatusChange;
                appStateController.OnUploadAppStateStatusChange += OnUploadAppStateStatusChange;
			}

            if (evsarixPushNotification != null)
            {
                evsarixPushNotification.OnRegisterPushNotification += OnRegisterPushNotification;
                evsarixPushNotification.OnUnRegisterPushNotification += OnUnRegisterPushNotification;
                evsarixPushNotification.OnOpenPushNotification += OnOpenPushNotification;
            }

			if (evsarixVirtualGoods != null)
			{
				evsarixVirtualGoods.OnPurchaseVirtualGood += OnPurchaseVirtualGood;
				evsarixVirtualGoods.OnFindVirtualGoods += OnFindVirtualGoods;
				evsarixVirtualGoods.OnRestoreVirtualGoods += OnRestoreVirtualGoods;
				evsarixVirtualGoods.OnReceiveVirtualItemBundleMessage += OnReceiveVirtualItemBundleMessage;
				evsarixVirtualGoods.OnSendVirtualItemBundleAcknowledgment += OnSendVirtualItemBundleAcknowledgment;
			}
		}

		/// <summary>
		/// Uses the same method groups as AddEventListener, so each -= detaches exactly the handler
		/// added there.
		/// </summary>
		private void RemoveEventListener()
		{
			if (evsarixBannerAd != null) 
			{
				evsarixBannerAd.OnBannerAdStatusChange -= OnBannerAdStatusChange;
			}

			if (takeOverAd != null) 
			{
				takeOverAd.OnTakeOverBannerAdStatusChange -= OnTakeOverBannerAdStatusChange;
			}

			if (appStateController != null)
			{
				appStateController.OnSaveAppStateStatusChange -= OnSaveAppStateStatusChange;
                appStateController.OnLoadAppStateStatusChange -= OnLoadAppStateStatusChange;
                appStateController.OnGetAppStateStatusChange -= OnGetAppStateStatusChange;
                appStateController.OnUploadAppStateStatusChange -= OnUploadAppStateStatusChange;
			}
			
			if (evsarixPushNotification != null)
            {
                evsarixPushNotification.OnRegisterPushNotification -= OnRegisterPushNotification;
                evsarixPushNotification.OnUnRegisterPushNotification -= OnUnRegisterPushNotification;
                evsarixPushNotification.OnOpenPushNotification -= OnOpenPushNotification;
            }

			if (evsarixVirtualGoods != null)
			{
				evsarixVirtualGoods.OnPurchaseVirtualGood -= OnPurchaseVirtualGood;
				evsarixVirtualGoods.OnFindVirtualGoods -= OnFindVirtualGoods;
				evsarixVirtualGoods.OnRestoreVirtualGoods -= OnRestoreVirtualGoods;
				evsarixVirtualGoods.OnReceiveVirtualItemBundleMessage -= OnReceiveVirtualItemBundleMessage;
				evsarixVirtualGoods.OnSendVirtualItemBundleAcknowledgment -= OnSendVirtualItemBundleAcknowledgment;
			}
		}

		/// <summary>
		/// Registers the banner callback object with Callbacks only once; repeated calls do nothing
		/// while the field is set.
		/// </summary>
		public void InitBannerAd()
		{
			if (evsarixBannerAd == null)
			{
				evsarixBannerAd = new EvsarixBannerAd();
				Callbacks.add(evsarixBannerAd);
                Debug.Log("[EvsarixManager]: added callback for evsarix banner ad...");

			}
		}
		/// <summary>
		/// Clearing the field lets a later InitBannerAd create and register a fresh instance, which
		/// needs AddEventListener again before its events are forwarded.
		/// </summary>
		public void RemoveBannerAd()
		{
			if (evsarixBannerAd != null)
			{
				Callbacks.remove(evsarixBannerAd);
				evsarixBannerAd = null;
				Debug.Log("[EvsarixManager]: remove callback for evsarix banner ad...");
			}
		}
		public void InitTakeOverAd()
		{
			if (takeOverAd == null)
			{
				takeOverAd = new TakeOverAd();
				Callbacks.add(takeOverAd);
				Debug.Log("[EvsarixManager]: added callback for evsarix take over ad...");
			}
		}
		public void RemoveTakeOverAd()
		{
			if (takeOverAd != null) 
			{
				Callbacks.remove(takeOverAd);
				takeOverAd = null;
				Debug.Log("[EvsarixManager]: remove callback for evsarix take over ad...");
			}
		}
		/// <summary>
		/// Unlike the other Init methods this does not add the helper to Callbacks;
		/// RegisterPushNotification does that.
		/// </summary>
		public void InitPushNotification()
		{
			if (evsarixPushNotification == null) 
			{
				evsarixPushNotification = new EvsarixPushNotification();
			}
		}
		/// <summary>
		/// Requires InitPushNotification to have run, because the helper is used here without a
		/// null check.
		/// </summary>
		public void RegisterPushNotification()
		{
            Callbacks.add(evsarixPushNotification);
            evsarixPushNotification.RegisterNotification();
		}
		/// <summary>
		/// The field is cleared afterwards, so a later RegisterPushNotification or
		/// GetPushNotificationRegistrationId needs InitPushNotification first.
		/// </summary>
		public void UnRegisterNotification()
		{
			evsarixPushNotification.UnRegisterNotification();
			Callbacks.remove(evsarixPushNotification);
			evsarixPushNotification = null;
		}

		/// <summary>
		/// Calls UnRegisterNotification val times, then removes and clears the helper once; with
		/// val 0 or less only the removal and clearing happen.
		/// </summary>
		public void UnRegisterNotifications(int val)
		{
			for (int i = 0; i < val; i++)
			{
				evsarixPushNotification.UnRegisterNotification();
			}
			Callbacks.remove(evsarixPushNotification);
			evsarixPushNotification = null;
		}


		public string GetPushNotificationRegistrationId()
		{
			return evsarixPushNotification.GetPushNotificationRegistrationId();
		}

		public void InitVirtualGoods()
		{
			if (evsarixVirtualGoods == null) 
			{
				evsarixVirtualGoods = new EvsarixVirtualGoods();
				Callbacks.add(evsarixVirtualGoods);
			}
		}

		public string GetInstallationId()
		{
			DeviceIdentifier installationId = DeviceIdentifiers.getInstallationId();
			return installationId.ToString();
		}

		/// <summary>
		/// Only reports and executes the named app event; this method shows nothing itself and
		/// returns no status. ShowTakeOverAd, ShowCustomerSupport and ShowMoreApps do the same with
		/// their own event names.
		/// </summary>
		public void ShowBannerAd(string bannerAdEvent)
		{
			AppEvents.report(bannerAdEvent).execute();
		}

		public void ShowTakeOverAd(string takeoverEvent)
		{
			AppEvents.report(takeoverEvent).execute();
		}

		/// <summary>
		/// Queries availability synchronously and raises the event before returning; a result of 3
		/// available with isPrecise false reaches subscribers as (3, false).
		/// </summary>
		public void CheckTakeOverAvailability( string eventName )
		{
			TakeoverAvailability takeOverAvailability = Takeovers.checkAvailability( eventName );
            int availableCount = takeOverAvailability.getAvailableCount();
            bool isPrecise = takeOverAvailability.isPrecise();
			
			Debug.Log("[EvsarixManager]: CheckTakeOverAvailability...");
			
			if (OnCheckTakeOverAvailabilityComplete != null) {
				OnCheckTakeOverAvailabilityComplete(availableCount, isPrecise);
			}
		}

		/// <summary>
		/// The app-state pass-throughs assume Init has created appStateController; the resulting
		/// status arrives on OnSaveAppState, OnLoadAppState, OnUploadAppState or OnGetAppState.
		/// </summary>
		public void SaveAppStateData(string rootKey, string datakey, string val, bool isLocal)
		{
			appStateController.SaveAppStateData(rootKey, datakey, val, isLocal);
		}

		public void LoadAppStateData(string rootKey)
		{
			appStateController.LoadAppStateData(rootKey);
		}

		public string GetAppStateData(string datakey, bool isLocal)
		{
			return appStateController.GetAppStateData(datakey, isLocal);
		}

		public void ShowCustomerSupport(string customerSupportEvent) 
		{
			AppEvents.report(customerSupportEvent).execute();
		}

		public void ShowMoreApps(string moreGamesEvent) 
		{
			AppEvents.report(moreGamesEvent).execute();
		}

		private void OnBannerAdStatusChange(BannerAdStatusType bannerAdStatusType)
		{
			if (OnEvsarixBannerAdStatusChange != null) {
				OnEvsarixBannerAdStatusChange(bannerAdStatusType);
			}
		}

		private void OnTakeOverBannerAdStatusChange (TakeOverAdStatusType takeOverAdStatusType)
		{
			if (OnEvsarixTakeOverAdStatusChange != null) {
				OnEvsarixTakeOverAdStatusChange(takeOverAdStatusType);
			}
		}

		/// <summary>
		/// The app-state forwarders log only when a subscriber exists, whereas the push forwarders
		/// below log every time.
		/// </summary>
		private void OnSaveAppStateStatusChange(AppStateStatusType status)
		{
			if (OnSaveAppState != null) {
				OnSaveAppState(status);
				Debug.Log("[EvsarixManager]: OnSaveAppStateStatusChange status " + status);
			}
		}

		private void OnLoadAppStateStatusChange(AppStateStatusType status)
		{
			if (OnLoadAppState != null) {
				OnLoadAppState(status);
				Debug.Log("[EvsarixManager]: OnLoadAppStateStatusChange status " + status);
			}
		}

		private void OnGetAppStateStatusChange(AppStateStatusType status)
		{
			if (OnGetAppState != null) {
				OnGetAppState(status);
				Debug.Log("[EvsarixManager]: OnGetAppStateStatusChange status " + status);
			}
		}

		private void OnUploadAppStateStatusChange(AppStateStatusType status)
		{
			if (OnUploadAppState != null) {
				OnUploadAppState(status);
				Debug.Log("[EvsarixManager]: OnUploadAppStateStatusChange status " + status);
			}
		}

        /// <summary>
        /// Subscribers get the same three values, any exception included, and decide success from
        /// them.
        /// </summary>
        private void OnRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception)
        {
            if (OnRegisterEvsarixPushNotification != null) {
				OnRegisterEvsarixPushNotification(registrationId, provider, exception);
			}
            Debug.Log("[EvsarixManager]: OnRegisterEvsarixPushNotification registrationId " + registrationId + " provider " + provider + " exception " + exception);
        }

        private void OnUnRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception)
        {
            if (OnUnRegisterEvsarixPushNotification != null) {
				OnUnRegisterEvsarixPushNotification(registrationId, provider, exception);
			}
            Debug.Log("[EvsarixManager]: OnUnRegisterEvsarixPushNotification registrationId " + registrationId + " provider " + provider + " exception " + exception);
        }

        private void OnOpenPushNotification(JsonObject data)
        {
            if (OnOpenEvsarixPushNotification != null) {
				OnOpenEvsarixPushNotification(data);
			}
            Debug.Log("[EvsarixManager]: OnOpenEvsarixPushNotification data " + data);
        }

		/// <summary>
		/// The virtual goods forwarders are public and do not log; each passes its arguments
		/// through unchanged when there is a subscriber.
		/// </summary>
		public void OnPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, EvsarixException exception)
		{
			if (OnPurchaseEvsarixVirtualGood != null) {
				OnPurchaseEvsarixVirtualGood(virtualGood, callbackContext, exception);
			}
		}

		public void OnFindVirtualGoods (List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception)
		{
			if (OnFindEvsarixVirtualGoods != null) {
				OnFindEvsarixVirtualGoods(virtualGoods, callbackContext, exception);
			}
		}

		public void OnRestoreVirtualGoods (List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception)
		{
			if (OnRestoreEvsarixVirtualGoods != null) {
				OnRestoreEvsarixVirtualGoods(virtualGoods, callbackContext, exception);
			}
		}

		public void OnReceiveVirtualItemBundleMessage (VirtualItemBundleMessage message)
		{
			if (OnReceiveEvsarixVirtualItemBundleMessage != null) {
				OnReceiveEvsarixVirtualItemBundleMessage(message);
			}
		}

		/// <summary>
		/// Both acknowledgments, the outbox one included, are passed on in the order they arrive.
		/// </summary>
		public void OnSendVirtualItemBundleAcknowledgment (VirtualItemBundleAcknowledgment acknowledgment, 
			VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, EvsarixException exception)
		{
			if (OnSendEvsarixVirtualItemBundleAcknowledgment != null) {
				OnSendEvsarixVirtualItemBundleAcknowledgment(acknowledgment, outboxAcknowledgment, callbackContext, exception);
			}
		}
	}
}
