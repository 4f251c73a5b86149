/*
 * What the Unity player the SDK runs in offers: the native bridge exists only in an Android player.
 */
using UnityEngine;

namespace Evsarix.Unity
{
    public static class UnityPlatform
    {
        public static bool HasNativeBridge
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }
    }
}
