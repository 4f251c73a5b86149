/*
 * Keeps the Unity-side registry of callback objects, each linked to a native proxy group.
 * Registration sends the callback's marked interfaces and event names to the Java bridge, which
 * returns an objectGroupId, and the callback is stored under that id. An incoming callback message
 * carries the id and a handler class name; the center builds that handler by reflection and hands
 * it the stored callback. Removal finds the callback by value, forgets it locally and tells the
 * bridge which events to drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evsarix
{
	public class EvsarixCallbackCenter
	{
		public const string AndroidEvsarixCallbackCenterBridgeClass = "evsarix.unity.androidbridge.core.EvsarixCallbackCenterBridge";

		/// <summary>
		/// Keyed by the objectGroupId the bridge returned. RegisterCallback refuses duplicates, so
		/// each callback object appears at most once.
		/// </summary>
		private Dictionary<string, IEvsarixCallback> callbacks = new Dictionary<string, IEvsarixCallback> ();

		public  EvsarixCallbackCenter ()
		{
		}

		/// <summary>
		/// AddCallback and SetCallback differ only in the bridge method called: "addCallback" or
		/// "setCallback".
		/// </summary>
		public void AddCallback (IEvsarixCallback evsarixCallback, params string[] events)
		{   
			RegisterCallback(evsarixCallback,false,events);
		}

		public void SetCallback (IEvsarixCallback evsarixCallback, params string[] events)
		{
			RegisterCallback(evsarixCallback,true,events);
		}

		private void RegisterCallback(IEvsarixCallback evsarixCallback,bool setCallback, params string[] events){
			// A callback that is already stored is not sent again, even with a different event
			// list.
			if (!this.callbacks.ContainsValue (evsarixCallback)) {

				var message = new Hashtable ();
				// Example payload for a callback with one marked interface and events a and b:
				// {"interfaces":[{"androidProxyClass":..,"iosProxyClass":..,"unityHandlerClass":..}],"events":["a","b"]}.
				message.Add ("interfaces", getInterfaces (evsarixCallback));
				message.Add ("events", new ArrayList (events));
				string text = MiniJSON.jsonEncode (message);

				string objectGroupId = new AndroidJavaClass (AndroidEvsarixCallbackCenterBridgeClass).CallStatic<string> (setCallback ? "setCallback" : "addCallback", text);

				// A null id is treated as failure, and the callback is not stored, so messages
				// can't be routed to it.
				if (objectGroupId != null) {
					this.callbacks.Add (objectGroupId, evsarixCallback);
					Debug.Log ("msg sent to bridge:" + text);
					Debug.Log ("new callback added, objectGroupId:" + objectGroupId);
				}
				else {
					Debug.LogError ("Register native proxy callback failed");
				}
			} else {
				Debug.Log ("callback is already registered");
			}
		}

		public void RemoveCallback (IEvsarixCallback evsarixCallback, params string[] events)
		{
			// Matches by reference. When there is no match, FirstOrDefault yields the default
			// pair, whose Key is null, and nothing is sent.
			KeyValuePair<string, IEvsarixCallback> entry = this.callbacks.FirstOrDefault ((arg) => 
				arg.Value == evsarixCallback
			);

			string objectGroupId = entry.Key;
			if (objectGroupId != null) {
				// The local entry is removed whatever events are passed; the bridge receives the
				// group id and the event list.
				this.callbacks.Remove (objectGroupId);
				Hashtable removeCallbackMsg = new Hashtable ();
				removeCallbackMsg.Add ("objectGroupId", objectGroupId);
				removeCallbackMsg.Add ("events", new ArrayList (events));
				string removeCallbackMsgStr = MiniJSON.jsonEncode (removeCallbackMsg);
				new AndroidJavaClass (AndroidEvsarixCallbackCenterBridgeClass).CallStatic ("removeCallback", removeCallbackMsgStr);
			}
		}

		private ArrayList getInterfaces (IEvsarixCallback evsarixCallback)
		{
			var result = new ArrayList ();

			// Only interfaces of the runtime type that are or extend IEvsarixCallback are
			// considered, and each EvsarixInterfaceAttribute on one adds one entry. A type with no
			// marked interface yields an empty list.
			Type[] interfaces = evsarixCallback.GetType ().GetInterfaces ();
			foreach (Type inter in interfaces) {
				if (typeof(IEvsarixCallback).IsAssignableFrom (inter)) {
					foreach (var attr in inter.GetCustomAttributes(true)) {
						if(attr is EvsarixInterfaceAttribute)
						{
							string androidProxyClass = (attr as EvsarixInterfaceAttribute).AndroidProxyClass;
							string iosProxyClass = (attr as EvsarixInterfaceAttribute).IosProxyClass;
							string unityHandlerClass = (attr as EvsarixInterfaceAttribute).UnityHandlerClass;

							Hashtable interfaceObj = new Hashtable() {
								{ "androidProxyClass",  androidProxyClass},
								{ "iosProxyClass",  iosProxyClass},
								{ "unityHandlerClass",  unityHandlerClass}							
							};
							result.Add(interfaceObj);
						}
					}
				}
			}
			return result;
		}


		public void HandleUnityMessage (EvsarixCallbackUnityMessage msg)
		{
			Debug.Log ("[CallbackCenter]HandleUnityMessage:" + msg.ToString ());
			string handlerClass = msg.HandlerClassName;
			// The handler type is resolved by the class name in the message's "handler" field.
			Type type = Reflection.getType (handlerClass);

			if (type != null) {
				// A new handler is created for every message, so the handler class needs a public
				// parameterless constructor and keeps no state between messages.
				object nativeEvsarixHandler = Activator.CreateInstance (type);
				// The message is passed on only if the type implements the handler interface and
				// the objectGroupId is still registered. Otherwise it is logged and dropped.
				if(nativeEvsarixHandler != null && (nativeEvsarixHandler is IEvsarixCallbackUnityMessageHandler) && callbacks.ContainsKey(msg.ObjectGroupId))
				{
					Debug.Log("pass to message handler");
					(nativeEvsarixHandler as IEvsarixCallbackUnityMessageHandler).HandleMessage(msg,callbacks[msg.ObjectGroupId]);
				}
				else
				{
					Debug.LogError("can not handle callback message");
				}
			}
			else
			{
					Debug.Log ("type not found:" + handlerClass);
			}
			return;
		}
	}
}
