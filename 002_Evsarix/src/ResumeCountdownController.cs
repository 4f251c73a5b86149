/*
 * Runs a second-by-second countdown when enabled during the resumeCountDown state, then unpauses.
 * OnEnable shows startSeconds and starts timing. Update subtracts frame time; each time the
 * whole-second value drops, it updates the label, replays every tween and plays the sound. With
 * startSeconds 3, the label shows 3, then 2 once under two seconds remain, then 1, and it hides
 * once the time goes below zero.
 */
using UnityEngine;

public class ResumeCountdownController : MonoBehaviour {
	public UITweener[] countDownTweens;
	public UILabel countDownLabel;
	public int startSeconds;
	private int currentSeconds;
	private float currentDelta;

	private bool countDownActive;

	public string sfx = "ui_on_off_items";
	void Awake() {
	
	}

	void OnDestroy() {
	}
	void Update() {
		if(countDownActive) {
			currentDelta -= Time.deltaTime;
			if(currentDelta < 0) {
				countDownLabel.gameObject.SetActive(false);
				// Unpause is sent only if the state is still resumeCountDown when time runs out.
				if(GameController.GetInstance().currentGameState == GameController.gameState.resumeCountDown) {
					GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.Unpause);
				}
				countDownActive = false;
			} else {
				if((int)(currentDelta + 1) < currentSeconds) {
					currentSeconds = (int)(currentDelta + 1);
					countDownLabel.text = currentSeconds.ToString();
					for(int i = 0; i < countDownTweens.Length; i ++) {
						countDownTweens[i].Reset ();
						countDownTweens[i].Play (true);
					}
					AudioController.GetInstance().uiAudio.PlayOneShot(AudioContainer.getAudioClip(sfx));
				}
			}
		}
	}
	
	void OnEnable() {
		countDownLabel.gameObject.SetActive(false);
		countDownActive = false;
		
		if(GameController.GetInstance().currentGameState == GameController.gameState.resumeCountDown) {
			countDownLabel.gameObject.SetActive(true);
			currentDelta = startSeconds - 0.001f;
			currentSeconds = startSeconds;
			countDownActive = true;
			countDownLabel.text = currentSeconds.ToString();
			
			for(int i = 0; i < countDownTweens.Length; i ++) {
				countDownTweens[i].Reset ();
				countDownTweens[i].Play (true);
			}
			AudioController.GetInstance().uiAudio.PlayOneShot(AudioContainer.getAudioClip(sfx));
		}
	
	}
	
}
