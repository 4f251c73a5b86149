/*
 * The player's saved values as static properties, and the change events the UI listens to.
 * The values live in CYNEVEL.GameDataManager: reading or writing here goes through it, and it
 * raises these events whenever it changes one of the values (from here or from its own setters).
 */
using System;
using UnityEngine;
using CYNEVEL;

public static class PlayerData
{
	public static Action<int> OnCurrencyChanged;
	public static Action<int> OnGemChanged;
	public static Action<int> OnEnergyChanged;
	public static Action<int> OnUtilsAhead1000Changed;
	public static Action<int> OnUtilsAhead2500Changed;
	public static Action<int> OnUtilsResurrectChanged;
	public static Action<float> OnSoundVolumeChanged;

	private static GameDataManager gameDataManager
	{
		get { return GameDataManager.GetInstance(); }
	}

	public static int currency
	{
		get { return gameDataManager.GetCurrency(); }
		set { gameDataManager.SetCurrency(value); }
	}

	public static int gems
	{
		get { return gameDataManager.GetGem(); }
		set { gameDataManager.SetGem(value); }
	}

	public static string currentCharacter
	{
		get { return gameDataManager.GetCurrentCharacter(); }
	}

	public static int powerupBoost
	{
		get { return gameDataManager.GetPowerupBoost(); }
		set { gameDataManager.UpdatePowerupBoost(value - powerupBoost); }
	}

	public static int powerupCoinValues
	{
		get { return gameDataManager.GetPowerupCoinValues(); }
		set { gameDataManager.UpdatePowerupCoinValues(value - powerupCoinValues); }
	}

	public static int powerupInvisibility
	{
		get { return gameDataManager.GetPowerupInvisibility(); }
		set { gameDataManager.UpdatePowerupInvisibility(value - powerupInvisibility); }
	}

	public static int powerupMagnet
	{
		get { return gameDataManager.GetPowerupMagnet(); }
		set { gameDataManager.UpdatePowerupMagnet(value - powerupMagnet); }
	}

	public static int powerupMegaCoin
	{
		get { return gameDataManager.GetPowerupMegaCoin(); }
		set { gameDataManager.UpdatePowerupMegaCoin(value - powerupMegaCoin); }
	}

	public static int utilsAhead1000
	{
		get { return gameDataManager.GetUtilsAhead1000(); }
		set { gameDataManager.UpdateUtilsAhead1000(value - utilsAhead1000); }
	}

	public static int utilsAhead2500
	{
		get { return gameDataManager.GetUtilsAhead2500(); }
		set { gameDataManager.UpdateUtilsAhead2500(value - utilsAhead2500); }
	}

	public static int utilsResurrect
	{
		get { return gameDataManager.GetUtilsResurrect(); }
		set { gameDataManager.UpdateUtilsResurrect(value - utilsResurrect); }
	}

	public static int utilsHelmet
	{
		get { return gameDataManager.GetUtilsHelmet(); }
		set { gameDataManager.SetUtilsHelmet(value); }
	}

	public static int utilsShield
	{
		get { return gameDataManager.GetUtilsShield(); }
		set { gameDataManager.SetUtilsShield(value); }
	}

	public static int utilsBoots
	{
		get { return gameDataManager.GetUtilsBoots(); }
		set { gameDataManager.SetUtilsBoots(value); }
	}

	public static bool getCharacterUnlocked(string character)
	{
		return gameDataManager.GetCharacterUnlocked(character);
	}

	public static void setCharacterUnlocked(string character, bool unlocked)
	{
		gameDataManager.SetCharacterUnlocked(character, unlocked);
	}

	// How many times the character has been used (CharacterUsage sorts by it); no code counts
	// the uses yet, so it reads 0 unless the save holds a count.
	public static int GetNumCharacterUsed(string character)
	{
		return PlayerPrefs.GetInt("CharacterUsed_" + character, 0);
	}
}
