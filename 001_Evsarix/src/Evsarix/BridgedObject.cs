/*
 * Base for managed wrappers of native objects identified by an id string. When the wrapper is
 * finalized, it asks the Java object manager to release that id.
 */
using UnityEngine;
namespace Evsarix
{
	public abstract class BridgedObject
	{
		public BridgedObject (string objectId)
		{
			this.ObjectId = objectId;
		}

		public string ObjectId { get; private set; }

		~BridgedObject ()
		{
			// The release is queued on the EvsarixGameObject's main-loop queue. If no instance has
			// awoken, nothing is queued and no release call is made.
			EvsarixGameObject.CurrentInstance?.RunOnMainThread (() => {
				var objectManager = new AndroidJavaClass (EvsarixConstant.AndroidObjectManagerClassName).CallStatic<AndroidJavaObject> ("getInstance");
				objectManager.Call ("releaseObject", this.ObjectId);
			} );
		}
	}
}
