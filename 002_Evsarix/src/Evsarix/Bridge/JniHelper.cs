/*
 * Calls a static method of a native bridge class. ObjectId arguments travel as their int values,
 * other arguments as they are. Off Android there is no bridge: calls do nothing and return the
 * default value.
 */
using UnityEngine;
using Evsarix.Unity;

namespace Evsarix.Bridge
{
    public static class JniHelper
    {
        public static T CallStatic<T>(string className, string methodName, params object[] args)
        {
            if (!UnityPlatform.HasNativeBridge)
            {
                return default(T);
            }
            return new AndroidJavaClass(className).CallStatic<T>(methodName, ToNative(args));
        }

        public static void CallStatic(string className, string methodName, params object[] args)
        {
            if (UnityPlatform.HasNativeBridge)
            {
                new AndroidJavaClass(className).CallStatic(methodName, ToNative(args));
            }
        }

        private static object[] ToNative(object[] args)
        {
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var objectId = args[i] as ObjectId;
                result[i] = objectId != null ? (object) objectId.Value : args[i];
            }
            return result;
        }
    }
}
