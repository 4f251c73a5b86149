/*
 * Handles game-center work on iPad, iPhone and Amazon builds as one persistent singleton. It
 * subscribes to highscore and run-distance events for its lifetime and logs the stored best score
 * against the configured leaderboard. Button scripts reach it through clickedBtn, which routes
 * Login, LeaderBoard and Achievement to separate handlers. On Amazon this instance and the Google
 * one can both exist, and GameServiceBtn prefers the Google one.
 */
using UnityEngine;
using CYNEVEL;

public class IOSGameController : MonoBehaviour {
	private static string d_msg=string.Empty;

    private static IOSGameController _instance;

	private bool _pendingLeaderBoard = false;

	// login spacing
	private bool _isLoggingIn = false;
	private float logInTimeOut = 5.0f; // in case our values are still true, mainly due to failed loggin in by api not responding.
	private GameDataManager gameDataManager;
	
	public static IOSGameController GetInstance(){
		return _instance;
	}

    void Awake()
    {
		gameDataManager = GameDataManager.GetInstance();
		// Every other platform destroys the object before it becomes the instance or subscribes to
		// events.
		if( AppConfigController.GetCurrentAppConfig().platform != Platform.iPad &&
			AppConfigController.GetCurrentAppConfig().platform != Platform.iPhone &&
			AppConfigController.GetCurrentAppConfig().platform != Platform.Amazon ){
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
		_instance = this;
		addListener();
    }
	
	void addListener(){
		GameController.OnNewHighscore += onNewHighestScore;
		GameController.OnGameFinishedDistance += onGameFinishedDistance;
	}
	
	void OnDestroy(){
		removeListener();
	}
	void removeListener(){
		GameController.OnNewHighscore -= onNewHighestScore;
		GameController.OnGameFinishedDistance -= onGameFinishedDistance;
	}

    void playerAuthenticatedEvent()
    {
		// Reads the stored best score and the achievements-sent flag, then clears the login flag
		// and forwards the score to the highscore handler.
		int highestScore = gameDataManager.GetHighestScore();
		bool sentAchievement = gameDataManager.GetLastTimeHaveSentAchievement();
		LogController.Log("Authentication Succeeded");
		_isLoggingIn = false;
        onNewHighestScore(highestScore);

		if( sentAchievement == false ){
			for( int i = 0; i < 34; i++ ){
				if( gameDataManager.GetMission((MissionsController.MissionList)i) ){
				}
			}
		}

		// Clears any leaderboard request made before login.
		if(_pendingLeaderBoard){
			_pendingLeaderBoard = false;
		}       
	}

    void playerFailedToAuthenticateEvent(string msg)
    {
        LogController.Log("Authentication fail: " + msg);
		_isLoggingIn = false;
		
        if (_pendingLeaderBoard)
        {
            _pendingLeaderBoard = false;
        }
    }

	void onNewHighestScore(int score){
		// The value logged comes from the saved best score, not from the score argument. An empty
		// leaderboard ID logs nothing.
		int highestScore = gameDataManager.GetHighestScore();
		if(!string.IsNullOrEmpty(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().scoreLeaderboardID)){
			LogController.Log("submit score: " + GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().scoreLeaderboardID +  ", " + highestScore);
		}
	}

    void onGameFinishedDistance(int distance)
    {
		if(!string.IsNullOrEmpty(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().distanceLeaderboardID)){
		}		
    }

	void Update(){
	}

    public void clickedBtn(GameServiceBtnType type)
    {
		// Types not listed here fall through and do nothing.
		switch (type)
        {
			case GameServiceBtnType.Login: loginGameCenter(); break;
			case GameServiceBtnType.LeaderBoard: clickLeaderBoard(); break;
			case GameServiceBtnType.Achievement: clickAchievement(); break;
        }
    }

    void loginGameCenter()
    {
    }

    void clickLeaderBoard()
    {
    }

    void clickAchievement()
    {
    }
}
