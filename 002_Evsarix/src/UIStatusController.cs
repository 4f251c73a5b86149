/*
 * This drives the in-run status bar. In Start it subscribes to GameController's static distance,
 * score, coin and new-highscore events, and each event writes its value into a label with fixed
 * zero padding. The saved best score is shown once at start. The listeners are removed in
 * OnDestroy because the static events would otherwise keep calling this object's handlers.
 */
using UnityEngine;
using CYNEVEL;
public class UIStatusController : MonoBehaviour {

	public UILabel distanceLabel;
	public UILabel scoreLabel;
	public UILabel coinLabel;
	public UILabel topScoreLabel;

	private GameDataManager gameDataManager;

	void Awake () 
	{
		gameDataManager = GameDataManager.GetInstance ();
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("[UIStatusController] Start  ");
		AddEventListener ();
		int highestScore = gameDataManager.GetHighestScore ();
		UpdateTopScore(highestScore);
	}

	void OnDestroy() {
		RemoveListener ();
	}

	void AddEventListener () {
		Debug.Log ("[UIStatusController] AddEventListener  ");
		GameController.OnDistanceChanged += OnDistanceChanged;
		GameController.OnScoreChanged += OnScoreChanged;
		GameController.OnCoinsChanged += OnCoinsChanged;
		
		GameController.OnNewHighscore += OnNewHighscore;
	}

	void RemoveListener()
	{
		GameController.OnDistanceChanged -= OnDistanceChanged;
		GameController.OnScoreChanged -= OnScoreChanged;
		GameController.OnCoinsChanged -= OnCoinsChanged;
		
		GameController.OnNewHighscore -= OnNewHighscore;
	}


	void UpdateTopScore (int val) {
		if(topScoreLabel != null) {
			// D4 pads to at least four digits: 57 shows as 0057, while 12345 keeps all five
			// digits.
			topScoreLabel.text = string.Format ("{0:D4}" , val);
		}
	}

	void OnDistanceChanged (int val) {
		if(distanceLabel != null) {
			// D7 pads to seven digits and adds a metre suffix, so 250 shows as 0000250m.
			distanceLabel.text = string.Format ("{0:D7}m" , val);
		}
	}
	void OnScoreChanged (int val) {
		if(scoreLabel != null) {
			// D8 pads the score to eight digits, so 1500 shows as 00001500.
			scoreLabel.text = string.Format ("{0:D8}" , val);
		}
	}

	void OnCoinsChanged (int val) {
		if(coinLabel != null) {
			coinLabel.text = string.Format ("{0:D4}" , val);
		}
	}

	/// <summary>
	/// The top-score label keeps the saved best from Start until this event fires during the run.
	/// </summary>
	void OnNewHighscore (int val) {

		Debug.Log (" OnNewHighscore val " + val);
		UpdateTopScore (val);
	}
}
