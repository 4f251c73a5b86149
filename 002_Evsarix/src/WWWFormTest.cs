/*
 * Builds a form with one text field and one small binary file field, sends it through the request
 * constructor that takes a form, and polls each frame until it is done or has failed.
 */
using UnityEngine;
using System.Collections;

public class WWWFormTest : MonoBehaviour {

  string url = "http://www.differentmethods.com/";

  IEnumerator Start() {
    WWWForm w = new WWWForm();
    w.AddField("hello", "world");
    w.AddBinaryData("file", new byte[]{65,65,65,65});

    HTTP.Request r = new HTTP.Request(url, w);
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
