/*
 * Describes one game's setup as serializable data: what the player owns at the start, which scene
 * runs, what chars, consumables, powerups, utilities and upgrades cost, and which achievements,
 * leaderboards, languages and social services apply. The nested mapping classes are plain records.
 * PowerupMapping and UpgradeMapping add a Find that looks up the cost entry for a type and level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//! Serializable class for game char scene info
[Serializable]
public class GameCharSceneInfo {

	public string bundleID;
	public GameSeries gameSeries;
	
	//! Unlock char from beginning
	public string ownedChar;

	//! The scene to be played 
	public string gameScene;

	//! char price
	public List<CharPricingInfo> charPricing;
	
	public GameControlType gameControlType;

	//! achievements
	public List<MissionAchievement> missionAchievementList;
	
	//! leaderboard
	public string scoreLeaderboardID;
	public string distanceLeaderboardID;
	
	//! multi-language
	public TextAsset [] language;
	
	//! continue
	public bool canContinue;
	public bool continueByVideo;
	public int maxContinueTimes = -1;
	
	//! social
	public bool canGooglePlayServices;
	public bool hasFacebook;
	public bool hasAmazonGameCircle;
	
	//! iap, coins, gems
	public ConsumablePackageMapping [] consumablePackageMappings;

	//! powerups
	public PowerupMapping [] powerupMappings;

	//! utilities
	public UtilMapping [] utilMappings;

	//! daily reward
	public DailyRewardMapping[] dailyRewardMappings;
}

//! char price
[Serializable]
public class CharPricingInfo
{
	public string charType;
	public CurrencyType currencyType;
	/// <summary>
	/// Amount charged in currencyType.
	/// </summary>
	public int price;
	
	public string iapIndex;
	public string productId;
	
	public string iapPricing;
	public string gemPricing;

	/// <summary>
	/// Per-char upgrade costs, looked up with UpgradeMapping.Find.
	/// </summary>
	public UpgradeMapping[] upgradeMappings;
}

//! mission
[Serializable]
public class MissionAchievement 
{
	public MissionsController.MissionList missionKey;
	public string missionGoogleKey;
	public MissionReward missionReward;
}

//! consumable
//! mapping of package name and its type and quantity
[Serializable]
public class ConsumablePackageMapping
{
	public string packageName;
	public CurrencyType type;
	public int quantity;
	public string priceWithCurrency;

	public ConsumablePackageMapping() {}

	public ConsumablePackageMapping( string _name, CurrencyType _type, int _quantity, string _priceWithCurrency = "" ) {
		packageName = _name;
		type = _type;
		quantity = _quantity;
		priceWithCurrency = _priceWithCurrency;
	}
}

//! powerups
//! mapping of powerup type and level to its currency and cost
[Serializable]
public class PowerupMapping {
	public PowerupsController.PowerupType type;
	public int level;
	public CurrencyType currency;
	public int cost;

	public PowerupMapping() {}

	public PowerupMapping( PowerupsController.PowerupType _type, int _level, CurrencyType _currency, int _cost) {
		type = _type;
		level = _level;
		currency = _currency;
		cost = _cost;
	}

	/// <summary>
	/// Linear scan that returns the first entry whose type and level both match, or null when none
	/// does; for level 2, an entry of the same type at level 1 is passed over. A null array throws
	/// NullReferenceException at mappings.Length.
	/// </summary>
	public static PowerupMapping Find(PowerupMapping[] mappings, PowerupsController.PowerupType type, int level) {
		for(int i = 0; i < mappings.Length; i++) {
			if( mappings[i].type == type && mappings[i].level == level)
				return mappings[i];
		}
		return null;
	}
	
}

//! utilities
[Serializable]
public class UtilMapping {
	public StoreUtil.UtilityType type;
	public CurrencyType currency;
	public int cost;
	
	public UtilMapping() {}
	
	public UtilMapping( StoreUtil.UtilityType _type, CurrencyType _currency, int _cost) {
		type = _type;
		currency = _currency;
		cost = _cost;
	}
}

//! upgrade utilities
[Serializable]
public class UpgradeMapping {
	public UpgradeBtnController.UtilityType type;
	public int level;
	public CurrencyType currency;
	public int cost;
	
	public UpgradeMapping() {}
	
	public UpgradeMapping( UpgradeBtnController.UtilityType _type, int _level, CurrencyType _currency, int _cost) {
		type = _type;
		level = _level;
		currency = _currency;
		cost = _cost;
	}

	/// <summary>
	/// Works like PowerupMapping.Find: it returns the first entry matching both type and level, or
	/// null, and throws on a null array.
	/// </summary>
	public static UpgradeMapping Find(UpgradeMapping[] mappings, UpgradeBtnController.UtilityType type, int level) {
		for(int i = 0; i < mappings.Length; i++) {
			if( mappings[i].type == type && mappings[i].level == level)
				return mappings[i];
		}
		return null;
	}
	
}

//! Daily Reward
[Serializable]
public class DailyRewardMapping {
	public string item;
	
	public DailyRewardMapping() {}
	
	public DailyRewardMapping( string _item) {
		item = _item;
	}
}
