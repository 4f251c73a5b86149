/*
 * This fills the pause panel on every enable with the current run's coins, score, distance and
 * multiplier from GameDataManager, written unpadded into whichever labels are assigned. The saved
 * bests and the currency are fetched too but only logged. The values do not change while the panel
 * stays open.
 */
using UnityEngine;
using CYNEVEL;
public class UIPausedController : MonoBehaviour {
	public UILabel currentScoreLabel;
	public UILabel currentDistanceLabel;
	public UILabel currentCoinsLabel;
	public UILabel currentMultiplierLabel;
	private GameDataManager gameDataManager;

	void Awake () 
	{
		// Awake runs before the first OnEnable, so gameDataManager is ready when UpdateInfo is
		// called.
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
	/// Each value is read fresh on every pause, giving whatever the game last stored. Unlike the
	/// game-over panel, this panel has no highest-score or currency label.
	/// </summary>
	void UpdateInfo()
	{
		int mostCoins = gameDataManager.GetMostCoins ();
		int highestScore = gameDataManager.GetHighestScore ();
		int longestRun = gameDataManager.GetLongestRun ();
		int highestMultiplier = gameDataManager.getHighestMultiplier ();
		int currentCurrency = gameDataManager.GetCurrency ();
		
		int currentCoins = gameDataManager.GetCurrentCoins ();
		int currentScore = gameDataManager.GetCurrentScore ();
		int currentDistanceRun = gameDataManager.GetCurrentDistanceRun ();
		int currentMultiplier = gameDataManager.GetCurrentMultiplier ();
		
		Debug.Log ("[UIPausedController] mostCoins " + mostCoins);
		Debug.Log ("[UIPausedController] highestScore " + highestScore);
		Debug.Log ("[UIPausedController] longestRun " + longestRun);
		Debug.Log ("[UIPausedController] highestMultiplier " + highestMultiplier);
		Debug.Log ("[UIPausedController] currentCurrency " + currentCurrency);
		Debug.Log ("[UIPausedController] currentCoins " + currentCoins);
		Debug.Log ("[UIPausedController] currentScore " + currentScore);
		Debug.Log ("[UIPausedController] currentDistanceRun " + currentDistanceRun);
		Debug.Log ("[UIPausedController] currentMultiplier " + currentMultiplier);

		UpdateCurrentCoinsLabel (currentCoins);
		UpdateCurrentScoreLabel (currentScore);
		UpdateCurrentDistanceLabel (currentDistanceRun);
		UpdateCurrentMultiplierLabel (currentMultiplier);
	}


	/// <summary>
	/// A label left unassigned in the Inspector is skipped, so the panel can show any subset of the
	/// four values.
	/// </summary>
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
