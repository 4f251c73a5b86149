/*
 * The player's save: currency, gems, energy, power-up and utility levels, characters, missions,
 * run results and records, settings, tutorial, daily bonus, referral and review state. Every value
 * is a PlayerPrefs key named after its Get/Set pair (GetCurrency -> "Currency"); flags are ints 0/1,
 * missions and unlocked characters are comma-separated names ("MissionsCompleted",
 * "CharactersUnlocked"), and times are strings that DateTime.Parse reads. Update* adds a delta,
 * Set* stores a value, Get* reads it, falling back to the default of InitSaves when the key is
 * missing. Changes to values that PlayerData mirrors raise PlayerData's events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CYNEVEL
{
	/// <summary>
	/// Holds no fields of its own besides the shared instance; every Get/Set/Update goes straight
	/// to PlayerPrefs, so two callers always see the same value without any caching or syncing
	/// here.
	/// </summary>
	public class GameDataManager
	{
		/// <summary>
		/// Created by the first GetInstance call and reused afterwards; creating it writes nothing,
		/// so InitSaves still has to run before defaults are on disk.
		/// </summary>
		private static GameDataManager instance;

		/// <summary>
		/// Also the Energy default of a new save, so a fresh player starts full.
		/// </summary>
		private const int MAX_ENERGY = 5;		// EnergyController recharges up to 5

		/// <summary>
		/// These four keys are not in defaults, because their starting values come from the scene
		/// or the clock; they must be read through PlayerPrefs directly, since getInt/getString
		/// index defaults and would throw KeyNotFoundException for them.
		/// </summary>
		private const string KEY_CURRENT_CHARACTER = "CurrentCharacter";
		private const string KEY_CHARACTERS_UNLOCKED = "CharactersUnlocked";
		private const string KEY_MISSIONS_COMPLETED = "MissionsCompleted";
		private const string KEY_FIRST_TIME_LOGIN_DATE = "FirstTimeLoginDate";

		// The fixed defaults of a new save; the current character, the unlocked characters and the
		// first login date are set by InitSaves from the scene and the clock.
		private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>()
		{
			{ "Currency", 0 },
			{ "Gem", 0 },
			{ "Energy", MAX_ENERGY },
			{ "EnergyChargeStartTime", string.Empty },

			// Power-ups start at level 1 (level 0 keeps them off the road).
			{ "PowerupBoost", 1 },
			{ "PowerupCoinValues", 1 },
			{ "PowerupInvisibility", 1 },
			{ "PowerupMagnet", 1 },
			{ "PowerupMegaCoin", 1 },

			{ "UtilsAhead1000", 0 },
			{ "UtilsAhead2500", 0 },
			{ "UtilsResurrect", 0 },
			{ "UtilsHelmet", 0 },
			{ "UtilsShield", 0 },
			{ "UtilsBoots", 0 },
			// A helmet, shield or boots level bought is worn until the player takes it off.
			{ "IsUtilsHelmetEquiped", 1 },
			{ "IsUtilsShieldEquiped", 1 },
			{ "IsUtilsBootsEquiped", 1 },

			{ "IsFirstTimeInCharStore", 1 },
			{ "LastTimeHaveSentAchievement", 0 },

			{ "CurrentCoins", 0 },
			{ "CurrentScore", 0 },
			{ "CurrentDistanceRun", 0 },
			{ "CurrentMultiplier", 1 },
			{ "HighestScore", 0 },
			{ "LongestRun", 0 },
			{ "MostCoins", 0 },
			{ "HighestMultiplier", 0 },
			{ "TotalCoins", 0 },
			{ "TotalDistance", 0 },
			{ "TotalGames", 0 },
			{ "LastRun", 0 },
			{ "PendToPostHighestScore", 0 },

			{ "SettingMusicVolume", 1f },
			{ "SettingSoundVolume", 1f },
			{ "SettingSensitivity", 0.5f },

			{ "CurrentRoadTutorialProgress", -1 },	// -1: no road tutorial shown yet

			{ "NextCollectStampTime", string.Empty },
			{ "NumCollectedStamp", 0 },
			{ "LuckyDrawCount", 0 },

			{ "ReferralCode", string.Empty },		// ReferralController makes one when empty
			{ "RefferedFriends", 0 },
			{ "LastTimeCheckReferral", string.Empty },
			{ "IsReferralCodeEntered", 0 },
			{ "IsReferralCodeShared", 0 },

			{ "IsReviewed", 0 },
			{ "NextReviewTime", string.Empty },
		};

		/// <summary>
		/// Same object on every call after the first; no Unity object is involved, so it survives
		/// scene loads without DontDestroyOnLoad.
		/// </summary>
		public static GameDataManager GetInstance()
		{
			if (instance == null)
			{
				instance = new GameDataManager();
			}
			return instance;
		}

		// Writes the default of every key the save does not hold yet; values already saved stay.
		public void InitSaves()
		{
			foreach (KeyValuePair<string, object> pair in defaults)
			{
				// Skipping existing keys makes InitSaves safe to call on every launch: a player
				// with 300 coins keeps 300, and only keys added to defaults later get written.
				if (PlayerPrefs.HasKey(pair.Key))
				{
					continue;
				}
				// The boxed type of each default picks the PlayerPrefs setter, so a default must
				// be written with the same type its getter unboxes (1f for a float key, not 1).
				if (pair.Value is int)
				{
					PlayerPrefs.SetInt(pair.Key, (int)pair.Value);
				}
				else if (pair.Value is float)
				{
					PlayerPrefs.SetFloat(pair.Key, (float)pair.Value);
				}
				else
				{
					// Anything that is neither int nor float is cast to string, so a default of
					// any other type (bool, double) would throw InvalidCastException here.
					PlayerPrefs.SetString(pair.Key, (string)pair.Value);
				}
			}

			// The character owned from the beginning is unlocked and worn.
			string ownedChar = getOwnedChar();
			// Computed once for both keys; without a GameCharSceneSetting it is empty, and that
			// empty string is then saved, so later reads return it instead of falling back to
			// getOwnedChar.
			if (!PlayerPrefs.HasKey(KEY_CURRENT_CHARACTER))
			{
				PlayerPrefs.SetString(KEY_CURRENT_CHARACTER, ownedChar);
			}
			if (!PlayerPrefs.HasKey(KEY_CHARACTERS_UNLOCKED))
			{
				PlayerPrefs.SetString(KEY_CHARACTERS_UNLOCKED, ownedChar);
			}
			if (!PlayerPrefs.HasKey(KEY_MISSIONS_COMPLETED))
			{
				PlayerPrefs.SetString(KEY_MISSIONS_COMPLETED, string.Empty);
			}
			if (!PlayerPrefs.HasKey(KEY_FIRST_TIME_LOGIN_DATE))
			{
				// The round-trip "o" format with the invariant culture keeps the text readable by
				// DateTime.Parse whatever the device's locale.
				PlayerPrefs.SetString(KEY_FIRST_TIME_LOGIN_DATE, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
			}
			// Flushes to disk; the setters below only call PlayerPrefs.Set*, so their writes stay
			// in memory until Unity saves PlayerPrefs itself, for example on quit.
			PlayerPrefs.Save();
		}

		#region currency, gems, energy
		public int GetCurrency() { return getInt("Currency"); }
		/// <summary>
		/// Stores the value as given with no lower bound, so callers must check the balance before
		/// spending.
		/// </summary>
		public void SetCurrency(int value)
		{
			PlayerPrefs.SetInt("Currency", value);
			// The event is invoked only when some listener is attached; listeners receive the new
			// total, not the change.
			if (PlayerData.OnCurrencyChanged != null) PlayerData.OnCurrencyChanged(value);
		}
		/// <summary>
		/// Goes through SetCurrency so the event fires: 100 coins and a delta of -30 store 70 and
		/// pass 70 to listeners.
		/// </summary>
		public void UpdateCurrency(int delta) { SetCurrency(GetCurrency() + delta); }

		public int GetGem() { return getInt("Gem"); }
		public void SetGem(int value)
		{
			PlayerPrefs.SetInt("Gem", value);
			if (PlayerData.OnGemChanged != null) PlayerData.OnGemChanged(value);
		}
		public void UpdateGem(int delta) { SetGem(GetGem() + delta); }

		public int GetEnergy() { return getInt("Energy"); }
		/// <summary>
		/// Not capped at MAX_ENERGY here; any limit is the caller's to keep.
		/// </summary>
		public void SetEnergy(int value)
		{
			PlayerPrefs.SetInt("Energy", value);
			if (PlayerData.OnEnergyChanged != null) PlayerData.OnEnergyChanged(value);
		}
		public void UpdateEnergy(int delta) { SetEnergy(GetEnergy() + delta); }

		/// <summary>
		/// The empty default would make DateTime.Parse throw FormatException, so readers have to
		/// test for empty before parsing.
		/// </summary>
		public string GetEnergyChargeStartTime() { return getString("EnergyChargeStartTime"); }
		public void SetEnergyChargeStartTime(string time) { PlayerPrefs.SetString("EnergyChargeStartTime", time); }
		#endregion

		#region power-ups (levels; Update returns the new level)
		public int GetPowerupBoost() { return getInt("PowerupBoost"); }
		/// <summary>
		/// Raises no event; with the default level 1, UpdatePowerupBoost(1) stores and returns 2.
		/// </summary>
		public int UpdatePowerupBoost(int delta) { return addInt("PowerupBoost", delta); }

		public int GetPowerupCoinValues() { return getInt("PowerupCoinValues"); }
		public int UpdatePowerupCoinValues(int delta) { return addInt("PowerupCoinValues", delta); }

		public int GetPowerupInvisibility() { return getInt("PowerupInvisibility"); }
		public int UpdatePowerupInvisibility(int delta) { return addInt("PowerupInvisibility", delta); }

		public int GetPowerupMagnet() { return getInt("PowerupMagnet"); }
		public int UpdatePowerupMagnet(int delta) { return addInt("PowerupMagnet", delta); }

		public int GetPowerupMegaCoin() { return getInt("PowerupMegaCoin"); }
		public int UpdatePowerupMegaCoin(int delta) { return addInt("PowerupMegaCoin", delta); }
		#endregion

		#region utilities (consumable counts; helmet, shield and boots levels)
		public int GetUtilsAhead1000() { return getInt("UtilsAhead1000"); }
		/// <summary>
		/// Unlike the power-ups, these counts raise PlayerData events with the new count; a delta
		/// larger than the stock drives it below zero, as nothing clamps it.
		/// </summary>
		public void UpdateUtilsAhead1000(int delta)
		{
			int value = addInt("UtilsAhead1000", delta);
			if (PlayerData.OnUtilsAhead1000Changed != null) PlayerData.OnUtilsAhead1000Changed(value);
		}

		public int GetUtilsAhead2500() { return getInt("UtilsAhead2500"); }
		public void UpdateUtilsAhead2500(int delta)
		{
			int value = addInt("UtilsAhead2500", delta);
			if (PlayerData.OnUtilsAhead2500Changed != null) PlayerData.OnUtilsAhead2500Changed(value);
		}

		public int GetUtilsResurrect() { return getInt("UtilsResurrect"); }
		public void UpdateUtilsResurrect(int delta)
		{
			int value = addInt("UtilsResurrect", delta);
			if (PlayerData.OnUtilsResurrectChanged != null) PlayerData.OnUtilsResurrectChanged(value);
		}

		public int GetUtilsHelmet() { return getInt("UtilsHelmet"); }
		/// <summary>
		/// Set and Update both skip events, so UI showing equipment levels has to read them again
		/// after a change.
		/// </summary>
		public void SetUtilsHelmet(int level) { PlayerPrefs.SetInt("UtilsHelmet", level); }
		public void UpdateUtilsHelmet(int delta) { addInt("UtilsHelmet", delta); }

		public int GetUtilsShield() { return getInt("UtilsShield"); }
		public void SetUtilsShield(int level) { PlayerPrefs.SetInt("UtilsShield", level); }
		public void UpdateUtilsShield(int delta) { addInt("UtilsShield", delta); }

		public int GetUtilsBoots() { return getInt("UtilsBoots"); }
		public void SetUtilsBoots(int level) { PlayerPrefs.SetInt("UtilsBoots", level); }
		public void UpdateUtilsBoots(int delta) { addInt("UtilsBoots", delta); }

		/// <summary>
		/// The equipped flags default to 1 independently of the level, so a level-0 helmet still
		/// reads as equipped.
		/// </summary>
		public bool GetIsUtilsHelmetEquiped() { return getBool("IsUtilsHelmetEquiped"); }
		public void SetIsUtilsHelmetEquiped(bool equiped) { setBool("IsUtilsHelmetEquiped", equiped); }

		public bool GetIsUtilsShieldEquiped() { return getBool("IsUtilsShieldEquiped"); }
		public void SetIsUtilsShieldEquiped(bool equiped) { setBool("IsUtilsShieldEquiped", equiped); }

		public bool GetIsUtilsBootsEquiped() { return getBool("IsUtilsBootsEquiped"); }
		public void SetIsUtilsBootsEquiped(bool equiped) { setBool("IsUtilsBootsEquiped", equiped); }
		#endregion

		#region characters
		/// <summary>
		/// HasKey is used because this key has no entry in defaults; before InitSaves it returns
		/// the scene's owned character without saving it.
		/// </summary>
		public string GetCurrentCharacter()
		{
			return PlayerPrefs.HasKey(KEY_CURRENT_CHARACTER) ? PlayerPrefs.GetString(KEY_CURRENT_CHARACTER) : getOwnedChar();
		}
		public void SetCurrentCharacter(string character) { PlayerPrefs.SetString(KEY_CURRENT_CHARACTER, character); }

		public bool GetCharacterUnlocked(string character)
		{
			// Exact, case-sensitive match against the split list; a name containing a comma would
			// be stored as two entries and never match.
			return getCharactersUnlocked().Contains(character);
		}
		public void SetCharacterUnlocked(string character, bool unlocked)
		{
			List<string> characters = getCharactersUnlocked();
			// Returns early when the save already agrees, which keeps duplicates out of the list
			// and skips a needless write.
			if (unlocked == characters.Contains(character))
			{
				return;
			}
			if (unlocked)
			{
				characters.Add(character);
			}
			else
			{
				characters.Remove(character);
			}
			// Rewrites the whole list; if the key was never saved, the list started from the owned
			// character, so the first unlock stores both names.
			PlayerPrefs.SetString(KEY_CHARACTERS_UNLOCKED, string.Join(",", characters.ToArray()));
		}

		public int NumCharactersUnlocked
		{
			// Parses the saved string again on each read.
			get { return getCharactersUnlocked().Count; }
		}

		public bool GetIsFirstTimeInCharStore() { return getBool("IsFirstTimeInCharStore"); }
		public void SetIsFirstTimeInCharStore(bool firstTime) { setBool("IsFirstTimeInCharStore", firstTime); }
		#endregion

		#region missions
		public bool GetMission(MissionsController.MissionList mission)
		{
			// Missions are stored by enum member name, so renaming a member drops its saved
			// completion.
			return getMissionsCompleted().Contains(mission.ToString());
		}
		public void SetMission(MissionsController.MissionList mission, bool completed)
		{
			List<string> missions = getMissionsCompleted();
			string name = mission.ToString();
			if (completed == missions.Contains(name))
			{
				return;
			}
			if (completed)
			{
				missions.Add(name);
			}
			else
			{
				missions.Remove(name);
			}
			PlayerPrefs.SetString(KEY_MISSIONS_COMPLETED, string.Join(",", missions.ToArray()));
		}

		// The first mission of the list not completed yet; NONE once all are.
		public MissionsController.MissionList getNextMission()
		{
			List<string> missions = getMissionsCompleted();
			// Enum.GetValues returns members sorted by their underlying value, so that order, not
			// the declaration order, decides which mission comes next.
			foreach (MissionsController.MissionList mission in Enum.GetValues(typeof(MissionsController.MissionList)))
			{
				// NONE is skipped wherever it sits in the enum, so it is only ever returned as the
				// fallback.
				if (mission != MissionsController.MissionList.NONE && !missions.Contains(mission.ToString()))
				{
					return mission;
				}
			}
			return MissionsController.MissionList.NONE;
		}

		public int GetAchievedMissionCount()
		{
			// Counts every saved name, including any that no longer match an enum member.
			return getMissionsCompleted().Count;
		}

		/// <summary>
		/// Stored as an int flag like the other booleans.
		/// </summary>
		public bool GetLastTimeHaveSentAchievement() { return getBool("LastTimeHaveSentAchievement"); }
		public void SetLastTimeHaveSentAchievement(bool sent) { setBool("LastTimeHaveSentAchievement", sent); }
		#endregion

		#region run results and records
		public int GetCurrentCoins() { return getInt("CurrentCoins"); }
		public void SetCurrentCoins(int value) { PlayerPrefs.SetInt("CurrentCoins", value); }

		public int GetCurrentScore() { return getInt("CurrentScore"); }
		public void SetCurrentScore(int value) { PlayerPrefs.SetInt("CurrentScore", value); }

		public int GetCurrentDistanceRun() { return getInt("CurrentDistanceRun"); }
		public void SetCurrentDistanceRun(int value) { PlayerPrefs.SetInt("CurrentDistanceRun", value); }

		public int GetCurrentMultiplier() { return getInt("CurrentMultiplier"); }
		public void SetCurrentMultiplier(int value) { PlayerPrefs.SetInt("CurrentMultiplier", value); }

		public int GetHighestScore() { return getInt("HighestScore"); }
		public void SetHighestScore(int value) { PlayerPrefs.SetInt("HighestScore", value); }

		public int GetLongestRun() { return getInt("LongestRun"); }
		public void SetLongestRun(int value) { PlayerPrefs.SetInt("LongestRun", value); }

		public int GetMostCoins() { return getInt("MostCoins"); }
		public void SetMostCoins(int value) { PlayerPrefs.SetInt("MostCoins", value); }

		public int getHighestMultiplier() { return getInt("HighestMultiplier"); }
		public void SetHighestMultiplier(int value) { PlayerPrefs.SetInt("HighestMultiplier", value); }

		public int GetTotalCoins() { return getInt("TotalCoins"); }
		public void UpdateTotalCoins(int delta) { addInt("TotalCoins", delta); }

		public int GetTotalDistance() { return getInt("TotalDistance"); }
		public void UpdateTotalDistance(int delta) { addInt("TotalDistance", delta); }

		public int GetTotalGames() { return getInt("TotalGames"); }
		public void UpdateTotalGames(int delta) { addInt("TotalGames", delta); }

		public void SetLastRun(int distance) { PlayerPrefs.SetInt("LastRun", distance); }

		public int GetPendToPostHighestScore() { return getInt("PendToPostHighestScore"); }
		public void SetPendToPostHighestScore(int score) { PlayerPrefs.SetInt("PendToPostHighestScore", score); }
		#endregion

		#region settings (0..1)
		public float GetSettingMusicVolume() { return getFloat("SettingMusicVolume"); }
		public void SetSettingMusicVolume(float volume) { PlayerPrefs.SetFloat("SettingMusicVolume", volume); }

		public float GetSettingSoundVolume() { return getFloat("SettingSoundVolume"); }
		/// <summary>
		/// Only sound volume notifies listeners; music volume and sensitivity are read again by
		/// whoever needs them.
		/// </summary>
		public void SetSettingSoundVolume(float volume)
		{
			PlayerPrefs.SetFloat("SettingSoundVolume", volume);
			if (PlayerData.OnSoundVolumeChanged != null) PlayerData.OnSoundVolumeChanged(volume);
		}

		public float GetSettingSensitivity() { return getFloat("SettingSensitivity"); }
		public void SetSettingSensitivity(float sensitivity) { PlayerPrefs.SetFloat("SettingSensitivity", sensitivity); }
		#endregion

		#region road tutorial
		public int GetCurrentRoadTutorialProgress() { return getInt("CurrentRoadTutorialProgress"); }
		public void SetCurrentRoadTutorialProgress(int progress) { PlayerPrefs.SetInt("CurrentRoadTutorialProgress", progress); }
		#endregion

		#region daily bonus
		public string GetNextCollectStampTime() { return getString("NextCollectStampTime"); }
		public void SetNextCollectStampTime(string time) { PlayerPrefs.SetString("NextCollectStampTime", time); }

		public int GetNumCollectedStamp() { return getInt("NumCollectedStamp"); }
		public void SetNumCollectedStamp(int num) { PlayerPrefs.SetInt("NumCollectedStamp", num); }
		/// <summary>
		/// Set overwrites the count and Update adds to it; neither raises an event.
		/// </summary>
		public void UpdateNumCollectedStamp(int delta) { addInt("NumCollectedStamp", delta); }

		public int GetLuckyDrawCount() { return getInt("LuckyDrawCount"); }
		public void UpdateLuckyDrawCount(int delta) { addInt("LuckyDrawCount", delta); }
		#endregion

		#region referral
		public string GetReferralCode() { return getString("ReferralCode"); }
		public void SetReferralCode(string code) { PlayerPrefs.SetString("ReferralCode", code); }

		public int GetRefferedFriends() { return getInt("RefferedFriends"); }
		public void SetRefferedFriends(int num) { PlayerPrefs.SetInt("RefferedFriends", num); }
		public void UpdateRefferedFriends(int delta) { addInt("RefferedFriends", delta); }

		public string GetLastTimeCheckReferral() { return getString("LastTimeCheckReferral"); }
		public void SetLastTimeCheckReferral(string time) { PlayerPrefs.SetString("LastTimeCheckReferral", time); }

		/// <summary>
		/// These two flags are only read here, so their values come from the defaults or from
		/// writes made elsewhere.
		/// </summary>
		public bool GetIsReferralCodeEntered() { return getBool("IsReferralCodeEntered"); }
		public bool GetIsReferralCodeShared() { return getBool("IsReferralCodeShared"); }
		#endregion

		#region review
		public bool GetIsReviewed() { return getBool("IsReviewed"); }
		public void SetIsReviewed(bool reviewed) { setBool("IsReviewed", reviewed); }

		public string GetNextReviewTime() { return getString("NextReviewTime"); }
		public void SetNextReviewTime(string time) { PlayerPrefs.SetString("NextReviewTime", time); }
		#endregion

		#region first login
		/// <summary>
		/// Passes its own default because this key is not in defaults; empty means InitSaves has
		/// not yet run.
		/// </summary>
		public string GetFirstTimeLoginDate() { return PlayerPrefs.GetString(KEY_FIRST_TIME_LOGIN_DATE, string.Empty); }
		public void SetFirstTimeLoginDate(string date) { PlayerPrefs.SetString(KEY_FIRST_TIME_LOGIN_DATE, date); }
		#endregion

		#region store packages (from the current GameCharSceneInfo's consumablePackageMappings)
		// The price text of a package, empty for an unknown one.
		public string getPriceById(string packageName)
		{
			// Price text comes as written in the mapping, currency symbol included.
			ConsumablePackageMapping mapping = findPackage(packageName);
			return mapping != null ? mapping.priceWithCurrency : string.Empty;
		}

		// How many coins or gems a package gives, 0 for an unknown one.
		public int getQuantityById(string packageName)
		{
			ConsumablePackageMapping mapping = findPackage(packageName);
			return mapping != null ? mapping.quantity : 0;
		}

		private ConsumablePackageMapping findPackage(string packageName)
		{
			// Reads the mappings on every call; the scene setting and its info must exist, as only
			// a null mappings array is handled.
			ConsumablePackageMapping[] mappings = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().consumablePackageMappings;
			if (mappings == null)
			{
				return null;
			}
			// Returns the first mapping whose name matches exactly and case-sensitively, or null
			// when none does.
			return Array.Find(mappings, item => item.packageName == packageName);
		}
		#endregion

		#region helpers
		/// <summary>
		/// Each fallback comes from defaults; the unboxing casts require the exact boxed type, so a
		/// float default read with getInt would throw InvalidCastException.
		/// </summary>
		private int getInt(string key) { return PlayerPrefs.GetInt(key, (int)defaults[key]); }
		private float getFloat(string key) { return PlayerPrefs.GetFloat(key, (float)defaults[key]); }
		private string getString(string key) { return PlayerPrefs.GetString(key, (string)defaults[key]); }
		/// <summary>
		/// Any nonzero value reads as true, although setBool only ever writes 0 or 1.
		/// </summary>
		private bool getBool(string key) { return getInt(key) != 0; }
		private void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		/// <summary>
		/// Read, add, write and return without events; TotalGames at 4 with a delta of 1 stores and
		/// returns 5.
		/// </summary>
		private int addInt(string key, int delta)
		{
			int value = getInt(key) + delta;
			PlayerPrefs.SetInt(key, value);
			return value;
		}

		private List<string> getCharactersUnlocked()
		{
			// Falls back to the owned character when the list was never saved, so that character
			// counts as unlocked even before InitSaves.
			string list = PlayerPrefs.HasKey(KEY_CHARACTERS_UNLOCKED) ? PlayerPrefs.GetString(KEY_CHARACTERS_UNLOCKED) : getOwnedChar();
			return splitList(list);
		}

		private List<string> getMissionsCompleted()
		{
			return splitList(PlayerPrefs.GetString(KEY_MISSIONS_COMPLETED, string.Empty));
		}

		private static List<string> splitList(string list)
		{
			// RemoveEmptyEntries turns "" into an empty list and "a,,b" into a and b; spaces are
			// not trimmed, so " b" and "b" differ.
			return new List<string>(list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
		}

		// The character of the current build owned from the beginning; empty without the scene's
		// GameCharSceneSetting.
		private static string getOwnedChar()
		{
			GameCharSceneSetting setting = GameCharSceneSetting.GetGameCharSceneSetting();
			// The scene info is assumed present whenever the setting is; only a missing setting
			// yields the empty string.
			return setting != null ? setting.getGameCharSceneInfo().ownedChar : string.Empty;
		}
		#endregion
	}
}
