/*
 * xUnit tests of the store, the character store and the dialogs it opens, driven through GameHost
 * commands and checked against GameDataManager balances, PlayerPrefs keys, the screen dump and the
 * open views. Open sends a GUI event straight to GameController and returns the screen after half
 * a second, and ShowCharacter builds on it to reach one character by clicking Next. Most tests set
 * coins and gems to an exact amount before a purchase so that the expected price shows up as the
 * leftover balance.
 */
using CYNEVEL;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 8: the store, the character store, the not-enough dialogs, free coins, in-app purchases and energy.
	public class StoreTests
	{
		/// <summary>
		/// GetInstance is called on each use rather than cached.
		/// </summary>
		static GameDataManager Data { get { return GameDataManager.GetInstance(); } }

		static string Open(GameHost game, GuiEvents.GuiEventType view)
		{
			// Sends the view's event directly instead of clicking through menus.
			GameController.GetInstance().guiEvent(view);
			return game.Run("wait 0.5", "screen");
		}

		// Opens the character store (tutorial already seen) and pages with Next until that character shows.
		static void ShowCharacter(GameHost game, string character)
		{
			// Clears the first-visit flag, because the tutorial stops paging while it is shown.
			Data.SetIsFirstTimeInCharStore(false);
			Open(game, GuiEvents.GuiEventType.CharacterStore);
			// At most ten Next clicks; the assert after the loop fails if the character was never
			// reached.
			for (int i = 0; i < 10 && CharacterShopController.GetInstance().getCurrentPlayerCharacters() != character; i++)
				game.Run("click Next");
			Assert.Equal(character, CharacterShopController.GetInstance().getCurrentPlayerCharacters());
		}

		[Fact]
		public void PowerupUpgradesUpToTheMaximumAndTheNextRunUsesTheLevel()
		{
			using var game = new GameHost();
			Data.SetCurrency(20000);
			Open(game, GuiEvents.GuiEventType.Store);
			// Levels 1 to 5 cost 500, 2000, 4500 and 8000, which is 15000 in total and leaves
			// 5000.
			game.Run("click Upgrade_Magnet", "click Upgrade_Magnet", "click Upgrade_Magnet", "click Upgrade_Magnet");
			Assert.Equal(5, Data.GetPowerupMagnet());
			Assert.Equal(20000 - 500 - 2000 - 4500 - 8000, Data.GetCurrency());
			Assert.DoesNotContain("Upgrade_Magnet/Cost", game.Screen());
			// A fifth click at the top level must not throw and changes nothing.
			Assert.DoesNotContain("Exception", game.Run("click Upgrade_Magnet"));
			Assert.Equal(5, Data.GetPowerupMagnet());
			Assert.Equal(5000, Data.GetCurrency());
			Open(game, GuiEvents.GuiEventType.MainMenu);
			Open(game, GuiEvents.GuiEventType.TapToStart);
			game.Run("wait 1");
			// The run reads level 5, which gives a magnet duration of 450.
			Assert.Equal(5, GameController.PowerupMagnet);
			Assert.Equal(450, StorePowerup.GetMagnetDuration());
		}

		[Theory]
		[InlineData("Magnet", "PowerupMagnet")]
		[InlineData("Invisibility", "PowerupInvisibility")]
		[InlineData("Boost", "PowerupBoost")]
		[InlineData("MegaCoin", "PowerupMegaCoin")]
		[InlineData("CoinValue", "PowerupCoinValues")]
		public void EachPowerupRowUpgradesItsOwnPowerup(string row, string key)
		{
			using var game = new GameHost();
			// 600 coins cover the first 500 level, leaving 100, and the row then shows the next
			// cost of 2000.
			Data.SetCurrency(600);
			Open(game, GuiEvents.GuiEventType.Store);
			game.Run("click Upgrade_" + row);
			Assert.Equal(2, PlayerPrefs.GetInt(key));
			Assert.Equal(100, Data.GetCurrency());
			Assert.Contains("Upgrade_" + row + "/Cost: 2000", game.Screen());
		}

		[Theory]
		[InlineData("Ahead1000", 1000, "UtilsAhead1000")]
		[InlineData("Ahead2500", 15000, "UtilsAhead2500")]
		[InlineData("Resurrect", 3000, "UtilsResurrect")]
		public void UtilitiesAreBoughtAtTheirMappedPrice(string utility, int price, string key)
		{
			using var game = new GameHost();
			// Ten coins over the price, so exactly 10 should remain.
			Data.SetCurrency(price + 10);
			Open(game, GuiEvents.GuiEventType.Store);
			game.Run("click Buy_" + utility);
			Assert.Equal(1, PlayerPrefs.GetInt(key));
			Assert.Equal(10, Data.GetCurrency());
			Assert.Contains("Buy_" + utility + "/Quantity: 1", game.Screen());
		}

		[Fact]
		public void APurchaseThePlayerCannotPayOpensNotEnoughCoinsAndDeductsNothing()
		{
			using var game = new GameHost();
			Data.SetCurrency(400);
			Open(game, GuiEvents.GuiEventType.Store);
			// 400 coins pay for neither the 1000 utility nor the 500 upgrade, so both clicks fail
			// and the dialog stacks on the store.
			string screen = game.Run("click Buy_Ahead1000", "click Upgrade_Boost", "screen");
			Assert.Contains("views on: Store, NotEnoughCoins", screen);
			Assert.Equal(400, Data.GetCurrency());
			Assert.Equal(0, Data.GetUtilsAhead1000());
			// Boost stays at its starting level 1.
			Assert.Equal(1, Data.GetPowerupBoost());
			// The incentivized ad never fills here, so the dialog offers no free coins and the button gives none.
			Assert.DoesNotContain("NotEnoughCoins/FreeCoins", screen);
			game.Run("click Close");
			Assert.False(MenuController.GetInstance().ContainsView(UIViewType.NotEnoughCoins));
		}

		[Fact]
		public void FreeCoinsWithoutAnAdGiveNothing()
		{
			using var game = new GameHost();
			Open(game, GuiEvents.GuiEventType.IAP);
			string log = game.Run("click FreeCoins", "wait 1");
			Assert.Contains("show evsarix free coins or ads", log);
			Assert.Equal(0, Data.GetCurrency());
		}

		[Fact]
		public void FreeCoinsFromACompletedAdAreGranted()
		{
			using var game = new GameHost();
			// With Fill set, the incentivized ad completes and 900 coins are granted from a
			// balance of 0.
			Heyzap.HeyzapAds.Fill = true;
			Open(game, GuiEvents.GuiEventType.IAP);
			string log = game.Run("click FreeCoins", "wait 1");
			Assert.Contains("HeyzapController: incentivized incentivized_result_complete", log);
			Assert.Equal(900, Data.GetCurrency());
		}

		[Fact]
		public void ShieldHelmetAndBootsAreBoughtUpgradedToTheMaximumAndEquipped()
		{
			using var game = new GameHost();
			Data.SetCurrency(12000);
			Data.SetGem(30);
			ShowCharacter(game, EvsarixHost.Inspector.OwnedCharacter);
			game.Run("click UpgradeToggle");
			// An item not owned is switched off when the upgrade panel shows it; once bought it is switched on by hand.
			Assert.False(Data.GetIsUtilsShieldEquiped());
			// Six clicks bring the shield to level 5 and use up exactly the 12000 coins and 30
			// gems given.
			for (int i = 0; i < 6; i++)
				game.Run("click Upgrade_Shield");
			Assert.Equal(5, Data.GetUtilsShield());
			Assert.Equal(0, Data.GetCurrency());
			Assert.Equal(0, Data.GetGem());
			Assert.Contains("Shield/Price: Max Lv", game.Screen());
			game.Run("click Equip_Shield");
			Assert.True(Data.GetIsUtilsShieldEquiped());
			Assert.Contains("Equip_Shield/Label: On", game.Screen());
			game.Run("click Equip_Shield");
			Assert.False(Data.GetIsUtilsShieldEquiped());
			// No coins are left, so the helmet opens NotEnoughCoins and stays at level 0.
			game.Run("click Upgrade_Helmet");
			Assert.True(MenuController.GetInstance().ContainsView(UIViewType.NotEnoughCoins));
			Assert.Equal(0, Data.GetUtilsHelmet());
		}

		[Fact]
		public void AnUnequippedItemIsNotWornInTheNextRun()
		{
			using var game = new GameHost();
			Data.SetUtilsShield(2);
			Data.SetUtilsBoots(1);
			// The boots are owned but switched off, so the run must not count them.
			Data.SetIsUtilsBootsEquiped(false);
			Open(game, GuiEvents.GuiEventType.TapToStart);
			game.Run("wait 3");
			Assert.Contains("Shield/Count: 2", game.Screen());
			Assert.Equal(0f, GameController.GetInstance().HealthBoots);
		}

		[Fact]
		public void TheCharacterStoreBrowsesWithButtonsAndSwipes()
		{
			using var game = new GameHost();
			ShowCharacter(game, EvsarixHost.Inspector.OwnedCharacter);
			CharacterShopController shop = CharacterShopController.GetInstance();
			int total = shop.getTotalCharactersInStore();
			// Positions start at 0 while the page label starts at 1.
			Assert.Contains("CharacterStoreUI/Page: 1/" + total, game.Screen());
			game.Run("click Next");
			Assert.Equal(1, shop.getCurrentCharacterPos());
			// Next moved to 1 and a left swipe moves to 2; a right swipe and Previous then bring
			// it back to 0.
			game.Run("swipe left");
			Assert.Equal(2, shop.getCurrentCharacterPos());
			game.Run("swipe right", "click Previous");
			Assert.Equal(0, shop.getCurrentCharacterPos());
			// The title music fades out and the store's music plays.
			game.Run("wait 3");
			Assert.Equal("bgm_shop", AudioController.GetInstance().audio.clip.name);
			Assert.True(AudioController.GetInstance().audio.isPlaying);
		}

		[Fact]
		public void TheFirstVisitShowsTheTutorialUntilItsLastPage()
		{
			using var game = new GameHost();
			string screen = Open(game, GuiEvents.GuiEventType.CharacterStore);
			Assert.Contains("TutorPage1/Tip", screen);
			game.Run("swipe left");
			// While the tutorial is open a swipe does not page.
			Assert.Equal(0, CharacterShopController.GetInstance().getCurrentCharacterPos());
			game.Run("click TutorNext");
			Assert.Contains("TutorPage2/Tip", game.Screen());
			game.Run("click TutorNext");
			Assert.DoesNotContain("/Tip", game.Screen());
			// Leaving the last tutorial page clears the first-visit flag.
			Assert.False(Data.GetIsFirstTimeInCharStore());
		}

		[Fact]
		public void ACharacterIsBoughtWithCoinsAndTheNextRunUsesIt()
		{
			using var game = new GameHost();
			// Puppy_2 costs 5000 coins, so 100 remain, and the bought character becomes the
			// current one.
			Data.SetCurrency(5100);
			ShowCharacter(game, "Puppy_2");
			Assert.Contains("BuyCharacter/Cost: 5000", game.Screen());
			game.Run("click BuyCharacter");
			Assert.True(Data.GetCharacterUnlocked("Puppy_2"));
			Assert.Equal(100, Data.GetCurrency());
			Assert.Equal("Puppy_2", Data.GetCurrentCharacter());
			Open(game, GuiEvents.GuiEventType.CharStoreToStart);
			Assert.Equal("Puppy_2", GameController.GetInstance().playerController.playerCharacter);
		}

		[Fact]
		public void ACharacterIsBoughtWithGemsAndNoCoins()
		{
			using var game = new GameHost();
			// Puppy_3 is priced in gems: 25 drops to 5 and the coins stay at 100.
			Data.SetCurrency(100);
			Data.SetGem(25);
			ShowCharacter(game, "Puppy_3");
			game.Run("click BuyCharacter");
			Assert.True(Data.GetCharacterUnlocked("Puppy_3"));
			Assert.Equal(5, Data.GetGem());
			Assert.Equal(100, Data.GetCurrency());
		}

		[Theory]
		[InlineData("Puppy_2", "NotEnoughCoins")]
		[InlineData("Puppy_3", "NotEnoughGems")]
		public void ACharacterThePlayerCannotPayStaysLocked(string character, string view)
		{
			using var game = new GameHost();
			// Ten coins and one gem are below both characters' prices.
			Data.SetCurrency(10);
			Data.SetGem(1);
			ShowCharacter(game, character);
			game.Run("click BuyCharacter");
			Assert.False(Data.GetCharacterUnlocked(character));
			Assert.True(MenuController.GetInstance().ContainsView((UIViewType)System.Enum.Parse(typeof(UIViewType), view)));
			Assert.Equal(10, Data.GetCurrency());
			Assert.Equal(1, Data.GetGem());
		}

		[Fact]
		public void SelectingAnOwnedCharacterMakesItTheRunsCharacter()
		{
			using var game = new GameHost();
			// Puppy_2 is not owned, so showing it keeps the owned character current; the next
			// page, owned Puppy_3, becomes the current one.
			Data.SetCharacterUnlocked("Puppy_3", true);
			ShowCharacter(game, "Puppy_2");
			Assert.Equal(EvsarixHost.Inspector.OwnedCharacter, Data.GetCurrentCharacter());
			game.Run("click Next");
			Assert.Equal("Puppy_3", Data.GetCurrentCharacter());
			Open(game, GuiEvents.GuiEventType.BackMenuFromCharacterStore);
			Assert.Equal("Puppy_3", GameController.GetInstance().playerController.playerCharacter);
		}

		[Fact]
		public void AFriendsPricedCharacterLeadsToTheInvite()
		{
			using var game = new GameHost();
			ShowCharacter(game, "Puppy_6");
			// A character priced in friends shows no buy button, and Invite opens the referral
			// view.
			Assert.DoesNotContain("BuyCharacter/", game.Screen());
			game.Run("click Invite");
			Assert.True(MenuController.GetInstance().ContainsView(UIViewType.Referral));
		}

		[Theory]
		[InlineData("coinpack1")]
		[InlineData("Puppy_10")]
		public void AnUnpaidInAppPurchaseReportsTheFailureAndGrantsNothing(string item)
		{
			using var game = new GameHost();
			string log;
			// A character goes through the character store, a coin pack through the IAP view at
			// its $0.99 price; both must fail with a popup and grant nothing.
			if (item.StartsWith("Puppy")) {
				ShowCharacter(game, item);
				log = game.Run("click BuyCharacter", "wait 1");
			} else {
				Assert.Contains("Pack1/Price: $0.99", Open(game, GuiEvents.GuiEventType.IAP));
				log = game.Run("click Pack1", "wait 1");
			}
			Assert.Contains("Purchase Failed", log);
			Assert.True(MenuController.GetInstance().isPopUpActive);
			Assert.Equal(0, Data.GetCurrency());
			Assert.False(Data.GetCharacterUnlocked("Puppy_10"));
		}

		[Fact]
		public void RestoreAtStartGrantsNothingAndAProductTheStoreDeliversIsGranted()
		{
			using var game = new GameHost();
			// The restore at startup finds no purchases and grants nothing.
			Assert.Contains("restore: nothing was bought", game.Log.ToString());
			Assert.Equal(0, Data.GetCurrency());
			// Each delivery gives the product id and amount; the character is delivered under the
			// package id its name maps to.
			StandIns.EvsarixA.PlatformA.DeliverProductMessage("Coins", 10000, "");
			StandIns.EvsarixA.PlatformA.DeliverProductMessage("Gem", 50, "");
			StandIns.EvsarixA.PlatformA.DeliverProductMessage(GameCharSceneSetting.GetGameCharSceneSetting().charToPackageId("Puppy_10"), 1, "");
			game.Run("wait 1");
			Assert.Equal(10000, Data.GetCurrency());
			Assert.Equal(50, Data.GetGem());
			Assert.True(Data.GetCharacterUnlocked("Puppy_10"));
		}

		[Fact]
		public void EnergyIsBoughtWithCoinsFromTheAddEnergyView()
		{
			using var game = new GameHost();
			Data.SetEnergy(0);
			// Zero energy with charging started now means nothing has recharged, so starting a run
			// opens the AddEnergy view.
			Data.SetEnergyChargeStartTime(System.DateTime.Now.ToString());
			Data.SetCurrency(600);
			string screen = Open(game, GuiEvents.GuiEventType.TapToStart);
			Assert.True(MenuController.GetInstance().ContainsView(UIViewType.AddEnergy));
			Assert.DoesNotContain("Energy1/Label", screen);
			// Five energy cost 500 coins, leaving 100.
			Assert.Contains("5 Energy!", game.Run("click BuyEnergy", "screen"));
			Assert.Equal(5, Data.GetEnergy());
			Assert.Equal(100, Data.GetCurrency());
			Assert.False(MenuController.GetInstance().ContainsView(UIViewType.AddEnergy));
			// Closes the confirmation popup before the second purchase.
			game.Run("click PopUp/Close");

			Data.SetEnergy(0);
			Open(game, GuiEvents.GuiEventType.AddEnergy);
			// 100 coins no longer pay for energy, so NotEnoughCoins opens and both balances stay
			// unchanged.
			game.Run("click BuyEnergy");
			Assert.Equal(0, Data.GetEnergy());
			Assert.Equal(100, Data.GetCurrency());
			Assert.True(MenuController.GetInstance().ContainsView(UIViewType.NotEnoughCoins));
		}
	}
}
