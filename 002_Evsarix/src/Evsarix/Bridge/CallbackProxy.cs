/*
 * Base of the proxies the native side calls back through, one per callback interface T. A proxy
 * is handed to the native side when a callback of T is added; its Invoke gets the method name,
 * the callback type and id, and one JSON string per parameter.
 */
using UnityEngine;

namespace Evsarix.Bridge
{
    public abstract class CallbackProxy<T> : AndroidJavaProxy where T : ICallback
    {
        protected CallbackProxy(string javaInterface)
            : base(javaInterface)
        {
        }
    }
}
