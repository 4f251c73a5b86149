/*
 * Drives the in-game stamina bar, its low-stamina alert and the stamina pickup effects. Stamina
 * change events set how fast the alert pulses and which warning sound plays. A stamina pickup
 * sends a fly-off sprite from the pickup's place on screen toward the bar, and sets a flag that
 * freezes the bar until startSliderAnimation clears it. That method then eases the bar over
 * duration seconds from its old value to the current stamina fraction, while the star particles
 * emit. Update does this only while the game state is playing.
 */
using UnityEngine;
	using System.Collections.Generic;
	using CYNEVEL;
	public class StaminaBar : MonoBehaviour
	{	

		public TweenScale alertScale;
		public float alertStartPercentage;
		public float alertStartDuration;
		public float alertEndDuration;
		public string alertSound;
		public string alertSound2;

		

		public UISlider slider;
		public AnimationCurve curve;
		public float duration;

		private float _currentDuration;
		private float _startSliderPos;
		private bool _readySliderAnimation;

		//fly off
		public Camera ui_GAME_Camera;
		/// <summary>
		/// flyOff, flyOffTweenColor, flyOffStart and flyOffEnd are read at the same index, so each
		/// of the other lists needs at least flyOff.Count entries.
		/// </summary>
		public List<TweenTransform> flyOff;
		public List<TweenColor> flyOffTweenColor;
		public List<UIButtonTween> flyOffButtonTween;
		public List<Transform> flyOffStart;
		public List<Transform> flyOffEnd;
		public Transform flyOffDest;
		private int _flyOffIndex;

		private Vector3 _flyOffDestPos;

		//particle
		public ParticleSystem ps_SliderBarStar;
		public ParticleSystem ps_SliderBarStarLayout;
		float staminaSliderBarEffTimeRemain = 0;

		public TweenScale addEff;

		private GameDataManager gameDataManager;

		void Awake()
		{
			gameDataManager = GameDataManager.GetInstance ();
			
			// These are static events, so OnDestroy removes each handler to keep a destroyed bar
			// from being called.
			GameController.OnStaminaChanged += HandleGameControllerOnStaminaChanged;
			GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;

			PowerupsController.PowerupEvent += powerupEvent;
		}

		void OnDestroy()
		{
			GameController.OnStaminaChanged -= HandleGameControllerOnStaminaChanged;
			GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
			PowerupsController.PowerupEvent -= powerupEvent;
		}

		void HandleGameControllerOnGameStateChanged (GameController.gameState oldState, GameController.gameState currentState)
		{
			if (currentState == GameController.gameState.playing)
			{
				// Entering the playing state updates the alert from the current stamina before any
				// stamina change arrives.
				HandleGameControllerOnStaminaChanged(GameController.GetInstance()._CurrentStamina);
			}
		}

		void HandleGameControllerOnStaminaChanged (float stamina)
		{
			// The alert is on while stamina is below alertStartPercentage percent of
			// staminaPerGame.
			if (stamina / GlobalSettings.GetInstance().staminaPerGame < (alertStartPercentage / 100))
			{
				alertScale.gameObject.SetActive(true);
				// The pulse duration moves in a straight line from alertEndDuration at zero
				// stamina to alertStartDuration at the threshold. For example, with staminaPerGame
				// 100, a 30 percent threshold, start 1.0 and end 0.2, stamina 15 gives 0.2 + 0.8 ×
				// 15/30 = 0.6.
				alertScale.duration = alertEndDuration + ((alertStartDuration - alertEndDuration)*stamina/((alertStartPercentage/100)*GlobalSettings.GetInstance().staminaPerGame));
				//play sound
				if (stamina / GlobalSettings.GetInstance().staminaPerGame < (alertStartPercentage / 100)*0.33f)
				{
					// The more urgent sound plays below a third of the threshold. A clip only
					// restarts when nothing is playing or a different clip is loaded, so repeated
					// changes don't restart the same sound.
					if (!audio.isPlaying || audio.clip.name != alertSound2)
					{
						audio.Stop();		
						audio.volume = gameDataManager.GetSettingSoundVolume ();
						audio.clip = AudioContainer.getAudioClip(alertSound2);
						audio.Play ();
					}
				}
				else
				{
					if (!audio.isPlaying || audio.clip.name != alertSound)
					{
						audio.Stop();
						audio.volume = gameDataManager.GetSettingSoundVolume ();
						audio.clip = AudioContainer.getAudioClip(alertSound);
						audio.Play ();
					}
				}
			}
			else
			{
				alertScale.gameObject.SetActive(false);
				if (audio.isPlaying)
				{
					audio.Stop();		
				}
			}
		}

		void powerupEvent (PowerupsController.PowerupType powerupType, Vector3 worldPos, float val)
		{
			if (powerupType != PowerupsController.PowerupType.Stamina)
			{
				return;
			}

			_readySliderAnimation = true;

			// The pickup's world position is projected to the screen with the main camera, then
			// back into the UI camera's world, with depth set to 0.
			Vector3 flyStartPos = Camera.main.WorldToScreenPoint (worldPos);
			flyStartPos.z = 0;
			Vector3 flyStartPosWorld = ui_GAME_Camera.ScreenToWorldPoint (flyStartPos);
			// The index moves on before use, so the first pickup uses slot 1 and then wraps. With
			// three slots the order is 1, 2, 0, 1.
			_flyOffIndex++;
			if (_flyOffIndex == flyOff.Count)
			{
				_flyOffIndex = 0;
			}

			flyOff[_flyOffIndex].transform.position = flyStartPosWorld;
			flyOff[_flyOffIndex].transform.localScale = flyOffStart[_flyOffIndex].transform.localScale;
			flyOffStart[_flyOffIndex].position = flyStartPosWorld;
			
			flyOff[_flyOffIndex].Reset();
			flyOffTweenColor[_flyOffIndex].Reset();
			flyOff[_flyOffIndex].Play (true);
			flyOffTweenColor[_flyOffIndex].Play (true);
			
		}

		void sliderBarEffChecking()
		{
			if (staminaSliderBarEffTimeRemain>0)
			{
				staminaSliderBarEffTimeRemain-=Time.deltaTime;
				// Stars emit at 5 per second until the countdown set by startSliderAnimation runs
				// out, then stop.
				ps_SliderBarStarLayout.emissionRate=5;
				ps_SliderBarStar.emissionRate=5;
			}
			else
			{
				ps_SliderBarStarLayout.emissionRate=0;
				ps_SliderBarStar.emissionRate=0;
			}
		}

		void startSliderAnimation()
		{
			staminaSliderBarEffTimeRemain = duration;
			_readySliderAnimation = false;
			// The ease starts from wherever the bar is shown now, not from the stamina before the
			// pickup.
			_startSliderPos = slider.sliderValue;
			_currentDuration = duration;
			UITweener[] twns = addEff.GetComponents<UITweener>();
			// Each tweener on addEff is reset and played forward again, so the add effect restarts
			// from its beginning on every pickup.
			foreach(UITweener twn in twns)
			{	
				twn.Play (true);
				twn.Reset();
				twn.Play (true);
			}
		}

		void Start ()
		{
			for (int i=0; i<flyOff.Count; i++)
			{
				// Each end point is moved to the destination's position once at start.
				flyOffEnd[i].position = flyOffDest.position;
			}
		}

		void Update ()
		{
			if (GameController.GetInstance().currentGameState != GameController.gameState.playing)
				return;

			sliderBarEffChecking();
			for (int i=0; i<flyOff.Count; ++i)
			{
			}
			// While a pickup's animation is pending, the bar is left frozen until
			// startSliderAnimation clears the flag.
			if (!_readySliderAnimation)
			{
				if (_currentDuration > 0)
				{
					_currentDuration -= Time.deltaTime;
					// The bar eases along the curve by elapsed time over duration. For example,
					// with duration 0.5 and 0.25 elapsed, start 0.4 and target 0.7, the value is
					// 0.4 + curve(0.5) × 0.3.
					slider.sliderValue = _startSliderPos + curve.Evaluate((duration - _currentDuration)/duration) * (GameController.GetInstance()._CurrentStamina / GlobalSettings.GetInstance().staminaPerGame - _startSliderPos);
				}
				else
				{
					// Once the ease is done, the bar follows the stamina fraction directly on
					// every frame.
					slider.sliderValue = GameController.GetInstance()._CurrentStamina / GlobalSettings.GetInstance().staminaPerGame;
				}
			}
		}

	}
