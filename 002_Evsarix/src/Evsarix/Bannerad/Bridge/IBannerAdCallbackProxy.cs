/*
 * Receives banner ad callbacks from the Android side and hands them to registered
 * IBannerAdCallback instances. The native side calls Invoke with a method name and a flat argument
 * array, and Invoke casts the array and calls a private handler. That handler deserializes the
 * JSON arguments and asks CallbackCenter to run the matching interface method on the callback
 * selected by type and id. Errors at either step are caught and logged rather than rethrown.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;
using Evsarix.Bannerad;
using Evsarix.Bannerad.Bridge;

namespace Evsarix.Bannerad.Bridge
{
    public class IBannerAdCallbackProxy : CallbackProxy<IBannerAdCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.bannerad.BannerAdCallbackProxy";

        public IBannerAdCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// The args are expected to be the callback type and id as ints, followed by one JSON
        /// string per interface parameter. A wrong count or element type throws inside the try and
        /// is only logged. The return value is always null.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args){

            if (methodName.Equals("onInitBannerAd"))
            {
            	DebugUtil.Log("Invoking IBannerAdCallback.onInitBannerAd");
                try{
     			onInitBannerAd((int) args[0],(int) args[1],(string) args[2]);
            	}catch(Exception e){
            		DebugUtil.Log("Invocation error", e);
            	}
            }
            else if (methodName.Equals("onLoadBannerAd"))
            {
            	DebugUtil.Log("Invoking IBannerAdCallback.onLoadBannerAd");
                try{
     			onLoadBannerAd((int) args[0],(int) args[1],(string) args[2],(string) args[3]);
            	}catch(Exception e){
            		DebugUtil.Log("Invocation error", e);
            	}
            }
            else if (methodName.Equals("onDismissBannerAd"))
            {
            	DebugUtil.Log("Invoking IBannerAdCallback.onDismissBannerAd");
                try{
     			onDismissBannerAd((int) args[0],(int) args[1],(string) args[2]);
            	}catch(Exception e){
            		DebugUtil.Log("Invocation error", e);
            	}
            }
            else if (methodName.Equals("onFailBannerAd"))
            {
            	DebugUtil.Log("Invoking IBannerAdCallback.onFailBannerAd");
                try{
     			onFailBannerAd((int) args[0],(int) args[1],(string) args[2],(string) args[3]);
            	}catch(Exception e){
            		DebugUtil.Log("Invocation error", e);
            	}
            }
            else
            {
            	 // An unknown method name is logged and otherwise ignored.
            	 DebugUtil.Log("Invocation error, no such method:" + methodName);
            }
            
            return null;
        }

        
	private void onInitBannerAd(int callbackType, int callbackId, string bannerAdEvent)
	{
		DebugUtil.Log("IBannerAdCallbackProxy.onInitBannerAd");
		try
		{
			BannerAdEvent _bannerAdEvent = JsonHelper.Deserialize< BannerAdEvent>(bannerAdEvent);
			// Init and load go through InvokeCallbackSync, unlike dismiss and fail below, which
			// use InvokeCallback with false.
			CallbackCenter.InvokeCallbackSync<IBannerAdCallback>(callbackType, callbackId, delegate(IBannerAdCallback instance) { instance.onInitBannerAd(_bannerAdEvent); });
		}
		catch(Exception e)
		{
			DebugUtil.LogException(e);
		}
	}
        
	private void onLoadBannerAd(int callbackType, int callbackId, string bannerAdEvent ,string bannerAdResponse)
	{
		DebugUtil.Log("IBannerAdCallbackProxy.onLoadBannerAd");
		try
		{
			BannerAdEvent _bannerAdEvent = JsonHelper.Deserialize< BannerAdEvent>(bannerAdEvent);
			BannerAdResponse _bannerAdResponse = JsonHelper.Deserialize< BannerAdResponse>(bannerAdResponse);
			CallbackCenter.InvokeCallbackSync<IBannerAdCallback>(callbackType, callbackId, delegate(IBannerAdCallback instance) { instance.onLoadBannerAd(_bannerAdEvent,_bannerAdResponse); });
		}
		catch(Exception e)
		{
			DebugUtil.LogException(e);
		}
	}
        
	private void onDismissBannerAd(int callbackType, int callbackId, string bannerAdEvent)
	{
		DebugUtil.Log("IBannerAdCallbackProxy.onDismissBannerAd");
		try
		{
			BannerAdEvent _bannerAdEvent = JsonHelper.Deserialize< BannerAdEvent>(bannerAdEvent);
			CallbackCenter.InvokeCallback<IBannerAdCallback>(callbackType, callbackId, delegate(IBannerAdCallback instance) { instance.onDismissBannerAd(_bannerAdEvent); }, false);
		}
		catch(Exception e)
		{
			DebugUtil.LogException(e);
		}
	}
        
	private void onFailBannerAd(int callbackType, int callbackId, string bannerAdEvent ,string e)
	{
		DebugUtil.Log("IBannerAdCallbackProxy.onFailBannerAd");
		try
		{
			BannerAdEvent _bannerAdEvent = JsonHelper.Deserialize< BannerAdEvent>(bannerAdEvent);
			// The error arrives as JSON and is rebuilt as a EvsarixException before delivery.
			EvsarixException _e = JsonHelper.Deserialize< EvsarixException>(e);
			CallbackCenter.InvokeCallback<IBannerAdCallback>(callbackType, callbackId, delegate(IBannerAdCallback instance) { instance.onFailBannerAd(_bannerAdEvent,_e); }, false);
		}
		catch(Exception ex)
		{
			// The catch variable is named ex because e is already the parameter holding the JSON
			// error string.
			DebugUtil.LogException(ex);
		}
	}
    }
}
