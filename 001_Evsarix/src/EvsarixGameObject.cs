/*
 * Unity component that receives string messages from the native layer and forwards them to the
 * Evsarix singleton. It also runs actions queued from other threads, such as BridgedObject
 * finalizers, on the main thread during Update. The last instance to awake becomes
 * CurrentInstance.
 */
using System;
using UnityEngine;
using Evsarix;
using System.Collections;

public class EvsarixGameObject : MonoBehaviour {

	object syncLock = new object();
	ArrayList actions = new ArrayList();

	public static EvsarixGameObject CurrentInstance{ get ; set;}

	void HandleMessage (string message)
	{
		Evsarix.Evsarix.Instance.HandleMessage (message);
	}

	void Update () {
		if(actions.Count > 0) {
			ExecuteActions();
		}
	}

	void Awake ()
	{
		CurrentInstance = this;    
	}
	public void RunOnMainThread(Action action){
			lock(syncLock)          
	        {          
				this.actions.Add (action);      
	        }
		Debug.Log ("one action is queued into Main loop");
	}

	private void ExecuteActions() { 
		lock(syncLock)          
		{
			// Iterates a snapshot while removing from the front. Actions queued during this pass,
			// even by a running action on the same thread (the lock is reentrant), run next frame.
			// If an action throws, the actions after it stay queued.
			foreach(Action action in new ArrayList(this.actions)) {
				this.actions.RemoveAt (0);
				action();
			}
		}
		Debug.Log ("actions queued in Main loop are done.");
	}

}
