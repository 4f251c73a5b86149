/*
 * Tracks achievement missions. Cached completion flags are loaded from the game data manager in
 * Start. While the game state is playing, Update checks gameplay thresholds each frame, and a
 * prepare-run event clears the per-run list and checks unlock and upgrade missions. Each newly met
 * mission flips its flag and goes through missionAccomplished, which logs it, plays the mission
 * sound, raises events and records it in accomplishedThisRun. Depending on unlockMissionsAtFinish,
 * saving and rewarding happen at once or wait for the game-finished event, which walks
 * accomplishedThisRun. Static helpers map each mission to its title and description.
 */
using System;
using System.Collections.Generic;
using CYNEVEL;

public class MissionsController : UnityEngine.MonoBehaviour{
	/// <summary>
	/// Set by the most recent Awake and read through GetInstance.
	/// </summary>
	private static MissionsController _instance;
	public GameController gameController;
	
	/// <summary>
	/// Raised for every accomplished mission, after its sound starts; subscribers receive the
	/// mission value.
	/// </summary>
	public static event Action<MissionList> OnMissionCompleted;
	/// <summary>
	/// Raised before OnMissionCompleted, except on Android while GoogleGameController reports an
	/// authenticated player, in which case missionAccomplished skips it.
	/// </summary>
	public static event Action<MissionList> OnMissionUnlocked;

	public bool commitMissionsOnGameOver;
	
	private CYNEVEL.GameDataManager gameDataManager;
	
	// cache missions to make the update faster, true = completed
	private bool Score100M;
	private bool Run1MNoPowerUp;
	private bool Score5M;
	private bool Score2M500K;
	private bool Coin5000;
	private bool Run10000;
	private bool Char3;
	private bool Coin2500;
	private bool Score1M;
	private bool Char2;
	private bool FullPowers;
	private bool Score500K;
	private bool Coin1000;
	private bool Resurrect2;
	private bool Score250K;
	private bool Run5000NoTrip;
	private bool Run5000;
	private bool Run1000NoCoin;
	private bool Run2500NoTrip;
	private bool Ahead;
	private bool Run500;
	private bool Coin100;
	private bool Score25K;
	private bool Run1000;
	private bool Run500NoCoin;
	private bool Coin250;
	private bool Score50K;
	private bool StarBonus;
	private bool Run2500;
	private bool Coin500;
	private bool Resurrect;
	private bool BasicPowers;
	private bool Score100K;
	private bool Coin750;

	/// <summary>
	/// Missions met since the last prepare-run event, in the order they were detected. The list is
	/// cleared in onPrepareRun and, when unlocking is deferred, saved and rewarded at the
	/// game-finished event. Each mission appears at most once per controller lifetime, because its
	/// cached flag is set before it is added.
	/// </summary>
	public List<MissionList> accomplishedThisRun = new List<MissionList>();
	
	/// <summary>
	/// Because subscribing happens in Awake, prepare-run and game-finished events raised before
	/// Start are already received; OnDestroy removes them.
	/// </summary>
	void Awake(){
		gameDataManager = GameDataManager.GetInstance();
		
		_instance = this;
		
		addListeners();
	}
	
