/*
 * Runs a whole-second countdown while the game waits for a continue decision, showing each number
 * on a label with replayed tweens and a sound. OnEnable starts it only in the askForContinue
 * state. Update counts currentDelta down and, once it drops below zero, plays the game-over sound
 * and raises the MissionReport event if that state still holds. Menu view events freeze the count
 * while any view is on top, and resume it with extra time once none remain.
 */
using UnityEngine;
using CYNEVEL;
using ExtensionMethods;

public class CountdownController : MonoBehaviour {
	public UITweener[] countDownTweens;
	public UILabel countDownLabel;
	public int startSeconds;
	/// <summary>
	/// The number currently on the label; a tick happens when (int)currentDelta falls below it.
	/// </summary>
	int currentSeconds;
	private float currentDelta;
	private bool countDownActive;
	private GameDataManager gameDataManager;
	public string sfx = "ui_on_off_items";
	public string gameoverSfx = "game_hit_obstacle";

	public float switchViewTimeWindow = 3f;

	void Awake()
	{
		this.gameDataManager = GameDataManager.GetInstance();
		MenuController.OnViewAdded += HandleMenuControllerOnViewAdded;
		MenuController.OnViewRemoved	+= HandleMenuControllerOnViewRemoved;
	}

	void OnDestroy()
	{
		MenuController.OnViewAdded -= HandleMenuControllerOnViewAdded;
		MenuController.OnViewRemoved	-= HandleMenuControllerOnViewRemoved;
	}

	void HandleMenuControllerOnViewAdded (UIViewType obj)
	{
		// Any view opened on top freezes the count, and currentDelta keeps its value.
		if(MenuController.GetInstance().GetTopView() != UIViewType.None)
			this.countDownActive = false;
	}

	void HandleMenuControllerOnViewRemoved (UIViewType obj)
	{
		if(MenuController.GetInstance().GetTopView() == UIViewType.None &&
		   GameController.GetInstance().currentGameState == GameController.gameState.askForContinue)
		{
			this.countDownActive = true;
			// The label is not raised: with 2 shown and delta 2.5, delta becomes 5.5 and 2 stays
			// on screen for about 3.5 seconds.
			this.currentDelta += this.switchViewTimeWindow;
		}
	}

	void Update()
	{
		if(countDownActive)
		{
			currentDelta -= Time.deltaTime;
			// Values from 0 up to 1 truncate to 0, so "0" is shown for about a second before this
			// branch ends the countdown.
			if(currentDelta < 0)
			{
				countDownLabel.gameObject.SetActive(false);
				
				if(GameController.GetInstance().currentGameState == GameController.gameState.askForContinue)
				{
					AudioController.GetInstance().uiAudio.volume = gameDataManager.GetSettingSoundVolume();
					AudioController.GetInstance().uiAudio.PlayOneShot(AudioContainer.getAudioClip(gameoverSfx));
					GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.MissionReport);
				}
				countDownActive = false;
			}
			else if((int)currentDelta < currentSeconds)
			{
				currentSeconds = (int)currentDelta;
				countDownLabel.text = currentSeconds.ToString();
				for(int i=0;i<this.countDownTweens.Length;++i)
				{
					this.countDownTweens[i].Reset();
					this.countDownTweens[i].Play(true);
				}
				AudioController.GetInstance().uiAudio.volume = gameDataManager.GetSettingSoundVolume();
				AudioController.GetInstance().uiAudio.PlayOneShot(AudioContainer.getAudioClip(this.sfx));
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			this.SkipOnce();
		}
	}

	void OnEnable()
	{
		this.countDownLabel.gameObject.SetActive(false);
		this.countDownActive = false;
		if(GameController.GetInstance().currentGameState == GameController.gameState.askForContinue)
		{
			this.countDownLabel.gameObject.SetActive(true);
			// The 0.999 keeps the start number on screen for almost a full second, e.g. 5 gives
			// 5.999, and 4 appears once it drops below 5.
			this.currentDelta = this.startSeconds + 0.999f;
			currentSeconds = this.startSeconds;
			this.countDownActive = true;

			this.countDownLabel.text = this.currentSeconds.ToString();
			for(int i=0;i<this.countDownTweens.Length;++i)
			{
				this.countDownTweens[i].Reset();
				this.countDownTweens[i].Play(true);
			}

			AudioController.GetInstance().uiAudio.PlayOneShot(AudioContainer.getAudioClip(this.sfx));
		}
	}

	void SkipOnce()
	{
		if(this.countDownActive)
		{
			if(this.currentDelta > 0)
			{
				// Drops just under the shown number so the next Update ticks at once, e.g. showing
				// 3 gives 2.99 and then 2; showing 0 ends the countdown.
				this.currentDelta = this.currentSeconds - 0.01f;
			}
		}
	}

	void OnClick()
	{
		this.currentDelta--;
	}
		
}
