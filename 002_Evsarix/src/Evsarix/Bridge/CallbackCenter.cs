/*
 * Keeps the callbacks the native side answers and picks the one(s) a native call is meant for.
 * A native call names a callback type and id:
 * - GlobalCallback (0): every callback added with AddCallback that implements the interface, in
 *   the order added; the id is not used. A callback added twice is kept once, and one removed
 *   while a call is being delivered is skipped.
 * - InlineCallback (1): the single callback a request was given (AddInlineCallback), by its id;
 *   unknown ids and callbacks of another interface are skipped.
 * A call runs at once. InvokeCallbackSync keeps an inline callback for the request's later calls;
 * InvokeCallback with isFinal true releases it after the call (the request is over). An exception
 * thrown by a callback is logged and does not stop the others.
 * Adding a callback hands the native side the proxy of each of its callback interfaces (the type
 * named I...Proxy in the interface's Bridge namespace), made once per interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evsarix.Bridge
{
    public class CallbackCenter
    {
        public const int GlobalCallback = 0;
        public const int InlineCallback = 1;

        private static string _bridgeClassName = "evsarix.bridge.core.CallbackCenterBridge";

        private List<ICallback> callbacks = new List<ICallback>();
        private Dictionary<int, ICallback> inlineCallbacks = new Dictionary<int, ICallback>();
        private Dictionary<Type, AndroidJavaProxy> proxies = new Dictionary<Type, AndroidJavaProxy>();
        private int lastInlineId;

        public void AddCallback(ICallback callback)
        {
            if (callback != null && !callbacks.Contains(callback))
            {
                callbacks.Add(callback);
                RegisterProxies(callback);
            }
        }

        public void RemoveCallback(ICallback callback)
        {
            callbacks.Remove(callback);
        }

        public void RemoveCallbacks(Type callbackType)
        {
            callbacks.RemoveAll(callback => callbackType.IsInstanceOfType(callback));
        }

        /// <summary>Keeps the callback of one request and returns the id the native side answers with.</summary>
        public int AddInlineCallback(ICallback callback)
        {
            if (callback == null)
            {
                return 0;
            }
            lastInlineId++;
            inlineCallbacks[lastInlineId] = callback;
            RegisterProxies(callback);
            return lastInlineId;
        }

        public static Type[] GetCallbackInterfaces(ICallback callback)
        {
            return Array.FindAll(callback.GetType().GetInterfaces(), type => type != typeof(ICallback) && typeof(ICallback).IsAssignableFrom(type));
        }

        public static T GetInlineCallback<T>(int callbackId)
        {
            ICallback callback;
            if (Singleton<CallbackCenter>.Instance.inlineCallbacks.TryGetValue(callbackId, out callback) && callback is T)
            {
                return (T) callback;
            }
            return default(T);
        }

        public static void InvokeCallbackSync<T>(int callbackType, int callbackId, Action<T> action)
        {
            Singleton<CallbackCenter>.Instance.Invoke(callbackType, callbackId, action, false);
        }

        public static void InvokeCallback<T>(int callbackType, int callbackId, Action<T> action, bool isFinal)
        {
            Singleton<CallbackCenter>.Instance.Invoke(callbackType, callbackId, action, isFinal);
        }

        private void Invoke<T>(int callbackType, int callbackId, Action<T> action, bool isFinal)
        {
            if (callbackType == InlineCallback)
            {
                ICallback callback;
                if (!inlineCallbacks.TryGetValue(callbackId, out callback))
                {
                    DebugUtil.Log("No inline callback " + callbackId + " for " + typeof(T).Name);
                    return;
                }
                if (isFinal)
                {
                    inlineCallbacks.Remove(callbackId);
                }
                if (callback is T)
                {
                    Run(action, (T) callback);
                }
                return;
            }
            foreach (var callback in callbacks.ToArray())
            {
                if (callback is T && callbacks.Contains(callback))
                {
                    Run(action, (T) callback);
                }
            }
        }

        private static void Run<T>(Action<T> action, T callback)
        {
            try
            {
                action(callback);
            }
            catch (Exception e)
            {
                DebugUtil.LogException(e);
            }
        }

        private void RegisterProxies(ICallback callback)
        {
            foreach (var type in GetCallbackInterfaces(callback))
            {
                AndroidJavaProxy proxy;
                if (!proxies.TryGetValue(type, out proxy))
                {
                    var proxyType = type.Assembly.GetType(type.Namespace + ".Bridge." + type.Name + "Proxy");
                    if (proxyType == null)
                    {
                        DebugUtil.Log("No callback proxy for " + type.FullName);
                        continue;
                    }
                    proxy = (AndroidJavaProxy) Activator.CreateInstance(proxyType);
                    proxies[type] = proxy;
                }
                JniHelper.CallStatic(_bridgeClassName, "setCallbackProxy___void_CallbackProxy", proxy);
            }
        }
    }
}
