/*
 * The SDK's log lines, written to the Unity console with an [Evsarix] prefix.
 */
using System;
using UnityEngine;

namespace Evsarix.Bridge
{
    public static class DebugUtil
    {
        public static void Log(string message)
        {
            Debug.Log("[Evsarix] " + message);
        }

        public static void Log(string message, Exception e)
        {
            Debug.Log("[Evsarix] " + message + ": " + e);
        }

        public static void LogException(Exception e)
        {
            Debug.LogError("[Evsarix] " + e);
        }
    }
}
