/*
 * Holds a PromotionClass as a public serialized field, so its lists can be filled in the
 * Inspector, and caches the GameDataManager singleton in Awake for use by its private helpers.
 */
using UnityEngine;
using SimpleJSON;
using System;
using CYNEVEL;

public class PromotionController : MonoBehaviour {

	public PromotionClass PromotionClassList = new PromotionClass();
	
	private GameDataManager gameDataManager;
	
	// Use this for initialization
	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance();
		
	}

	private void genPromotion ()
	{
		// Integer Random.Range excludes 3, so rand is 0, 1 or 2.
		int rand = UnityEngine.Random.Range (0, 3);
		
		switch (rand)
		{
			case 0:
				//promote char
				break;
			case 1:
				break;
			case 2:
				//promote store
				break;
		}
	}
	
	private void promoteCharType ()
	{
		string nextCollectStampTime = gameDataManager.GetNextCollectStampTime();
		// DateTime.Parse throws FormatException if the stored stamp cannot be parsed as a date.
		TimeSpan ts = DateTime.Parse(nextCollectStampTime) - TimeManager.GetCurrentDateTime();
		// A non-negative difference means the next collection time has not yet passed.
		float difference = (float)ts.TotalSeconds;
		if(difference >= 0)
		{
			
		}
	}
	
	private void promotePowerUpType ()
	{
		int rand = UnityEngine.Random.Range (0, 2);
		
		switch (rand)
		{
			case 0:
				break;
			case 1:
				break;
		}
	}
	
	private void promoteIAPType ()
	{
		int rand = UnityEngine.Random.Range (0, 5);
	}
}
