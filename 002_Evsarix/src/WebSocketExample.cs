/*
 * Opens a web socket after a one-frame wait, starts its dispatcher coroutine, connects, attaches a
 * handler that logs each text reply, then sends three messages.
 */
using UnityEngine;
using System.Collections;

public class WebSocketExample : MonoBehaviour {
  
  IEnumerator Start()
  {
    // give it some time, server start takes some time
    yield return null;

    HTTP.WebSocket ws = new HTTP.WebSocket();
    // after it was constructed you have to start Dispatcher coroutine
    // it is error if you want to make request using WebSocket but not starting coroutine
    StartCoroutine(ws.Dispatcher());
    Debug.Log(ws);
    /**
    * You can connect to ws://127.0.0.1:8080 too
    */
    ws.Connect("http://echo.websocket.org");

    // subscribe to event recieve message from server
    ws.OnTextMessageRecv += (e) => {
      Debug.Log("Reply came from server -> " + e);
    };

    ws.Send("Hello");
    ws.Send("Hello again!");
    ws.Send("Goodbye");
  }
}
