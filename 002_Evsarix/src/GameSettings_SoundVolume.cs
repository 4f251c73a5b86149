/*
 * Shows the saved sound volume each time the slider is enabled and saves every change. IAPBtn
 * reads this setting for its click audio.
 */
using UnityEngine;
using CYNEVEL;

public class GameSettings_SoundVolume : MonoBehaviour {
	
	public UISlider slider;
	
	private GameDataManager gameDataManager;
	
	private void Awake() {
		gameDataManager = GameDataManager.GetInstance();
	}
	
	private void OnEnable() {
		slider.sliderValue = gameDataManager.GetSettingSoundVolume();
	}
	
	private void OnSliderChange(float val) {
		gameDataManager.SetSettingSoundVolume(val);
	}
}
