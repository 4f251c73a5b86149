/*
 * Holds the GameCharSceneInfo of every build (set in the inspector on an object of the init scene)
 * and hands out the one whose bundleID is the current AppConfig's: the game scene to load, the
 * characters and their prices, the mission rewards and the control scheme. The object is kept
 * across scene loads; a second one (a scene that has its own) removes itself.
 */
global using GameControlType = GameCharSceneSetting.GameControlType;

using UnityEngine;
using System.Collections.Generic;

public class GameCharSceneSetting : MonoBehaviour
{
	// SWIPE takes both gestures and the on-screen buttons; Button and Gesture take only one.
	public enum GameControlType
	{
		SWIPE,
		Button,
		Gesture
	}

	public List<GameCharSceneInfo> gameCharSceneInfos = new List<GameCharSceneInfo>();

	private static GameCharSceneSetting _instance;

	private GameCharSceneInfo _gameCharSceneInfo;
	private Dictionary<string, CharPricingInfo> _pricingMaps;

	public static GameCharSceneSetting GetGameCharSceneSetting()
	{
		if (_instance == null)
		{
			Debug.LogError("GameCharSceneSetting uninitialized");
		}
		return _instance;
	}

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// The info of the current bundle id, or null when no info has it.
	public GameCharSceneInfo getGameCharSceneInfo()
	{
		if (_gameCharSceneInfo == null)
		{
			string bundleID = AppConfigController.GetCurrentAppConfig().bundleID;
			_gameCharSceneInfo = gameCharSceneInfos.Find(item => item.bundleID == bundleID);
			if (_gameCharSceneInfo == null)
			{
				Debug.LogError("GameCharSceneSetting has no GameCharSceneInfo for " + bundleID);
			}
		}
		return _gameCharSceneInfo;
	}

	public GameSeries getGameSeriesType()
	{
		return getGameCharSceneInfo().gameSeries;
	}

	// The reward of a mission, or null when the mission has none.
	public MissionReward getMissionReward(MissionsController.MissionList mission)
	{
		MissionAchievement achievement = getGameCharSceneInfo().missionAchievementList.Find(item => item.missionKey == mission);
		return achievement != null ? achievement.missionReward : null;
	}

	// The charPricing entries by character name.
	public Dictionary<string, CharPricingInfo> PricingMaps
	{
		get
		{
			if (_pricingMaps == null)
			{
				_pricingMaps = new Dictionary<string, CharPricingInfo>();
				foreach (CharPricingInfo info in getGameCharSceneInfo().charPricing)
				{
					_pricingMaps[info.charType] = info;
				}
			}
			return _pricingMaps;
		}
	}

	private CharPricingInfo getCharPricingInfo(string character)
	{
		CharPricingInfo info;
		if (character != null && PricingMaps.TryGetValue(character, out info))
		{
			return info;
		}
		return null;
	}

	// A character without a price entry is sold for coins at 0.
	public CurrencyType getBuyCharCurrencyType(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null ? info.currencyType : CurrencyType.Coin;
	}

	public int getCharPricing(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null ? info.price : 0;
	}

	// Callers int.Parse the gem and store prices, so a missing one reads "0".
	public string getCharGemPricing(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null && !string.IsNullOrEmpty(info.gemPricing) ? info.gemPricing : "0";
	}

	public string getCharIAPPricing(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null && !string.IsNullOrEmpty(info.iapPricing) ? info.iapPricing : "0";
	}

	// The store index of a character sold in the store; empty when it is not.
	public string getPurchaseCharIAPIndex(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null ? info.iapIndex : string.Empty;
	}

	// The store product that unlocks a character; productIdToChar is its inverse.
	public string charToPackageId(string character)
	{
		CharPricingInfo info = getCharPricingInfo(character);
		return info != null ? info.productId : string.Empty;
	}

	// The character a store product unlocks, or null when none does.
	public string productIdToChar(string productId)
	{
		foreach (CharPricingInfo info in PricingMaps.Values)
		{
			if (!string.IsNullOrEmpty(info.productId) && info.productId == productId)
			{
				return info.charType;
			}
		}
		return null;
	}
}
