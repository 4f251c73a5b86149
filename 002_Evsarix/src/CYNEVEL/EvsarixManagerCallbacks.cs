/*
 * Adapts native Evsarix callbacks to C# events for the CYNEVEL code. Each class implements
 * Evsarix.ICallback and its callback interfaces, keeps one private delegate per callback, and
 * exposes it through an event whose add and remove change that delegate. The lowercase on* methods
 * are called through those interfaces and invoke the delegate only when it has subscribers.
 * EvsarixPushNotification can also start device registration and read the registration id, and
 * TakeOverAd shows each loaded takeover in the built-in view and turns every stage into one
 * TakeOverAdStatusType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evsarix;
using Evsarix.Pushnotification;
using Evsarix.Takeover;
using Evsarix.Virtualgood;
using Evsarix.Messaging;

namespace CYNEVEL
{
    //Related callbacks class will be set into these callbacks
    public class EvsarixPushNotification: Evsarix.ICallback, Evsarix.Pushnotification.IOpenPushNotificationCallback, 
		Evsarix.Pushnotification.IRegisterPushNotificationCallback, Evsarix.Pushnotification.IUnregisterPushNotificationCallback
	{		
		/// <summary>
		/// These back the three events; each is null until a handler is added, and null again once
		/// its last handler is removed.
		/// </summary>
		private Action<string, PushNotificationServiceProvider, EvsarixException> RegisterPushNotification;
		private Action<string, PushNotificationServiceProvider, EvsarixException> UnRegisterPushNotification;
		private Action<JsonObject> OpenPushNotification;

		// register push notification
        public event Action<string, PushNotificationServiceProvider, EvsarixException> OnRegisterPushNotification
		{
			// Combining with += keeps earlier handlers, and handlers are called in the order they
			// were added.
			add{ RegisterPushNotification += value; }
			// Removing a handler that was never added leaves the delegate unchanged.
			remove{ RegisterPushNotification -= value; } 
		}

		// un-register push notification
		public event Action<string, PushNotificationServiceProvider, EvsarixException> OnUnRegisterPushNotification
		{
			add{ UnRegisterPushNotification += value; }
			remove{ UnRegisterPushNotification -= value; } 
		}

		// open push notification
		public event Action<JsonObject> OnOpenPushNotification
		{
			add{ OpenPushNotification += value; }
			remove{ OpenPushNotification -= value; } 
		}

		/// <summary>
		/// Only starts the request through execute(); the registration id, provider and any
		/// exception reach subscribers later via onRegisterPushNotification.
		/// </summary>
		public void RegisterNotification()
        {
			//Initiate asynchronous operations to register device through the registered Push notification service provider.
			//After the operation, listen to the event OnRegisterPushNotification
            Evsarix.Pushnotification.PushNotifications.registerDevice().execute();
		}

		public void UnRegisterNotification()
        {
			//Unregister the device from the Push notification service provider.
			//Only works for Android.
            Evsarix.Pushnotification.PushNotifications.unregisterDevice();
		}

		public void onRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception){
			// The null check stops the call from throwing NullReferenceException when nobody has
			// subscribed; the three arguments are passed on unchanged.
			if (RegisterPushNotification != null) {
				RegisterPushNotification(registrationId, provider, exception);
			}
		}

		public void onUnregisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception){
			if (UnRegisterPushNotification != null) {
				UnRegisterPushNotification(registrationId, provider, exception);
			}
		}
		/// <summary>
		/// Passes the opened notification's JsonObject data to subscribers as received.
		/// </summary>
		public void onOpenPushNotification(JsonObject data){
			if (OpenPushNotification != null) {
				OpenPushNotification(data);
			}
		}
		/// <summary>
		/// Reads the id from PushNotifications on each call; nothing is cached here.
		/// </summary>
		public string GetPushNotificationRegistrationId()
        {
            return Evsarix.Pushnotification.PushNotifications.getRegistrationId();
		}
	}
	 
	/// <summary>
	/// Relays the find, purchase and restore results for virtual goods, plus incoming virtual item
	/// bundles and sent bundle acknowledgments, to the matching events.
	/// </summary>
	public class EvsarixVirtualGoods: Evsarix.ICallback, Evsarix.Virtualgood.IFindVirtualGoodsCallback,
		Evsarix.Virtualgood.IPurchaseVirtualGoodCallback, Evsarix.Virtualgood.IRestoreVirtualGoodsCallback,
		Evsarix.Messaging.IReceiveVirtualItemBundleMessageCallback, Evsarix.Messaging.ISendVirtualItemBundleAcknowledgmentCallback
	{
		/// <summary>
		/// One backing delegate per event; each stays null until a handler subscribes.
		/// </summary>
		private Action<List<VirtualGood>, CallbackContext, EvsarixException> RestoreVirtualGoods;
		private Action<VirtualGood, CallbackContext, EvsarixException> PurchaseVirtualGood;
		private Action<List<VirtualGood>, CallbackContext, EvsarixException> FindVirtualGoods;
		private Action<VirtualItemBundleMessage> ReceiveVirtualItemBundleMessage;
		/// <summary>
		/// Carries both the acknowledgment and the outbox acknowledgment, in that parameter order,
		/// with the call context and the exception.
		/// </summary>
		private Action<VirtualItemBundleAcknowledgment, VirtualItemBundleAcknowledgment, CallbackContext, EvsarixException> SendVirtualItemBundleAcknowledgment;

		public event Action<List<VirtualGood>, CallbackContext, EvsarixException> OnRestoreVirtualGoods
		{
			// Each add and remove pair edits only its own backing delegate, so handlers of
			// different events never mix.
			add{ RestoreVirtualGoods += value; }
			remove{ RestoreVirtualGoods -= value; } 
		}
		
		public event Action<VirtualGood, CallbackContext, EvsarixException> OnPurchaseVirtualGood
		{
			add{ PurchaseVirtualGood += value; }
			remove{ PurchaseVirtualGood -= value; }
		}
		
		public event Action<List<VirtualGood>, CallbackContext, EvsarixException> OnFindVirtualGoods
		{
			add{ FindVirtualGoods += value; }
			remove{ FindVirtualGoods -= value; } 
		}

		public event Action<VirtualItemBundleMessage> OnReceiveVirtualItemBundleMessage
		{
			add{ ReceiveVirtualItemBundleMessage += value; }
			remove{ ReceiveVirtualItemBundleMessage -= value; } 
		}

		public event Action<VirtualItemBundleAcknowledgment, VirtualItemBundleAcknowledgment, CallbackContext, EvsarixException> OnSendVirtualItemBundleAcknowledgment
		{
			add{ SendVirtualItemBundleAcknowledgment += value; }
			remove{ SendVirtualItemBundleAcknowledgment -= value; } 
		}

		/// <summary>
		/// Subscribers receive the list, the CallbackContext and the exception together, as the
		/// native side passed them.
		/// </summary>
		public void onRestoreVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception){
			if(RestoreVirtualGoods != null){
				RestoreVirtualGoods(virtualGoods, callbackContext, exception);
			}
		}

		public void onPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, EvsarixException exception){
			if(PurchaseVirtualGood != null){
				PurchaseVirtualGood(virtualGood, callbackContext, exception);
			}
		}

		public void onFindVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception){
			if(FindVirtualGoods != null){
				FindVirtualGoods(virtualGoods, callbackContext, exception);
			}
		}

		public void onReceiveVirtualItemBundleMessage(VirtualItemBundleMessage message){
			if(ReceiveVirtualItemBundleMessage != null){
				ReceiveVirtualItemBundleMessage(message);
			}
		}

		/// <summary>
		/// Forwards both acknowledgments unchanged and in the same order.
		/// </summary>
		public void onSendVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, EvsarixException exception){
			if(SendVirtualItemBundleAcknowledgment != null){
				SendVirtualItemBundleAcknowledgment(acknowledgment, outboxAcknowledgment, callbackContext, exception);
			}
		}
	}
	
	//take over advertising
	public class TakeOverAd: Evsarix.ICallback, Evsarix.Takeover.ITakeoverRequestCallback
	{		
		/// <summary>
		/// Backing delegate for the takeover status event; null until a handler subscribes.
		/// </summary>
		private Action<TakeOverAdStatusType> TakeOverBannerAdStatusChange;

		// take over ad status change
		public event Action<TakeOverAdStatusType> OnTakeOverBannerAdStatusChange
        {
			add{ TakeOverBannerAdStatusChange += value; }
			remove{ TakeOverBannerAdStatusChange -= value; } 
		}
		
		/// <summary>
		/// Each takeover callback logs its event and then raises one status; this one raises Start.
		/// </summary>
		public void onStartTakeoverRequest(TakeoverEvent takeoverEvent)
        {
			Debug.Log("[TakeOverAd]: onStartTakeoverRequest takeoverEvent " + takeoverEvent);
			DispatchTakeOverAdStatusChange(TakeOverAdStatusType.Start);
		}
		
		public void onLoadTakeover(TakeoverEvent takeoverEvent, TakeoverResponse takeoverResponse)
        {
			//	Displays a built-in view to present the takeover.
			takeoverResponse.showBuiltInView();
			// Logging and dispatch come only after showBuiltInView is called, so subscribers get
			// Load once the view has been asked to show.
			Debug.Log("[TakeOverAd]: onLoadTakeover takeoverEvent " + takeoverEvent + " takeoverResponse " + takeoverResponse);
			DispatchTakeOverAdStatusChange(TakeOverAdStatusType.Load);
		}
		
		public void onDismissTakeover(TakeoverEvent takeoverEvent)
        {
			Debug.Log("[TakeOverAd]: onDismissTakeover takeoverEvent " + takeoverEvent);
			DispatchTakeOverAdStatusChange(TakeOverAdStatusType.Dismiss);
		}
		
		/// <summary>
		/// The exception is only logged; subscribers receive Fail without it.
		/// </summary>
		public void onFailTakeover(TakeoverEvent takeoverEvent, EvsarixException exception)
        {
			Debug.Log("[TakeOverAd]: onFailTakeover takeoverEvent " + takeoverEvent + " exception " + exception);
			DispatchTakeOverAdStatusChange(TakeOverAdStatusType.Fail);
		}

		/// <summary>
		/// Raises End, which subscribers receive as its own status, apart from Dismiss or Fail.
		/// </summary>
		public void onEndTakeoverRequest(TakeoverEvent takeoverEvent)
        {
			Debug.Log("[TakeOverAd]: onEndTakeoverRequest takeoverEvent " + takeoverEvent);
			DispatchTakeOverAdStatusChange(TakeOverAdStatusType.End);
		}
		
		/// <summary>
		/// Every stage callback goes through here, so the null check lives in one place.
		/// </summary>
		private void DispatchTakeOverAdStatusChange(TakeOverAdStatusType takeOverAdStatusType){
			// Without this check, raising the event with no subscribers would throw
			// NullReferenceException.
			if(TakeOverBannerAdStatusChange != null){
				TakeOverBannerAdStatusChange(takeOverAdStatusType);
			}
		}
	}
}
