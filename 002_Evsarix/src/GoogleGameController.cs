/*
 * Connects the game to the Play Games services plugin on Android and Amazon builds, as one
 * persistent singleton. It listens for new highscores and finished runs and submits them to the
 * configured leaderboards. It also handles login results: after a successful login it submits the
 * best score, sends mission achievements once, and opens a leaderboard that was requested before
 * login. Button scripts call clickedBtn; a request made while logged out starts a login first. A
 * flag with a timeout in Update stops repeated login calls.
 */
using UnityEngine;
using CYNEVEL;

public class GoogleGameController : MonoBehaviour {
	private static string d_msg=string.Empty;
	private static GoogleGameController _Instance;

	private bool _isAuthenticated = false;
	private bool _pendingLeaderBoard = false;
	private GameDataManager gameDataManager;
	
	// login spacing
	private bool _isLoggingIn = false;
	/// <summary>
	/// Seconds left before a hung login attempt is dropped; Update counts it down and resets it to
	/// 5 when no login is running.
	/// </summary>
	private float logInTimeOut = 5.0f; // in case our values are still true, mainly due to failed loggin in by api not responding.

	void Awake(){
		// The manager is fetched before the platform check, so the field is set even on the
		// instance that is about to be destroyed.
		gameDataManager = GameDataManager.GetInstance();
		if ( (AppConfigController.GetCurrentAppConfig().platform != Platform.Android &&
			  AppConfigController.GetCurrentAppConfig().platform != Platform.Amazon) ){
			// An instance destroyed here still runs OnDestroy, and removing handlers that were
			// never added has no effect.
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
		
		_Instance = this;
		
		addListener();
	}

	public static GoogleGameController GetInstance(){
		return _Instance;
	}
	
	void Update(){
		if( _isLoggingIn ){
			logInTimeOut -= Time.deltaTime;
			// After about 5 seconds without a plugin reply the flag clears, so loginGooglePlus can
			// call authenticate again.
			if( logInTimeOut < 0 ){
				_isLoggingIn = false;
			}
		}else{
			logInTimeOut = 5;
		}
	}

	void addListener(){
		GameController.OnNewHighscore += onNewHighestScore;
		GameController.OnGameFinishedDistance += onGameFinishedDistance;	
		GPGManager.authenticationSucceededEvent += authenticationSucceeded;
		GPGManager.authenticationFailedEvent += authenticationFailed;
	}
	
	void removeListener(){
		GameController.OnNewHighscore -= onNewHighestScore;
		GameController.OnGameFinishedDistance -= onGameFinishedDistance;
		GPGManager.authenticationSucceededEvent -= authenticationSucceeded;
		GPGManager.authenticationFailedEvent -= authenticationFailed;
	}
	
	void OnDestroy(){
		removeListener();
	}

	void authenticationSucceeded(string s){
		_isLoggingIn = false;
		LogController.Log("Authentication succeeded");
		
		_isAuthenticated = true;
		
		// Resubmits the stored best score on every successful login, including scores set while
		// offline.
		onNewHighestScore(gameDataManager.GetHighestScore());
		
		// The persisted flag means achievements are sent in bulk only once. Each completed mission
		// index from 0 to 33 is unlocked only if the scene's achievement list has an entry for it.
		if( !gameDataManager.GetLastTimeHaveSentAchievement() ){
			for( int i = 0; i < 34; i++ ){
				if( gameDataManager.GetMission((MissionsController.MissionList)i) ){
					MissionAchievement achievement = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList.Find(a => a.missionKey == (MissionsController.MissionList)i);
					if( achievement != null ){
						PlayGameServices.unlockAchievement(achievement.missionGoogleKey, true);
					}
				}
			}
			gameDataManager.SetLastTimeHaveSentAchievement(true);
		}

		// _isAuthenticated is set above, so clickLeaderBoard opens the board and does not start
		// another login.
		if(_pendingLeaderBoard){
			_pendingLeaderBoard = false;
			clickLeaderBoard();
		}
	}
	
	void authenticationFailed(string s){
		_isLoggingIn = false;
		LogController.Log("Authentication fail :" + s);
		_isAuthenticated = false;

		// Drops the pending request so a later successful login does not open the leaderboard
		// unasked.
		if(_pendingLeaderBoard){
			_pendingLeaderBoard = false;
		}
	}
	
	void onNewHighestScore(int score){
		// An empty leaderboard ID skips the submission.
		if(!string.IsNullOrEmpty(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().scoreLeaderboardID)){
			PlayGameServices.submitScore(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().scoreLeaderboardID, score);
		}
	}

	void onGameFinishedDistance(int distance){
		if(!string.IsNullOrEmpty(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().distanceLeaderboardID)){
			PlayGameServices.submitScore(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().distanceLeaderboardID, distance);
		}
	}

	public bool isAuthenticated(){
		return _isAuthenticated;
	}
	
	public void clickedBtn(GameServiceBtnType type){
		switch(type){
			case GameServiceBtnType.Login: loginGooglePlus(); break;
			case GameServiceBtnType.LeaderBoard: clickLeaderBoard(); break;
			case GameServiceBtnType.Achievement: clickAchiecement(); break;
		}
	} 
	
	public void clickedBtn(GoogleGameBtnType ggbt){
		switch(ggbt){
			case GoogleGameBtnType.Login: loginGooglePlus(); break;
			case GoogleGameBtnType.LeaderBoard:
				clickLeaderBoard();
				break;
			case GoogleGameBtnType.Achievement: clickAchiecement(); break;
		}
	}
	
	/// <summary>
	/// When logged out, it records the request and logs in; authenticationSucceeded then opens the
	/// board.
	/// </summary>
	void clickLeaderBoard(){
		if(!_isAuthenticated){
			_pendingLeaderBoard = true;
			loginGooglePlus();
			return;
		}
		PlayGameServices.showLeaderboard(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().scoreLeaderboardID);
	}
	
	void clickAchiecement(){
		// No pending flag is set here, so after login the user has to tap again to see
		// achievements.
		if(!_isAuthenticated){
			loginGooglePlus();
			return;
		}
		PlayGameServices.showAchievements();
	}
	
	void loginGooglePlus(){
		// Ignores taps while a login is already in progress or the timeout has not yet passed.
		if(_isLoggingIn){
			return;
		}
		_isLoggingIn = true;
		PlayGameServices.authenticate();
	}

	void logoutGooglePlus(){
	}
}
