/*
 * Sends a GET request and polls it once per frame until it reports an exception or reaches the
 * done state, then logs that it finished in either case.
 */
using UnityEngine;
using System.Collections;

public class FetchStream : MonoBehaviour {

  string url = "http://nodes.differentmethods.com:1337/";

  IEnumerator Start() {
    HTTP.Request r = new HTTP.Request("GET", url);
    r.Send();

    while( true ) {
      if (r.exception != null) {
        Debug.Log(r.exception.ToString());
        break;
      }

      if (r.state == HTTP.RequestState.Done) {
        break;
      }

      yield return new WaitForEndOfFrame();
    }

    Debug.Log("Stream has finished");
  }
}
