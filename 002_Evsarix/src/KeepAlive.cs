/*
 * Fires count GET requests at once, then checks them once a second until all report done, logging
 * any exceptions on every pass, and finally logs each response body or error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeepAlive : MonoBehaviour {
	
	string url = "http://testserver.example:1337/";
	public int count = 30;
	
	IEnumerator Start() {
		List<HTTP.Request> requests = new List<HTTP.Request>();
		while (count > 0) {
			--count;
			HTTP.Request r = new HTTP.Request("GET",url);
			r.Send();
			requests.Add(r);
		}
		while(true) {
			bool done = true;
			foreach (HTTP.Request r in requests) {
				done &= r.isDone;
				if (r.exception != null) {
					Debug.Log(r.exception.ToString());
				}
			}
			yield return new WaitForSeconds(1);
			// Done is judged before the wait, so the loop ends one second after the pass that
			// found every request done.
			if (done) {
				break;
			}
		}
		
		foreach (HTTP.Request r in requests) {
			if (r.exception != null) {
				Debug.Log(r.exception.ToString());
			}else {
				Debug.Log(r.response.Text);
			}
		}
		Debug.Log("Finished.");
	}
}
