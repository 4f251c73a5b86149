/*
 * Process-wide helper for the Java side. An eagerly created singleton caches AndroidJavaClass
 * handles by class name, fetches the native object manager once on first use, and reads Unity's
 * current Android activity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evsarix
{
	public class ReferenceManager
	{
		AndroidJavaObject nativeObjectManager;
		Dictionary<string,AndroidJavaClass> classes = new Dictionary<string, AndroidJavaClass> ();

		public ReferenceManager ()
		{
		}

		private static ReferenceManager instance = new ReferenceManager ();

		public static ReferenceManager INSTANCE{
			get{ 
				return instance;
			}
		}

		public AndroidJavaClass GetAndroidJavaClass (string className)
		{
			// Each class name is wrapped once and the same handle is returned afterwards; entries
			// are never removed.
			if (!this.classes.ContainsKey (className)) {
				var androidJavaClass = new AndroidJavaClass (className);
				this.classes.Add (className, androidJavaClass);
			}
			return this.classes [className];
		}

		public AndroidJavaObject GetNativeObject (string objectId)
		{
			// Looks the id up in the native object manager. The manager comes from its static
			// getInstance on first use and is kept afterwards.
			return this.GetNativeObjectManager ().Call<AndroidJavaObject> ("getObject", objectId);
		}

		private AndroidJavaObject GetNativeObjectManager ()
		{
			if (nativeObjectManager == null) {
				nativeObjectManager = new AndroidJavaClass (EvsarixConstant.AndroidObjectManagerClassName).CallStatic<AndroidJavaObject> ("getInstance");
			}
			return nativeObjectManager;
		}

		public AndroidJavaObject CurrentActivity {
			get {
				// Read on every access, so it returns the activity that is current at call time.
				AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				return unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
	}
}
