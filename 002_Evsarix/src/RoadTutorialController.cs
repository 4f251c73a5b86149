/*
 * Keeps a lazily created singleton that tracks the highest road tutorial segment shown so far and
 * stores it through GameDataManager. A segment fires only if its index is greater than every index
 * fired before. Firing records the index, saves it and sends it to RoadEventManager with the road
 * cell direction, either at once or after a delay inside a coroutine. On creation it loads the
 * saved progress, and if that progress is between 0 and 4 it steps back one segment so the last
 * segment can fire again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYNEVEL;
public class RoadTutorialController:MonoBehaviour {

	private const string TAG = "RoadTutorialController";

	private static GameObject 	container;
	private static RoadTutorialController instance;
	/// <summary>
	/// Highest segment index fired so far; -1 means none. It is the gate checked before any segment
	/// fires.
	/// </summary>
	public int LatestTutorialTriggered = -1;
	/// <summary>
	/// Index of the segment in progress; it is set to 0 when nothing has fired and is what the
	/// rollback steps back from.
	/// </summary>
	public int LastTutorialIndex;
	private GameDataManager gameDataManager;
	private	RoadEventManager roadEventManager;

	public static RoadTutorialController GetInstance() 
	{
		if( instance == null )
		{
			container = new GameObject();
			container.name = TAG;
			// AddComponent runs Awake at once, so saved progress is loaded before the instance is
			// returned. DontDestroyOnLoad keeps it alive across scene loads.
			instance = container.AddComponent(typeof(RoadTutorialController)) as RoadTutorialController;
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance ();
		roadEventManager = RoadEventManager.GetInstance ();
		LoadLatestTutorial ();

		CheckIfNeedsToRollBackTutorial ();
		Debug.Log ("RoadTutorialController Awake .............................................................................!!!!!!!!!>>>>>>>>>>>>>>>>>>>>>>>> ");
	}

	public void ListenToGameInitRoadTutorialController()
	{		
		// Each call adds another handler to the static event. When the game initialises in
		// stamina-checking mode, the handler sets LastTutorialIndex to 5.
		GameController.OnGameInit += () => {
			if(GameController.GetInstance().checkStamina)
			{
				LastTutorialIndex = 5;
				Debug.Log ("RoadTutorialController ListenToGameInitRoadTutorialController OnGameInit .............................................................................!!!!!!!!! ");
			}
		};	
		
		Debug.Log ("RoadTutorialController ListenToGameInitRoadTutorialController .............................................................................!!!!!!!!! ");
	}
	public bool TriggerTutorialIfNotShownYet(int tutorialIndex, RoadCell.cellDirection direction)
	{
		Debug.Log ("RoadTutorialController[ 1 ]---------======== TriggerTutorialIfNotShownYet tutorialIndex: " + tutorialIndex +  " direction: " + direction +" =====================----------------- ");

		// Gate: an index equal to or below the saved one never fires again. For example, with
		// LatestTutorialTriggered at 2, index 2 returns false and index 3 fires.
		if (tutorialIndex > LatestTutorialTriggered) 
		{
			Debug.Log ("RoadTutorialController[ 1 ]---------======== TriggerTutorialIfNotShownYet inner 1 tutorialIndex: " + tutorialIndex +  " direction: " + direction +" =====================----------------- ");

			FlurryController.LogEvent ("Road Tutorial Segment Reached", "segment", tutorialIndex.ToString());
			LatestTutorialTriggered = tutorialIndex;
			LastTutorialIndex = tutorialIndex;
			SaveTutorialsDone ();
	
			// The manager is looked up again here in case it was null when Awake ran.
			if (roadEventManager == null) 
			{
				roadEventManager = RoadEventManager.GetInstance ();
			}
			roadEventManager.DispatchRoadTutorialTriggered (tutorialIndex ,direction);
		
			return true;
		}
		return false;
	}
	public IEnumerator TriggerTutorialIfNotShowYetDelayed(int tutorialIndex, RoadCell.cellDirection direction, float delay)
	{
		Debug.Log ("RoadTutorialController[ 2 ]---------======== TriggerTutorialIfNotShowYetDelayed tutorialIndex: " + tutorialIndex +  " direction: " + direction +" delay:  =====================----------------- ");
	
		// The gate is checked only after the wait, so a segment that fires during the delay stops
		// this one from firing twice.
		yield return new WaitForSeconds(delay);
	
		if (tutorialIndex > LatestTutorialTriggered) 
		{
			Debug.Log ("RoadTutorialController[ 2 ]---------======== TriggerTutorialIfNotShowYetDelayed  inner 1 tutorialIndex: " + tutorialIndex +  " direction: " + direction +" delay:  =====================----------------- ");
			FlurryController.LogEvent ("Road Tutorial Segment Reached", "segment", tutorialIndex.ToString());
			LatestTutorialTriggered = tutorialIndex;
			LastTutorialIndex = tutorialIndex;
			SaveTutorialsDone ();
			if (roadEventManager == null) 
			{
				roadEventManager = RoadEventManager.GetInstance ();
			}
			roadEventManager.DispatchRoadTutorialTriggeredDelay (tutorialIndex ,direction,  delay);
		}
	}

	public void SaveTutorialsDone()
	{
		if (gameDataManager != null) 
		{
			// Only LatestTutorialTriggered is stored; LastTutorialIndex is rebuilt from it on
			// load.
			gameDataManager.SetCurrentRoadTutorialProgress (LatestTutorialTriggered);		
		}
	}
	
	public void ResetTutorial()
	{
		LatestTutorialTriggered = -1;
		LastTutorialIndex = 0;
		// Writes -1 to storage, so the next load treats every segment as not shown.
		gameDataManager.SetCurrentRoadTutorialProgress (LatestTutorialTriggered);
		Debug.Log ("RoadTutorialController ResetTutorial ...................!!!!!!!!! ");

	}

	void LoadLatestTutorial ()
	{
		if (gameDataManager == null)
			gameDataManager = GameDataManager.GetInstance ();
		
		LatestTutorialTriggered = gameDataManager.GetCurrentRoadTutorialProgress ();
		// The saved value -1 means no segment fired, so LastTutorialIndex starts at segment 0.
		if (LatestTutorialTriggered == -1) 
		{
			LastTutorialIndex = 0;
		}else 
		{
			LastTutorialIndex = LatestTutorialTriggered;	
		}
			
		
	}
	
	public void CheckIfNeedsToRollBackTutorial()
	{
		if (LatestTutorialTriggered != -1) 
		{
			// Saved progress 0 to 4 counts as an unfinished tutorial. For example, saved 3 gives
			// LastTutorialIndex 3, so LatestTutorialTriggered becomes 2 and segment 3 can fire
			// again. Saved 5 or more is kept as it is. The stepped-back value is held in memory
			// and reaches storage only when the next segment fires.
			if (LatestTutorialTriggered > -1 && LatestTutorialTriggered < 5) 
			{
				LatestTutorialTriggered = LastTutorialIndex - 1;
				Debug.Log ("RoadTutorialController[ 1 ] Step back Tutorial Reason did not complete the tutorial LatestTutorialTriggered: " + LatestTutorialTriggered  + " LastTutorialIndex " + LastTutorialIndex);
		
			}else 
			{
				Debug.Log ("RoadTutorialController[ 2 ] don't need Step back Tutorial already -1 Reason did not complete the tutorial LatestTutorialTriggered: " + LatestTutorialTriggered  + " LastTutorialIndex " + LastTutorialIndex);
		
			}
		}
	} 

}
