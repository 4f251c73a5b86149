/*
 * Regenerates energy up to five, one unit per rechargeSec (1080 s by default), keeping the start
 * of the current charge period both in a cached DateTime and in GameDataManager. Start credits
 * energy for the time passed since the stored start, then InvokeRepeating runs updateEnergyCharge
 * once a second. consumeEnergy spends one unit and restarts the timer when spending from full.
 */
using UnityEngine;
using System;
using CYNEVEL;

public class EnergyController : MonoBehaviour 
{
	private static EnergyController _instance;
	
	public float rechargeSec = 1080;
	
	private DateTime _cachedChargeStartTime;
	private int _cachedEnergy;
	
	private GameDataManager gameDataManager;
	
	public static EnergyController GetInstance()
	{
		if(_instance == null)
		{
			Debug.LogError("EnergyController instace == null");
		}
		return _instance;
	}
	
	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance();
		_instance = this;
		
	}
	
	void Start () 
	{
		string chargingTime = gameDataManager.GetEnergyChargeStartTime();
		
		if(!string.IsNullOrEmpty(chargingTime))
		{
			DateTime startCaching = DateTime.Parse(chargingTime);
			
			float diff = (float)(TimeManager.GetCurrentDateTime() - startCaching).TotalSeconds;
			
			// Credits one unit per full rechargeSec elapsed, up to five, and moves the start
			// forward each time so leftover time carries over. With 2000 s elapsed and 1080 per
			// unit, this gives one unit and leaves 920 s into the next period.
			while(gameDataManager.GetEnergy() < 5)
			{
			
				diff -= rechargeSec;
				
				if(diff > 0)
				{
					gameDataManager.UpdateEnergy(1);
					startCaching = startCaching.AddSeconds(rechargeSec);
				}else
				{
					break;
				}
			}
			gameDataManager.SetEnergyChargeStartTime(startCaching.ToString());
			_cachedChargeStartTime = startCaching;
		} else
		{
			DateTime now = TimeManager.GetCurrentDateTime();
			gameDataManager.SetEnergyChargeStartTime(now.ToString());
			_cachedChargeStartTime = now;
		}
		
		_cachedEnergy = gameDataManager.GetEnergy();
		
		InvokeRepeating("updateEnergyCharge", 0, 1);
	}
	
	void Update () 
	{
	}
	
	void updateEnergyCharge()
	{
		if(_cachedEnergy < 5)
		{
			float seconds = 0.0f;
			seconds = getChargeRemainingSeconds();
			
			if(seconds <= 0){
				// Catches up over several periods if needed; the GetEnergy check stops the loop at
				// five because _cachedEnergy is not refreshed here.
				while(seconds < 0 && gameDataManager.GetEnergy() < 5){
					seconds += rechargeSec;
					
					gameDataManager.UpdateEnergy(1);
					_cachedChargeStartTime = _cachedChargeStartTime.AddSeconds(rechargeSec);
					gameDataManager.SetEnergyChargeStartTime(_cachedChargeStartTime.ToString());
				}
			}
		}
	}
	
	public float getChargeRemainingSeconds()
	{
		// Time left in the current period is start plus rechargeSec minus now; a period started
		// 1000 s ago with 1080 gives 80.
		return (float)((_cachedChargeStartTime - TimeManager.GetCurrentDateTime()).TotalSeconds + rechargeSec);
	}
	
	public void consumeEnergy()
	{
		int energy = gameDataManager.GetEnergy();
		
		gameDataManager.UpdateEnergy(-1);
		
		_cachedEnergy = energy - 1;
		
		// Only spending from full restarts the timer; below five, the running period continues.
		if(energy == 5)
		{
			gameDataManager.SetEnergyChargeStartTime(TimeManager.GetCurrentDateTime().ToString());
			_cachedChargeStartTime = TimeManager.GetCurrentDateTime();
		}
	}
}
