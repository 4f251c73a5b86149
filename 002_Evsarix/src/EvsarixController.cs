/*
 * Wraps the Evsarix SDK for takeovers, promos and app events, and forwards purchase requests to
 * its virtual store. EvsarixCallback tracks whether a takeover is on screen and shows incoming
 * text messages as popups. Names passed to Report are queued and sent later by the reportEvents
 * coroutine, which starts when a non-title UI transition finishes and waits while gameplay or
 * other critical screens are up. Pausing or quitting drains the queue without waiting, and each
 * game state change both holds the queue and counts toward promo takeovers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evsarix;



public class EvsarixCallback : IEvsarixCallback, Evsarix.Takeover.ITakeoverCallback, Evsarix.AppEvent.IAppEventCallback, Evsarix.ITextMessageCallback {
	public EvsarixCallback() : base() {
	}
	
	public void OnTakeoverRequestStart(Evsarix.Takeover.TakeoverEvent takeoverEvent) {
	}
	
	/// <summary>
	/// isShowingAD goes true once a takeover loads and back to false on dismiss, failure or request
	/// end; these handlers need EvsarixController.GetInstance to be set.
	/// </summary>
	public void OnTakeoverLoaded(Evsarix.Takeover.TakeoverEvent takeoverEvent) {
		EvsarixController.GetInstance().isShowingAD = true;

	}
	
	public void OnTakeoverDismiss(Evsarix.Takeover.TakeoverEvent takeoverEvent) {
		EvsarixController.GetInstance().isShowingAD = false;
	}
	
	public void OnTakeoverFail(Evsarix.Takeover.TakeoverEvent takeoverEvent, EvsarixException evsarixException) {
		EvsarixController.GetInstance().isShowingAD = false;
		
		LogController.Log("OnTakeoverFail: \n " + evsarixException.Message + "\n" + evsarixException.Source + "\n" + evsarixException.StackTrace);
	}
	
	public void OnTakeoveRequestEnd(Evsarix.Takeover.TakeoverEvent takeoverEvent) {
		EvsarixController.GetInstance().isShowingAD = false;
	}
	
	public void OnEvent(string eventName, System.Collections.Hashtable args) {

	}
	
	public void OnTextMessageReceive(TextMessage textMessage) {

		MenuController.ShowPopUP(textMessage.GetText("<o>  <o>"));
		
	}
}
public class AppEventParams {
	public string name;
	public Hashtable param;
}
public class EvsarixController : MonoBehaviour {
	public static System.Action OnPurchaseBegan;
	public static System.Action OnPurchaseFinished;

	private static EvsarixController _instance;
	///<summary>Whether Evsarix Ad is enabled or not<summary>
	public bool enabled= true;
	/// <summary>
	/// Must not be 0, since the modulo in AttemptShowPromo would throw DivideByZeroException.
	/// </summary>
	public int promoFrequency = 3;
	public bool isShowingAD;
	private EvsarixCallback _callback;
	private System.Collections.ArrayList appEvents= new System.Collections.ArrayList();
	private System.Collections.ArrayList appEventParams= new System.Collections.ArrayList();

	private bool reportEventsOnHold = true;	//Applies to non-critical events, stops reporting any events that is not from the two states during the game itself. (e.g. Pause menu, Store, etc)
	private bool reportEventsWaitFrames = true;	//Applies to non-critical events only, imitation of Thread.Sleep();

	public bool showPromo;
	private int promoCount= 0;
	private bool reportEventsRunning= false;
	private GameController.gameState currentGameState;

	public static EvsarixController GetInstance() {
		// Logs an error but still returns null, so callers before Awake get null.
		if (_instance == null) {
			Debug.LogError("EvsarixController not yet initialized");
		}
		return _instance;
	}

	void Awake() {
		if (FindObjectsOfType(typeof(EvsarixController)).Length > 1) {
			Debug.LogWarning("More than 1 EvsarixController?");
			DestroyImmediate(gameObject);
			return;
		}

		addListeners();
		init();
		
		DontDestroyOnLoad(gameObject);

	}
	void OnDestroy() {
		removeListeners();
	}
	
	void init() {
		_callback = new EvsarixCallback();
		
		_instance = this;
	}
	
	public void ShowOffers()
	{
        
		if(GetInstance().enabled) {
			Evsarix.AppEvent.AppEvents.Report("offers");
		}


	}
	public void ShowCustomerSupport()
	{
		if(GetInstance().enabled) {
			Evsarix.AppEvent.AppEvents.Report("customersupport");
		}


	}
	public void ShowMoreApps()
	{

		if(GetInstance().enabled) {
			Evsarix.AppEvent.AppEvents.Report("moreapps");
		}


	}
	public bool HasOffers()
	{
		return Evsarix.Takeover.Takeovers.HasTakeover("offers");
	}
	public void ShowFeatured()
	{
        
		if(GetInstance().enabled) {
			Evsarix.AppEvent.AppEvents.Report("menu");
		}
          

	}

	
	/// <summary>
	/// One promoCount is shared by all states: with promoFrequency 3, entering the store, then the
	/// pause menu, then the mission report sends promo4 only on the third.
	/// </summary>
	void AttemptShowPromo(string ev) {
		if (showPromo) {
			promoCount ++;
			if (promoCount % promoFrequency == 0) {
				Evsarix.AppEvent.AppEvents.Report(ev);
			}
		}
	}
	
	//IAP
	public void RequestPurchase(string packageName) {
		if (GetInstance().enabled)
		{
			Evsarix.VirtualStore.VirtualStore.Purchase(packageName);
		}
	}
	
	public bool IsFacebookLoggedIn() {
		return Evsarix.Facebook.Facebook.IsLoggedIn();
	}
	
	/// <summary>
	/// Only queues the name; nothing is sent until reportEvents runs.
	/// </summary>
	public void Report(string name) {
        
		appEvents.Add(name);

	}
	public void Report(string name, System.Collections.Hashtable param) {
		AppEventParams appEventParam = new AppEventParams();
		appEventParam.name = name;
		appEventParam.param = param;
        
		appEventParams.Add(appEventParam);
	}
	
	/*Reports the queued non-critical events, waiting while the game is in one of the critical states.*/
	System.Collections.IEnumerator reportEvents() {
		// Every finished UI transition starts this coroutine, so later starts exit at once while
		// one is still draining.
		if (!reportEventsRunning) {
			reportEventsRunning = true;
			if (reportEventsWaitFrames) yield return new WaitForFixedUpdate();
			
			// Events are taken from the end, so queued a, b, c are sent as c, b, a; names added
			// while draining are still picked up because Count is checked again.
			while (appEvents.Count > 0) {
				//optional : when the game is opening or is playing, pause the current coroutine.
				while ((currentGameState == GameController.gameState.opening
				        || currentGameState == GameController.gameState.playing
				        || currentGameState == GameController.gameState.characterStore
				        || currentGameState == GameController.gameState.askForContinue
				        || MenuController.GetInstance().ContainsView(UIViewType.MissionClear)) && reportEventsWaitFrames) {
					yield return null;
				}
				//For every events that is not critical, pause the report until otherwise.
				while (reportEventsOnHold && reportEventsWaitFrames) { yield return null; }
				
				LogController.Log("Reporting app event: " + (appEvents[appEvents.Count - 1] as string));
                
				Evsarix.AppEvent.AppEvents.Report(appEvents[appEvents.Count - 1] as string);
                
				appEvents.RemoveAt(appEvents.Count - 1);
				if (reportEventsWaitFrames) yield return null;
			}
			// Parameterised events are sent only after the plain queue is empty, with the same
			// waits and newest-first order.
			while (appEventParams.Count > 0) {
				//optional : when the game is opening or is playing, pause the current coroutine.
				while ((currentGameState == GameController.gameState.opening
				        || currentGameState == GameController.gameState.playing
				        || currentGameState == GameController.gameState.characterStore
				        || currentGameState == GameController.gameState.askForContinue
				        || MenuController.GetInstance().ContainsView(UIViewType.MissionClear)) && reportEventsWaitFrames) {
					yield return null;
				}
				//For every events that is not critical, pause the report until otherwise.
				while (reportEventsOnHold && reportEventsWaitFrames) { yield return null; }

				LogController.Log("Reporting app event: " + (appEventParams[appEventParams.Count -  1] as AppEventParams).name);
				
				Evsarix.AppEvent.AppEvents.Report((appEventParams[appEventParams.Count - 1] as AppEventParams).name, (appEventParams[appEventParams.Count - 1] as AppEventParams).param);
				appEventParams.RemoveAt(appEventParams.Count - 1);
				if (reportEventsWaitFrames) yield return null;
			}
			
			// Waiting is switched back on after a pause or quit drain, so the next run respects
			// game state again.
			reportEventsWaitFrames = true;
			reportEventsRunning = false;
		}
	}
	void OnGameStateChanged(GameController.gameState lastgameState, GameController.gameState gameState) {
		currentGameState = gameState;
		// Every state change holds the queue until the next non-title UI transition finishes.
		reportEventsOnHold = true;
		if (gameState == GameController.gameState.missionReport) {
			AttemptShowPromo("promo4");
		}
		else if (gameState == GameController.gameState.store) {
			AttemptShowPromo("promo1");
		}
		else if (gameState == GameController.gameState.characterStore) {
			// The character store reports promo5 when entered from the store and promo2 from
			// anywhere else.
			if(lastgameState == GameController.gameState.store){
				AttemptShowPromo("promo5");	
			}
			else{
				AttemptShowPromo("promo2");	

			}

		}
		else if (gameState == GameController.gameState.pauseMenu) {
			AttemptShowPromo("promo3");
		}
	}
	/*Calls the coroutine to report app events*/
	void onUITransFinished(UIViewType type) {
		if (type != UIViewType.Title && type != UIViewType.Invalid) {
			reportEventsOnHold = false;
			StartCoroutine(reportEvents());
		}
	}
	void OnApplicationQuit() {
		// With waits off the loops drain without checking state or hold, including a run already
		// in progress, and without the initial fixed-update yield.
		reportEventsWaitFrames = false;
		if (!reportEventsRunning) StartCoroutine(reportEvents());
	}
	void OnApplicationPause(bool b) {
		// Unity calls this on both pause and resume, and the flag b is ignored.
		reportEventsWaitFrames  = false;
		if (!reportEventsRunning) StartCoroutine(reportEvents());
	}
	
	void addListeners() {
		PPAController.OnPPACompleted += onPPACompleted;
		GameController.OnGameStateChanged += OnGameStateChanged;
		GameController.OnGameInit += onGameInit;
		
		UIViewComponent.OnTransitionFinished_on += onUITransFinished;
        
	}
	void removeListeners() {
		PPAController.OnPPACompleted -= onPPACompleted;
		GameController.OnGameStateChanged -= OnGameStateChanged;
		GameController.OnGameInit -= onGameInit;
		
		UIViewComponent.OnTransitionFinished_on -= onUITransFinished;
	}

	void onGameInit() {
		// Removing first leaves a single registration of _callback if OnGameInit fires more than
		// once.
		Evsarix.Evsarix.RemoveCallback(_callback);
		Evsarix.Evsarix.AddCallback(_callback);
		
		Evsarix.Takeover.Takeovers.ShowBuiltinUI = true;
	}

	void onPPACompleted(string number) {
		Evsarix.AppEvent.AppEvents.Report("PPA: " + number);
	}
}
