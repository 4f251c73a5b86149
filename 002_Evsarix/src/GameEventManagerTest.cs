/*
 * Checks the game event manager by subscribing in Awake and dispatching game start in Start, so
 * its own handler logs once; OnDestroy unsubscribes only if the manager was obtained.
 */
using UnityEngine;

using CYNEVEL;

public class GameEventManagerTest : MonoBehaviour {

	GameEventManager gameEventManager;

	void Awake () {
		gameEventManager = GameEventManager.GetInstance ();
		gameEventManager.OnGameStart += OnGameStart;
	}

	// Use this for initialization
	void Start () {
		gameEventManager.DispatchGameStart ();
	}
	
	void OnDestroy() {
		if (gameEventManager != null) {
			gameEventManager.OnGameStart -= OnGameStart;
		}
	}

	void OnGameStart() {
		Debug.Log ("[GameEventManagerTest] OnGameStart");
	}
}
