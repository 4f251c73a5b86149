/*
 * Boot-scene controller that logs the session start, initialises save data and then loads the
 * configured game scene asynchronously, showing progress as a percentage. Awake stores the
 * component as a static instance and keeps it across scene loads, so it can still receive dialog
 * clicks afterwards. Start runs BeginLoadScene, which waits two fixed updates, starts
 * StartLoadScene and then subscribes onDialogClicked to dialog events.
 */
using UnityEngine;
using System.Collections;
using CYNEVEL;
public class InitController : MonoBehaviour {

    private GameDataManager gameDataManager;
	
	private static InitController _instance;
	
	private bool showNewVersionDialog;
	
	// Panels
	public object newAppVersion;
	
	// Scene Loading
    AsyncOperation async;

    // Loading progress
    public UILabel progressLabel;

    public static InitController GetInstance()
	{
		return _instance;
	}

	void Awake ()
	{
		gameDataManager = GameDataManager.GetInstance();
		// The static instance is overwritten without a check, so GetInstance returns whichever
		// InitController woke last.
		_instance = this;
		DontDestroyOnLoad(this);
	}

    void Start () {
        FlurryController.LogEvent("Game - Session Start");

        if (AppConfigController.GetCurrentAppConfig().platform == Platform.IOS)
		{
		}

        // Setup game data
        gameDataManager.InitSaves();

        // Begin load game scene
        StartCoroutine("BeginLoadScene");
    }


    #region Airpush popup
    public void OnGoToAppStore ()
	{
	}
    #endregion

    #region dialog 
	/// <summary>
	/// The message is compared with the localized "Update Now" text, so the match follows the
	/// active language.
	/// </summary>
	public void onDialogClicked(string msg) {
        Localization localization = Localization.instance;
        if (msg == localization.Get("Update Now")) {
            this.OnGoToAppStore();
        }
    }
	#endregion


	#region Amazon Game Circle
	/// <summary>
	/// The Game Circle handlers below only log the service, score and achievement results and
	/// change no state.
	/// </summary>
	void amazonServiceReadyHandler() {
		LogController.Log("Amazon Game Circle Service Ready");
	}
	
	
	void amazonServiceNotReadyHandler(string error) {
		LogController.Log("Amazon Game Circle Service Not Ready: " + error);
	}
	
	
	void amazonSubmitScoreSucceeded(string leaderboardId) {
		LogController.Log("Amazon Game Circle Submit Score Succeed: " + leaderboardId);
	}
	
	
	void amazonSubmitScoreFailed(string leaderboardId, string error) {
		LogController.Log("Amazon Game Circle Submit Score Failed: " + leaderboardId + ", error : " + error);
	}
	
	
	void amazonUpdateAchievementSucceeded(string achievementId) {
		LogController.Log("Amazon Game Circle Achievement Succeed: " + achievementId);
	}
	
	
	void amazonUpdateAchievementFailed(string achievementId, string error) {
		LogController.Log("Amazon Game Circle Achievement Failed: " + achievementId + ", error: " + error);
	}
	#endregion
	
	
	// Load the game scene
	
	#region Used Coroutine
	IEnumerator BeginLoadScene () {
		// wait for the next fixed update.
		yield return new WaitForFixedUpdate();
		
		if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices) {

		}
		
		yield return new WaitForFixedUpdate();
		// StartLoadScene is not awaited, so the dialog handler is subscribed in the same step that
		// the load begins.
		StartCoroutine("StartLoadScene");
		
		DialogController.OnDialogClicked += onDialogClicked;
		
	}
	
	IEnumerator StartLoadScene () {
        string toGameScene = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameScene;

        async = Application.LoadLevelAsync(toGameScene);
        yield return async;
	}
    #endregion
    void Update() {
        if (async != null) {
            // Progress runs from 0 to 1, so 0.5 is shown as "50.00%".
            progressLabel.text = (async.progress * 100).ToString("0.00") + "%";
        }
      
    }
	
	
    /// <summary>
    /// Editor context-menu action that deletes every PlayerPrefs key.
    /// </summary>
    [ContextMenu("Delete All Saves")]
    private void ResetAll() {
        PlayerPrefs.DeleteAll();
    }
}
