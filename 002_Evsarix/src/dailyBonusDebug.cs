/*
 * Debug button whose click runs one action chosen by ddb. It can move the next stamp time into the
 * past and recheck the daily bonus, clear the stamps and move that time ahead, grant 10000 vendor
 * points through GameController, or reset the character-store and road tutorial progress.
 */
using UnityEngine;
using CYNEVEL;


public class dailyBonusDebug : MonoBehaviour {
	private const string TAG = "dailyBonusDebug";
	public DailyBonusController dbc;
	public GameController gameController;
	public enum debugdb{
		addDay = 0,
		resetDay = 1,
		addCoin = 2,
		tutorRest = 3,
	}
	public debugdb ddb;
	RoadTutorialController roadTutorialController;
	GameDataManager gameDataManager;
	
	private void Awake () {
		gameDataManager = GameDataManager.GetInstance();
		roadTutorialController = RoadTutorialController.GetInstance();
		Debug.Log("dailyBonusDebug Awake .............................................................................!!!!!!!!! ");
	}
	
	private void OnClick ()
	{
		string targetTime = gameDataManager.GetNextCollectStampTime();
		
		if(ddb == debugdb.addDay)
		{
			// A negative offset of 88640 seconds, more than the 86400-second stamp interval, makes
			// the next stamp due before d_checkGetStamp runs.
			gameDataManager.SetNextCollectStampTime(TimeManager.GetTargetDateTime(-88640).ToString());
			
			dbc.d_checkGetStamp();
		}
		else if(ddb == debugdb.resetDay)
		{
			gameDataManager.SetNumCollectedStamp(0);
			gameDataManager.SetNextCollectStampTime(TimeManager.GetTargetDateTime(88640).ToString());
		}
		else if(ddb == debugdb.addCoin)
		{
			GameController.d_OnVenderPointsReceived(10000);
		}
		else if(ddb == debugdb.tutorRest)
		{
			gameDataManager.SetIsFirstTimeInCharStore(true);
			
			gameDataManager.SetCurrentRoadTutorialProgress(-1);
			roadTutorialController.LatestTutorialTriggered = -1;
		}
	}
	
	
}