	void OnDestroy(){
		removeListeners();
	}
	// Use this for initialization
	private void Start(){
		// Uses the AudioSource on this object; its clip is the shared mission sound, and its
		// volume follows the stored setting until onSoundVolumeChanged changes it.
		audio.clip = AudioContainer.getAudioClip("mission");
		audio.volume = gameDataManager.GetSettingSoundVolume();
		
		// Subscribed here but removed in removeListeners along with the others, so it stays active
		// from Start until OnDestroy.
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;

		// Each flag holds whether the mission is already saved as completed; a true flag disables
		// its check for the rest of this object's life, so saved missions do not fire again.
		Score100M = gameDataManager.GetMission(MissionList.Score100M);
		Run1MNoPowerUp = gameDataManager.GetMission(MissionList.Run1MNoPowerUp);
		Score5M = gameDataManager.GetMission(MissionList.Score5M);
		Score2M500K = gameDataManager.GetMission(MissionList.Score2M500K);
		Coin5000 = gameDataManager.GetMission(MissionList.Coin5000);
		Run10000 = gameDataManager.GetMission(MissionList.Run10000);
		Char3 = gameDataManager.GetMission(MissionList.Char3);
		Coin2500 = gameDataManager.GetMission(MissionList.Coin2500 );
		Score1M = gameDataManager.GetMission( MissionList.Score1M );
		Char2 = gameDataManager.GetMission( MissionList.Char2 );
		FullPowers = gameDataManager.GetMission( MissionList.FullPowers );
		Score500K = gameDataManager.GetMission( MissionList.Score500K );
		Coin1000 = gameDataManager.GetMission( MissionList.Coin1000 );
		Resurrect2 = gameDataManager.GetMission( MissionList.Resurrect2 );
		Score250K = gameDataManager.GetMission( MissionList.Score250K );
		Run5000NoTrip = gameDataManager.GetMission( MissionList.Run5000NoTrip );
		Run5000 = gameDataManager.GetMission( MissionList.Run5000 );
		Run1000NoCoin = gameDataManager.GetMission( MissionList.Run1000NoCoin );
		Run2500NoTrip = gameDataManager.GetMission( MissionList.Run2500NoTrip );
		Ahead = gameDataManager.GetMission( MissionList.Ahead );
		Run500 = gameDataManager.GetMission( MissionList.Run500 );
		Coin100 = gameDataManager.GetMission( MissionList.Coin100 );
		Score25K = gameDataManager.GetMission( MissionList.Score25K );
		Run1000 = gameDataManager.GetMission( MissionList.Run1000 );
		Run500NoCoin = gameDataManager.GetMission( MissionList.Run500NoCoin );
		Coin250 = gameDataManager.GetMission( MissionList.Coin250 );
		Score50K = gameDataManager.GetMission( MissionList.Score50K );
		StarBonus = gameDataManager.GetMission( MissionList.StarBonus );
		Run2500 = gameDataManager.GetMission( MissionList.Run2500 );
		Coin500 = gameDataManager.GetMission( MissionList.Coin500 );
		Resurrect = gameDataManager.GetMission( MissionList.Resurrect );
		BasicPowers = gameDataManager.GetMission( MissionList.BasicPowers );
		Score100K = gameDataManager.GetMission( MissionList.Score100K );
		Coin750 = gameDataManager.GetMission( MissionList.Coin750 );
	}
	
	private void addListeners(){
		GameController.OnPrepareRun += onPrepareRun;
		
		GameController.OnGameFinishedDistance += HandleGameControllerOnGameFinishedDistance;
	}
	
