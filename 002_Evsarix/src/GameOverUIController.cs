/*
 * This fills the game-over panel each time it becomes active. It reads the last run's figures and
 * the saved bests from the shared GameDataManager and writes coins, currency, score, distance,
 * multiplier and the highest score into NGUI labels as plain integers. Values are read once per
 * enable, so changes made while the panel stays open do not show until it is enabled again. Any
 * label not assigned in the Inspector is skipped.
 */
using UnityEngine;
using CYNEVEL;
public class GameOverUIController : MonoBehaviour {
	public UILabel highestScoreLabel;
	public UILabel currentCurrencyLabel;
	public UILabel currentCoinsLabel;
	public UILabel currentScoreLabel;
	public UILabel currentDistanceLabel;
	public UILabel currentMultiplierLabel;
	private GameDataManager gameDataManager;

	/// <summary>
	/// Unity runs Awake before the first OnEnable, so gameDataManager is set by the time UpdateInfo
	/// runs.
	/// </summary>
	void Awake () 
	{
		gameDataManager = GameDataManager.GetInstance ();
	}


	void OnEnable()
	{
		UpdateInfo ();
	}

	void OnDisable()
	{

	}
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Most coins, longest run and highest multiplier are only logged here. Among the saved bests,
	/// only the highest score has a label on this panel.
	/// </summary>
	void UpdateInfo()
	{
		int mostCoins = gameDataManager.GetMostCoins();
		int highestScore = gameDataManager.GetHighestScore();
		int longestRun = gameDataManager.GetLongestRun();
		int highestMultiplier = gameDataManager.getHighestMultiplier ();
		int currentCurrency = gameDataManager.GetCurrency ();
		
		int currentCoins = gameDataManager.GetCurrentCoins ();
		int currentScore = gameDataManager.GetCurrentScore ();
		int currentDistanceRun = gameDataManager.GetCurrentDistanceRun ();
		int currentMultiplier = gameDataManager.GetCurrentMultiplier ();
		
		Debug.Log ("[GameOverUIController] mostCoins " + mostCoins);
		Debug.Log ("[GameOverUIController] highestScore " + highestScore);
		Debug.Log ("[GameOverUIController] longestRun " + longestRun);
		Debug.Log ("[GameOverUIController] highestMultiplier " + highestMultiplier);
		Debug.Log ("[GameOverUIController] currentCurrency " + currentCurrency);
		Debug.Log ("[GameOverUIController] currentCoins " + currentCoins);
		Debug.Log ("[GameOverUIController] currentScore " + currentScore);
		Debug.Log ("[GameOverUIController] currentDistanceRun " + currentDistanceRun);
		Debug.Log ("[GameOverUIController] currentMultiplier " + currentMultiplier);
		
		UpdateHighestScoreLabel (highestScore);
		
		UpdateCurrentCoinsLabel (currentCoins);
		UpdateCurrentCurrencyLabel (currentCurrency);
		UpdateCurrentScoreLabel (currentScore);
		UpdateCurrentDistanceLabel (currentDistanceRun);
		UpdateCurrentMultiplierLabel (currentMultiplier);
	}


	void UpdateHighestScoreLabel(int val)
	{
		if(highestScoreLabel != null)
		{
			// The {0} format adds no padding, so 1234 shows as 1234, unlike the zero-padded labels
			// shown during a run.
			highestScoreLabel.text = string.Format ("{0}" , val);
		}
	}

	void UpdateCurrentCurrencyLabel(int val)
	{
		if(currentCurrencyLabel != null)
		{
			currentCurrencyLabel.text = string.Format ("{0}" , val);
		}
	}
	void UpdateCurrentCoinsLabel(int val)
	{
		if(currentCoinsLabel != null)
		{
			currentCoinsLabel.text = string.Format ("{0}" , val);
		}
	}
	void UpdateCurrentScoreLabel(int val)
	{
		if(currentScoreLabel != null)
		{
			currentScoreLabel.text = string.Format ("{0}" , val);
		}
	}
	void UpdateCurrentDistanceLabel(int val)
	{
		if(currentDistanceLabel != null)
		{
			currentDistanceLabel.text = string.Format ("{0}" , val);
		}
	}
	void UpdateCurrentMultiplierLabel(int val)
	{
		if(currentMultiplierLabel != null)
		{
			currentMultiplierLabel.text = string.Format ("{0}" , val);
		}
	}
}
