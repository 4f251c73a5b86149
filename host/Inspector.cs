/*
 * Builds the scene configuration the game reads at start-up and the store catalogue derived from
 * it. SceneInfo fills a fresh GameCharSceneInfo on each call. It takes every character's row from
 * Character, then adds power-up prices and one mission reward per mission value, computed from
 * that value's enum number. SellPackages reads the same object, so the packs and IAP characters it
 * passes to PlatformA.Sell match the scene's lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvsarixHost
{
	// The values Unity's inspector holds for this build's GameCharSceneInfo: characters and their
	// prices, mission rewards, packages, power-up, utility and upgrade costs, daily rewards.
	public static class Inspector
	{
		/// <summary>
		/// Also the first row of charPricing, at 0 coins, so the owned character and its free price
		/// share one name.
		/// </summary>
		public const string OwnedCharacter = "Puppy_1";

		public static GameCharSceneInfo SceneInfo()
		{
			// missionAchievementList starts empty here and is filled by the loop after the
			// initializer.
			var info = new GameCharSceneInfo {
				bundleID = Scenes.BundleId,
				gameSeries = GameSeries.AstroBoy_Run,
				ownedChar = OwnedCharacter,
				gameScene = Scenes.Game,
				gameControlType = GameCharSceneSetting.GameControlType.SWIPE,
				canContinue = true,
				maxContinueTimes = -1,
				hasFacebook = true,
				canGooglePlayServices = true,
				scoreLeaderboardID = "score",
				distanceLeaderboardID = "distance",
				charPricing = new List<CharPricingInfo> {
					Character(OwnedCharacter, CurrencyType.Coin, 0),
					Character("Puppy_2", CurrencyType.Coin, 5000),
					Character("Puppy_3", CurrencyType.Gem, 0, gems: "20"),
					Character("Puppy_6", CurrencyType.Friends, 1),
					Character("Puppy_7", CurrencyType.Friends, 3),
					Character("Puppy_10", CurrencyType.IAP, 0, iapIndex: "1", productId: Scenes.BundleId + ".puppy10", iap: "1"),
				},
				missionAchievementList = new List<MissionAchievement>(),
				consumablePackageMappings = new[] {
					new ConsumablePackageMapping("coinpack1", CurrencyType.Coin, 10000, "$0.99"),
					new ConsumablePackageMapping("coinpack2", CurrencyType.Coin, 30000, "$1.99"),
					new ConsumablePackageMapping("coinpack3", CurrencyType.Coin, 80000, "$4.99"),
					new ConsumablePackageMapping("coinpack4", CurrencyType.Gem, 50, "$2.99"),
					new ConsumablePackageMapping("coinpack5", CurrencyType.Gem, 200, "$9.99"),
				},
				utilMappings = new[] {
					new UtilMapping(StoreUtil.UtilityType.Ahead1000, CurrencyType.Coin, 1000),
					new UtilMapping(StoreUtil.UtilityType.Ahead2500, CurrencyType.Coin, 15000),
					new UtilMapping(StoreUtil.UtilityType.Resurrect, CurrencyType.Coin, 3000),
				},
				dailyRewardMappings = new[] { new DailyRewardMapping("coins") },
			};
			var powerups = new List<PowerupMapping>();
			// Five types with four priced levels each give twenty mappings; 500 × level² gives
			// 500, 2000, 4500 and 8000 coins.
			foreach (PowerupsController.PowerupType type in new[] { PowerupsController.PowerupType.Boost, PowerupsController.PowerupType.Invisible,
				PowerupsController.PowerupType.Magnet, PowerupsController.PowerupType.MegaCoin, PowerupsController.PowerupType.CoinValue }) {
				// The price of the next level; level 5 is the maximum, so it has none.
				for (int level = 1; level <= 4; level++)
					powerups.Add(new PowerupMapping(type, level, CurrencyType.Coin, 500 * level * level));
			}
			info.powerupMappings = powerups.ToArray();
			// Enum.GetValues also yields NONE, which is skipped so it gets no achievement.
			foreach (MissionsController.MissionList mission in Enum.GetValues(typeof(MissionsController.MissionList))) {
				if (mission == MissionsController.MissionList.NONE)
					continue;
				// Gems rise by one every ten enum numbers; coins are dropped when i % 3 is 2 and
				// otherwise rise by 250 every four numbers. For i = 4: 1 gem, 500 coins; i = 5: 1
				// gem, no coins; i = 12: 2 gems, 1000 coins.
				int i = (int)mission;
				info.missionAchievementList.Add(new MissionAchievement {
					missionKey = mission,
					missionGoogleKey = "mission_" + mission,
					missionReward = new MissionReward { hasGems = true, gemQuantity = 1 + i / 10, hasCoins = i % 3 != 2, coinQuantity = i % 3 != 2 ? 250 * (1 + i / 4) : 0 },
				});
			}
			return info;
		}

		// The store's side of this build: the packs and the IAP-priced characters, as the billing
		// service sells them (what each gives is what PurchaseController grants for its product).
		public static void SellPackages()
		{
			// Calls SceneInfo again rather than keeping an object, so the catalogue comes from the
			// same literals as the scene.
			GameCharSceneInfo info = SceneInfo();
			// Coin packs are sold as "Coins"; every other currency, here only Gem, as "Gem".
			foreach (ConsumablePackageMapping pack in info.consumablePackageMappings)
				StandIns.EvsarixA.PlatformA.Sell(pack.packageName, pack.priceWithCurrency, pack.type == CurrencyType.Coin ? "Coins" : "Gem", pack.quantity);
			// Only Puppy_10 is IAP-priced here; it is sold under its productId at "$" plus its
			// iapPricing, giving "$1", one unit per purchase.
			foreach (CharPricingInfo character in info.charPricing.FindAll(c => c.currencyType == CurrencyType.IAP))
				StandIns.EvsarixA.PlatformA.Sell(character.productId, "$" + character.iapPricing, character.productId, 1);
		}

		static CharPricingInfo Character(string name, CurrencyType currency, int price, string gems = "0", string iapIndex = "", string productId = "", string iap = "")
		{
			var upgrades = new List<UpgradeMapping>();
			// Each call builds a new array for its character: per upgrade type, levels 1 to 3 cost
			// 2000, 4000 and 6000 coins, and levels 4 and 5 cost 10 and 20 gems.
			foreach (UpgradeBtnController.UtilityType type in Enum.GetValues(typeof(UpgradeBtnController.UtilityType))) {
				// The price of each level up to the maximum, 5: coins for the first three, gems for the last two.
				for (int level = 1; level <= 5; level++)
					upgrades.Add(new UpgradeMapping(type, level, level <= 3 ? CurrencyType.Coin : CurrencyType.Gem, level <= 3 ? 2000 * level : 10 * (level - 3)));
			}
			return new CharPricingInfo {
				charType = name, currencyType = currency, price = price, gemPricing = gems,
				iapIndex = iapIndex, productId = productId, iapPricing = iap, upgradeMappings = upgrades.ToArray(),
			};
		}
	}
}
