/*
 * Serializable promotion data that Unity can edit and save. PromotionClass groups PromotionInfo
 * entries into character, character upgrade, store, in-app purchase and consumable lists. Each
 * entry holds fields for a character, upgrade type, package number, store utility and powerup,
 * plus description, thumbnail name, discount and button type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PromotionClass
{
	public List<PromotionInfo> charPromotionInfo;
	public List<PromotionInfo> charUpgradePromotionInfo;
	public List<PromotionInfo> storePromotionInfo;
	public List<PromotionInfo> iapPromotionInfo;
	public List<PromotionInfo> consumablePromotionInfo;
}

[System.Serializable]
public class PromotionInfo
{
	public string playerCharacters;
	public UpgradeBtnController.UtilityType upgardUtilityType;
	public int iapPackageNum;
	public StoreUtil.UtilityType storeUtilityType;
	public PowerupsController.PowerupType powerUpType;
	public string desc;
	public string thumbNailName;
	public float discount;
	public PromotionBtnType promotionBtnType;
}