	private void removeListeners(){
		GameController.OnPrepareRun -= onPrepareRun;
		
		GameController.OnGameFinishedDistance -= HandleGameControllerOnGameFinishedDistance;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	
	/// <summary>
	/// Clears the per-run list before checking unlock and upgrade missions, so any of those met now
	/// count as part of the coming run.
	/// </summary>
	private void onPrepareRun(){
		accomplishedThisRun.Clear();
		
		checkNonGameplayMissions();
	}
	
	/// <summary>
	/// Logs an error when no MissionsController has run Awake yet, but still returns the null
	/// reference, so callers must handle null.
	/// </summary>
	public static MissionsController GetInstance(){
		if(_instance==null){
			UnityEngine.Debug.LogError("MissionsController uninitialized");
		}
		return _instance;
	}
	
	/// <summary>
	/// Checks missions that depend on saved progress rather than the current run: character count
	/// and power-up levels. It is public, so it can also be called outside onPrepareRun.
	/// </summary>
	public void checkNonGameplayMissions(){
		if(!Char3 && gameDataManager.NumCharactersUnlocked>=3){//Char1 is the default one
			Char3 = true;
			missionAccomplished(MissionList.Char3);
		}
		if(!Char2 && gameDataManager.NumCharactersUnlocked>=2){
			Char2 = true;
			missionAccomplished(MissionList.Char2);
		}
		// All five power-up levels must reach 5; levels 5, 5, 5, 5 and 4 fail. With all five at 5,
		// both this check and BasicPowers below pass in the same call, and FullPowers is reported
		// first.
		if(!FullPowers && 
			gameDataManager.GetPowerupBoost()>=5 &&
			gameDataManager.GetPowerupCoinValues()>=5 &&
			gameDataManager.GetPowerupInvisibility()>=5 &&
			gameDataManager.GetPowerupMagnet()>=5 &&
			gameDataManager.GetPowerupMegaCoin()>=5){
			FullPowers=true;
			missionAccomplished(MissionList.FullPowers);
		}
		if(!BasicPowers && 
			gameDataManager.GetPowerupBoost()>=2 &&
			gameDataManager.GetPowerupCoinValues()>=2 &&
			gameDataManager.GetPowerupInvisibility()>=2 &&
			gameDataManager.GetPowerupMagnet()>=2 &&
			gameDataManager.GetPowerupMegaCoin()>=2){
			BasicPowers = true;
			missionAccomplished(MissionList.BasicPowers);
		}
	}
	
	// Update is called once per frame
	void Update(){
		// Any state other than playing skips every gameplay check for this frame.
		if(gameController.currentGameState != GameController.gameState.playing)
			return;
		
		// Every check follows the same pattern: the flag is set before missionAccomplished so the
		// mission fires once. Several missions can fire in one frame, in the order written here
		// rather than by threshold; a score reaching 300000 in one frame reports Score250K, then
		// Score25K, Score50K and Score100K.
		if(!Score100M && gameController.currentScore >= 100000000){
			Score100M = true;
			missionAccomplished(MissionList.Score100M);
		}
		// Needs both the distance and a power-up count of zero or less at the same moment; while
		// the count stays above zero it cannot fire.
		if(!Run1MNoPowerUp && gameController.playerController.distanceTravelled >= 1000000 && gameController.numPowerupsCollected<=0){
			Run1MNoPowerUp = true;
			missionAccomplished(MissionList.Run1MNoPowerUp);
		}
		if(!Score5M && gameController.currentScore >= 5000000){
			Score5M = true;
			missionAccomplished(MissionList.Score5M);
		}
		if(!Score2M500K && gameController.currentScore >= 2500000){
			Score2M500K = true;
			missionAccomplished(MissionList.Score2M500K);
		}
		if(!Coin5000 && gameController.currentCoins >= 5000){
			Coin5000 = true;
			missionAccomplished(MissionList.Coin5000);
		}
		if(!Run10000 && gameController.playerController.distanceTravelled >= 10000){
			Run10000 = true;
			missionAccomplished(MissionList.Run10000);
		}
		if(!Coin2500 && gameController.currentCoins >= 2500){
			Coin2500 = true;
			missionAccomplished(MissionList.Coin2500);
		}
		if(!Score1M && gameController.currentScore>=1000000){
			Score1M = true;
			missionAccomplished(MissionList.Score1M);
		}
		if(!Score500K && gameController.currentScore>=500000){
			Score500K = true;
			missionAccomplished(MissionList.Score500K);
		}
		if(!Coin1000 && gameController.currentCoins>=1000){
			Coin1000 = true;
			missionAccomplished(MissionList.Coin1000);
		}
		if(!Resurrect){
			// Compares for exact equality, so it fires only in a frame when the resurrection count
			// or the continue count is exactly 1; the check below does the same with 2.
			if(gameController.numResurrectUsed==1 || gameController.getContinueTimes()==1){
				Resurrect = true;
				missionAccomplished(MissionList.Resurrect);
			}
		}
		if(!Resurrect2){
			if(gameController.numResurrectUsed==2 || gameController.getContinueTimes()==2){
				Resurrect2 = true;
				missionAccomplished(MissionList.Resurrect2);
			}
		}
		if(!Score250K && gameController.currentScore>=250000){
			Score250K = true;
			missionAccomplished(MissionList.Score250K);
		}
		// The stumble count must still be zero when the distance is reached; while any stumble is
		// counted, this cannot fire.
		if(!Run5000NoTrip && gameController.playerController.distanceTravelled>=5000 && gameController.numStumbles==0){
			Run5000NoTrip = true;
			missionAccomplished(MissionList.Run5000NoTrip);
		}
		if(!Run5000 && gameController.playerController.distanceTravelled>=5000){
			Run5000 = true;
			missionAccomplished(MissionList.Run5000);
		}
		// Coins must still be zero at the moment 1000 is reached.
		if(!Run1000NoCoin && gameController.playerController.distanceTravelled>=1000 && gameController.currentCoins==0){
			Run1000NoCoin = true;
			missionAccomplished(MissionList.Run1000NoCoin);
		}
		if(!Run2500NoTrip && gameController.playerController.distanceTravelled>=2500 && gameController.numStumbles==0){
			Run2500NoTrip = true;
			missionAccomplished(MissionList.Run2500NoTrip);
		}
		// Completes on the first playing frame in which the game controller reports isAheadUsed.
		if(!Ahead && gameController.isAheadUsed){
			Ahead = true;
			missionAccomplished(MissionList.Ahead);
		}
		if(!Run500 && gameController.playerController.distanceTravelled>=500){
			Run500 = true;
			missionAccomplished(MissionList.Run500);
		}
		if(!Coin100 && gameController.currentCoins>=100){
			Coin100 = true;
			missionAccomplished(MissionList.Coin100);
		}
		if(!Score25K && gameController.currentScore>=25000){
			Score25K = true;
			missionAccomplished(MissionList.Score25K);
		}
		if(!Run1000 && gameController.playerController.distanceTravelled>=1000){
			Run1000 = true;
			missionAccomplished(MissionList.Run1000);
		}
		if(!Run500NoCoin && gameController.playerController.distanceTravelled>=500 && gameController.currentCoins==0){
			Run500NoCoin = true;
			missionAccomplished(MissionList.Run500NoCoin);
		}
		if(!Coin250 && gameController.currentCoins>=250){
			Coin250 = true;
			missionAccomplished(MissionList.Coin250);
		}
		if(!Score50K && gameController.currentScore>=50000){
			Score50K = true;
			missionAccomplished(MissionList.Score50K);
		}
		if(!Score100K && gameController.currentScore>=100000){
			Score100K = true;
			missionAccomplished(MissionList.Score100K);
		}
		if(!Run2500 && gameController.playerController.distanceTravelled>=2500){
			Run2500 = true;
			missionAccomplished(MissionList.Run2500);
		}
		if(!Coin500 && gameController.currentCoins>=500){
			Coin500 = true;
			missionAccomplished(MissionList.Coin500);
		}
		if(!Coin750 && gameController.currentCoins>=750){
			Coin750 = true;
			missionAccomplished(MissionList.Coin750);
		}
		if(!StarBonus && gameController.starSegmentLevel>=3){
			StarBonus = true;
			missionAccomplished(MissionList.StarBonus);
		}
	}

	/// <summary>
	/// Maps a mission to its display title; NONE, or any value without a case, yields "?". A new
	/// enum member needs a case here and in getMissionInfo.
	/// </summary>
	public static string getMissionName(MissionList mission)
	{
		switch (mission) {
		case MissionList.Run500:					return "Amateur Jogger";
		case MissionList.Coin100:					return "Spare Change?";
		case MissionList.Score25K:					return "Explorer";
		case MissionList.Run1000:					return "Average Jogger";
		case MissionList.Run500NoCoin:				return "Poor Run";
		case MissionList.Coin250:					return "Saving Up";
		case MissionList.Score50K:					return "Collector";
		case MissionList.StarBonus:					return "Bonus FTW!";
		case MissionList.Run2500:					return "Survivor";
		case MissionList.Coin500:					return "Save Some More!";
		case MissionList.Resurrect:					return "Resurrected!";
		case MissionList.BasicPowers:				return "All Prepped";
		case MissionList.Score100K:					return "Running Hero";
		case MissionList.Coin750:					return "Coin Grabber";
		case MissionList.Ahead:						return "Getting Ahead";
		case MissionList.Run2500NoTrip:				return "Stone Feet";
		case MissionList.Run1000NoCoin:				return "Money Is Evil";
		case MissionList.Run5000:					return "The Marathon";
		case MissionList.Run5000NoTrip:				return "Looking Ahead";
		case MissionList.Score250K:					return "The Legend";
		case MissionList.Resurrect2:				return "Resurrected Again!";
		case MissionList.Coin1000:					return "The Baller";
		case MissionList.Score500K:					return "The Supreme Legend";
		case MissionList.FullPowers:				return "Power Runner";
		case MissionList.Char2:						return "A Companion";
		case MissionList.Score1M:					return "The Extreme Legend";
		case MissionList.Coin2500:					return "Money is Gold";
		case MissionList.Char3:						return "The Three Muskateers";
		case MissionList.Run10000:					return "Around The World!";
		case MissionList.Coin5000:					return "Money is Life";
		case MissionList.Score2M500K:				return "The Extraordinary";
		case MissionList.Score5M:					return "Is That Even Possible?";
		case MissionList.Run1MNoPowerUp:			return "The Iron Runner";
		case MissionList.Score100M:					return "Off The Chart!";
		default: 
			return "?";
		}
	}
	
	/// <summary>
	/// Maps a mission to its player-facing description, with "?" for NONE and for unlisted values.
	/// </summary>
	public static string getMissionInfo(MissionList mission)
	{
		switch (mission) {
		case MissionList.Run500:					return "Run 500 meters";
		case MissionList.Coin100:					return "Collect 100 coins";
		case MissionList.Score25K:					return "Score 25000 points";
		case MissionList.Run1000:					return "Run 1000 meters";
		case MissionList.Run500NoCoin:				return "Collect 0 coins within 500 meters";
		case MissionList.Coin250:					return "Collect 250 coins";
		case MissionList.Score50K:					return "Score 50000 points";
		case MissionList.StarBonus:					return "Fill Star Meter 3 times in a row";
		case MissionList.Run2500:					return "Run 2500 meters";
		case MissionList.Coin500:					return "Collect 500 coins";
		case MissionList.Resurrect:					return "Use Resurrection 1 time";
		case MissionList.BasicPowers:				return "Upgrade all Power Ups to level 1";
		case MissionList.Score100K:					return "Score 100000 points";
		case MissionList.Coin750:					return "Collect 750 coins";
		case MissionList.Ahead:						return "Use an Ahead Power Ups";
		case MissionList.Run2500NoTrip:				return "Run 2500 meters without tripping";
		case MissionList.Run1000NoCoin:				return "Collect 0 coins within 1000 meters";
		case MissionList.Run5000:					return "Run 5000 meters";
		case MissionList.Run5000NoTrip:				return "Run 5000 meters without tripping";
		case MissionList.Score250K:					return "Score 250000 points";
		case MissionList.Resurrect2:				return "Use Resurrection 2 times";
		case MissionList.Coin1000:					return "Collect 1000 coins";
		case MissionList.Score500K:					return "Score 500000 points";
		case MissionList.FullPowers:				return "Upgrade all Power Ups to max level";
		case MissionList.Char2:						return "Own 2 characters";
		case MissionList.Score1M:					return "Score 1000000 points";
		case MissionList.Coin2500:					return "Collect 2500 coins";
		case MissionList.Char3:						return "Own 3 characters";
		case MissionList.Run10000:					return "Run 10000 meters";
		case MissionList.Coin5000:					return "Collect 5000 coins";
		case MissionList.Score2M500K:				return "Score 2500000 points";
		case MissionList.Score5M:					return "Score 5000000 points";
		case MissionList.Run1MNoPowerUp:			return "Run 1 mil meters without Power Ups";
		case MissionList.Score100M:					return "Score 100000000 points";
		default: 
			return "?";
		}
	}

	/// <summary>
	/// Reports one newly met mission: logs an analytics event, optionally saves it, raises the
	/// events, plays the sound, records it for this run and optionally grants its reward. When
	/// unlockMissionsAtFinish is set, saving and the reward are both left to the game-finished
	/// handler.
	/// </summary>
	private void missionAccomplished(MissionList mission){
		FlurryController.LogEvent("Mission Accomplished", "Type", mission.ToString() );
		
		if(!GlobalSettings.GetInstance().unlockMissionsAtFinish){
			gameDataManager.SetMission(mission, true);
		}
		// The unlock event is raised in every case except an Android build with an authenticated
		// GoogleGameController player, where this branch does nothing.
		if( AppConfigController.GetCurrentAppConfig().platform == Platform.android &&
			GoogleGameController.GetInstance().isAuthenticated() ){
		}else{
			if(OnMissionUnlocked!=null){
				OnMissionUnlocked(mission);
			}
		}
		
		// Plays the clip set in Start; a second mission met in the same frame restarts the same
		// AudioSource.
		audio.Play();
		
		if(OnMissionCompleted!=null){
			OnMissionCompleted( mission );
		}
		
		// Added after the events fire, so subscribers still see the list without this mission.
		accomplishedThisRun.Add(mission);
		
		if(!GlobalSettings.GetInstance().unlockMissionsAtFinish){
			getReward(mission);
		}
	}

	/// <summary>
	/// Keeps the mission sound in step with the sound volume setting.
	/// </summary>
	private void onSoundVolumeChanged(float v){
		audio.volume = v;
	}
	
	/// <summary>
	/// Acts only when unlocking is deferred, and ignores the distance argument. Every mission
	/// recorded since the last prepare-run event is saved and rewarded here, each time the
	/// game-finished event fires.
	/// </summary>
	private void HandleGameControllerOnGameFinishedDistance (int obj){
		if(GlobalSettings.GetInstance().unlockMissionsAtFinish){
			foreach(MissionList mission in accomplishedThisRun){
				gameDataManager.SetMission(mission, true);
				
				getReward(mission);
			}
		}
	}

	/// <summary>
	/// Looks up the mission's reward in the scene setting; a null reward means no payout. Gems and
	/// coins are granted independently. Depending on saveMissionRewardsNonProgressively, each is
	/// either added to the current run's totals through GameController or written straight to saved
	/// currency.
	/// </summary>
	private void getReward(MissionList mission){
		MissionReward rwd = GameCharSceneSetting.GetGameCharSceneSetting().getMissionReward(mission);
		if(rwd == null)return;
		if(rwd.hasGems){
			if(GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
				GameController.GetInstance().AddCurrentGems(rwd.gemQuantity);
			else
				gameDataManager.UpdateGem(rwd.gemQuantity);
		}
		if(rwd.hasCoins){
			if(GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
				GameController.GetInstance().AddCurrentCoins(rwd.coinQuantity);
			else
				gameDataManager.UpdateCurrency(rwd.coinQuantity);
		}
	}

	/// <summary>
	/// Values run consecutively from Run500 at 0. MissionsViewController builds one button for
	/// every value below NONE, so new missions must go before NONE and need cases in both text
	/// switches.
	/// </summary>
	public enum MissionList{
		Run500,
		Coin100,
		Score25K,
		Run1000,
		Run500NoCoin,
		Coin250,
		Score50K,
		StarBonus,
		Run2500,
		Coin500,
		Resurrect,
		BasicPowers,
		Score100K,
		Coin750,
		Ahead,
		Run2500NoTrip,
		Run1000NoCoin,
		Run5000,
		Run5000NoTrip,
		Score250K,
		Resurrect2,
		Coin1000,
		Score500K,
		FullPowers,
		Char2,
		Score1M,
		Coin2500,
		Char3,
		Run10000,
		Coin5000,
		Score2M500K,
		Score5M,
		Run1MNoPowerUp,
		Score100M,
		/// <summary>
		/// Marks the end of the list and also serves as the count; it has no flag, check, title or
		/// description.
		/// </summary>
		NONE
	}
}
