/*
 * Shows the saved swipe sensitivity each time the slider is enabled and saves every change.
 * InputController reads this setting in init.
 */
using UnityEngine;
using CYNEVEL;

public class GameSettings_Sensitivity : MonoBehaviour {
	public UISlider slider;
	
	private GameDataManager gameDataManager;

	private void Awake() {
		gameDataManager = GameDataManager.GetInstance();
	}

	private void OnEnable() {
		slider.sliderValue = gameDataManager.GetSettingSensitivity();
	}

	private void OnSliderChange(float val) {
		gameDataManager.SetSettingSensitivity(val);
	}
}
