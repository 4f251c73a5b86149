/*
 * Binds a slider to the saved music volume. On enable it shows the stored value and applies it to
 * the preview player. On change it saves the value and sets both volumes, plus the audio
 * controller's second track when that controller exists.
 */
using UnityEngine;
using CYNEVEL;

public class GameSettings_MusicVolume : MonoBehaviour {
	public UISlider slider;
	public AudioSource musicPlayer;
	
	private GameDataManager gameDataManager;

	private void Awake() {
		gameDataManager = GameDataManager.GetInstance();
	}

	private void OnEnable() {
		slider.sliderValue = gameDataManager.GetSettingMusicVolume();
		musicPlayer.volume = slider.sliderValue;
	}

	private void OnSliderChange(float val) {
		if (AudioController.GetInstance()) {
			AudioController.GetInstance().secondAudioTrack.volume = val;
		}
		gameDataManager.SetSettingMusicVolume(val);
		musicPlayer.volume = val;
	}
}
