/*
 * Button that plays a click sound, logs an analytics event and starts the leaderboard controller
 * with its GetScore follow-up action. OnEnable reloads the clip and the sound volume each time the
 * button is enabled.
 */
using UnityEngine;
using CYNEVEL;

public class FacebookBtn : MonoBehaviour {
	private AudioClip audioActivate;
	private GameDataManager gameDataManager;

	void Awake() {
		gameDataManager = GameDataManager.GetInstance();
	}

	void OnEnable () {
		this.audioActivate = AudioContainer.getAudioClip("generic");

		gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
		audio.clip = audioActivate;
	}
	
	void OnClick(){
		if (audio.clip != null){
			audio.Play();
		}

        FlurryController.LogEvent("@ Login Facebook From Facebook Ranking List");
        FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.GetScore);
	}
}
