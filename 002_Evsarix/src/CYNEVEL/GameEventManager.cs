/*
 * Hub for game lifecycle events. GetInstance lazily builds one manager on its own GameObject,
 * parents it under the CYNEVELHolder object and keeps it across scene loads. Callers subscribe to
 * the OnGame* events, then call the matching Dispatch method. That method runs the subscribers,
 * records the new GameState in state and reports it through OnChangeGameState. A Dispatch call has
 * no effect at all when its own event has no subscribers.
 */
using UnityEngine;
using System;

namespace CYNEVEL {
	public class GameEventManager : MonoBehaviour {

		private static GameEventManager instance;
		private static GameObject container;
		private static CYNEVELHolder cynevelHolder;
		/// <summary>
		/// Last state recorded by a Dispatch method; it keeps its old value when the dispatched
		/// event had no subscribers.
		/// </summary>
		public GameState state;

		/// <summary>
		/// Each private delegate backs the public event below it, so the Dispatch methods can
		/// null-check and invoke it directly.
		/// </summary>
		private Action GameInit;
		public event Action OnGameInit
        {
            add{ GameInit += value; }
            remove{ GameInit -= value; } 
        }

		private Action GameStart;
		public event Action OnGameStart
        {
            add{ GameStart += value; }
            remove{ GameStart -= value; } 
        }

		private Action GamePaused;
		public event Action OnGamePaused
        {
			add{ GamePaused += value; }
			remove{ GamePaused -= value; } 
		}

		private Action GameResume;
		public event Action OnGameResume
		{
			add{ GameResume += value; }
			remove{ GameResume -= value; } 
		}

		private Action GameEnd;
		public event Action OnGameEnd
		{
			add{ GameEnd += value; }
			remove{ GameEnd -= value; } 
		}

		private Action GameQuit;
		public event Action OnGameQuit
		{
			add{ GameQuit += value; }
			remove{ GameQuit -= value; } 
		}

		//change state
		private Action<GameState> ChangeGameState;
		public event Action<GameState> OnChangeGameState
		{
			add{ ChangeGameState += value; }
			remove{ ChangeGameState -= value; } 
		}

		public static GameEventManager GetInstance ()
		{
			// Runs only on the first call; the holder is fetched here so the new object can be
			// parented under it before DontDestroyOnLoad.
			if (instance == null){
				//create
				container = new GameObject();
				container.name = "GameEventManager";
				instance = container.AddComponent(typeof(GameEventManager)) as GameEventManager;
				cynevelHolder = CYNEVELHolder.GetInstance();
				instance.gameObject.transform.SetParent(cynevelHolder.gameObject.transform);
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}

		// Use this for initialization
		void Start () {
	
		}		

		public void DispatchGameInit()
		{
			// With no GameInit subscribers, state and OnChangeGameState are left untouched.
			// Subscribers run before state is set, so they still see the previous state.
			if(GameInit != null){
				GameInit();
				state = GameState.Initialized;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}

		public void DispatchGameStart()
		{
			if(GameStart != null){
				GameStart();
				state = GameState.Start;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}

		public void DispatchGamePaused()
		{
			if(GamePaused != null){
				GamePaused();
				state = GameState.Paused;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}

		public void DispatchGameResume()
		{
			if(GameResume != null){
				GameResume();
				state = GameState.Resume;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}

		public void DispatchGameEnd()
		{
			if(GameEnd != null){
				GameEnd();
				state = GameState.End;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}

		public void DispatchGameQuit()
		{
			if(GameQuit != null){
				GameQuit();
				state = GameState.Quit;
				if(ChangeGameState != null){
					ChangeGameState(state);
				}
			}
		}		
	}
}
