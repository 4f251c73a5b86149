/*
 * Each test boots the game in its own GameHost and data folder, drives it with typed commands such
 * as click, key, wait and slide, and reads the printed screen, where the first line lists the open
 * views. Some tests instead call the menu and game singletons directly (MenuController,
 * GameDataManager, GameController) and then check the screen or the controllers' state. Restart
 * quits and boots again on the same folder, so values that must survive a reopening are checked
 * after it.
 */
using System;
using System.Collections.Generic;
using CYNEVEL;
using EvsarixHost;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 7: the menus and screens – title, navigation, pause, options, language, quit dialog, and the view rules.
	public class MenuTests
	{
		[Fact]
		public void BootShowsTheTitleWithTheBestScoreAndTheVersion()
		{
			using var game = new GameHost();
			// The best score is saved after the title has already been built, so the restart is
			// what makes a fresh title read 4321 from the saved data.
			GameDataManager.GetInstance().SetHighestScore(4321);
			game.Restart();
			string screen = game.Screen();
			Assert.Contains("views on: Title", screen);
			Assert.Contains("TitleScreen/BestScore: 4321", screen);
			Assert.Contains("Title/VersionNum: v1.0.0", screen);
		}

		[Fact]
		public void EveryViewOpensFromItsTitleButtonAndItsBackButtonLeadsToTheTitle()
		{
			using var game = new GameHost();
			// The key is the title button's name and the value is the name the screen prints for
			// the open view. They differ only for LeaderBoard, whose view prints as Leaderboard.
			var views = new Dictionary<string, string> {
				{ "Options", "Options" }, { "Mission", "Mission" }, { "Store", "Store" }, { "CharacterStore", "CharacterStore" },
				{ "Stats", "Stats" }, { "LeaderBoard", "Leaderboard" }, { "DailyBonus", "DailyBonus" }, { "IAP", "IAP" },
			};
			foreach (KeyValuePair<string, string> view in views) {
				game.Run("click Title/" + view.Key);
				// Carriage returns are removed and the trailing newline is matched so that the
				// expected view must be the only one on the first line; a view with an overlay
				// over it would fail.
				Assert.Contains("views on: " + view.Value + "\n", game.Screen().Replace("\r", ""));
				// The half-second wait lets the view change after Back finish before the title is
				// checked.
				game.Run("click Back", "wait 0.5");
				Assert.Contains("views on: Title\n", game.Screen().Replace("\r", ""));
			}
			// The referral view is an overlay over the title.
			game.Run("click Title/Referral");
			Assert.Contains("views on: Title, Referral", game.Screen());
			game.Run("click Back");
			Assert.Contains("views on: Title\n", game.Screen().Replace("\r", ""));
		}

		// Quitting destroys the scene: no destroyed view or controller stays a handler of the player's
		// values' events, and the next game's start shows its blackout once.
		[Fact]
		public void AfterARestartNoDestroyedObjectHearsTheGamesEvents()
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().SetEnergy(4);
			// This opens the AddEnergy view, so the first scene has views and controllers that
			// hold handlers on the energy event before the restart destroys them.
			GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.AddEnergy);
			game.Run("wait 0.5", "click Close", "click TapToStart", "wait 2");
			game.Restart();
			foreach (Delegate handlers in new Delegate[] { PlayerData.OnEnergyChanged, PlayerData.OnSoundVolumeChanged, PlayerData.OnCurrencyChanged, PlayerData.OnGemChanged })
				Assert.DoesNotContain(handlers.GetInvocationList(), h => h.Target is UnityEngine.Object o && o == null);
			string start = game.Run("click TapToStart", "wait 1");
			// A handler left from the first scene would add a second blackout, so exactly one
			// match is required.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(start, "AddView: UIViewType BlackOut"));
		}

		[Fact]
		public void TheEscapeKeyPausesARunUnderThePauseOverlayAndResumeTakesItAway()
		{
			using var game = new GameHost();
			game.Run("click TapToStart", "wait 2", "key Escape");
			Assert.Equal(GameController.gameState.pauseMenu, GameController.GetInstance().currentGameState);
			Assert.Equal(UIViewType.Pause, MenuController.GetInstance().GetTopView());
			Assert.Contains("Resume/Label: Resume", game.Screen());
			// The four-second wait covers the resume countdown before the run is back in the
			// playing state.
			game.Run("click Pause/Resume", "wait 4");
			Assert.False(MenuController.GetInstance().ContainsView(UIViewType.Pause));
			Assert.Equal(GameController.gameState.playing, GameController.GetInstance().currentGameState);
		}

		[Fact]
		public void SlidersChangeTheVolumesAndSensitivityAndKeepThemAfterARestart()
		{
			using var game = new GameHost();
			game.Run("click Options", "slide MusicVolume 0.3", "slide SoundVolume 0.4", "slide Sensitivity 0.7");
			// This checks that the music slider drives the audio source's volume at once, to three
			// decimal places, before any restart.
			Assert.Equal(0.3f, AudioController.GetInstance().audio.volume, 3);
			game.Restart();
			Assert.Equal(0.3f, AudioController.GetInstance().audio.volume, 3);
			game.Run("click Options");
			string screen = game.Screen();
			// After the restart the options view is rebuilt from saved data, so the sliders must
			// show the saved values, printed with two decimals.
			Assert.Contains("Options/MusicVolume: slider 0.30", screen);
			Assert.Contains("Options/SoundVolume: slider 0.40", screen);
			Assert.Contains("Options/Sensitivity: slider 0.70", screen);
			Assert.Equal(0.7f, GameDataManager.GetInstance().GetSettingSensitivity(), 3);
		}

		// German has a language file; French is a language the game knows but ships no file for; Afrikaans it does not know.
		[Theory]
		[InlineData(SystemLanguage.German, "German", "TapToStart/Label: Tippen zum Starten")]
		[InlineData(SystemLanguage.French, "English", "TapToStart/Label: Tap to start")]
		[InlineData(SystemLanguage.Afrikaans, "English", "TapToStart/Label: Tap to start")]
		public void TheLanguageFollowsTheSystemLanguageAndFallsBackToEnglish(SystemLanguage system, string language, string tapToStart)
		{
			using var game = new GameHost();
			// The language is set after boot, so the Init scene is loaded again to make the
			// localization pick it up.
			Application.systemLanguage = system;
			HeadlessEngine.LoadScene(Scenes.Init);
			game.Run("wait 1");
			Assert.Equal(language, Localization.instance.currentLanguage);
			Assert.Contains(tapToStart, game.Screen());
		}

		[Fact]
		public void EscapeAtTheTitleAsksToQuitNoKeepsTheGameAndYesQuits()
		{
			using var game = new GameHost();
			game.Run("key Escape");
			Assert.Contains("alert: Quit / Do you want to quit the game? [Yes] [No]", game.Screen());
			game.Run("click No");
			// Clicking No must clear the pending alert as well as leave the game running.
			Assert.Null(EtceteraAndroid.pendingAlert);
			Assert.False(HeadlessEngine.QuitRequested);
			Assert.Contains("views on: Title", game.Screen());
			Assert.Contains("> the game quit", game.Run("key Escape", "click Yes"));
			Assert.True(HeadlessEngine.QuitRequested);
		}

		[Fact]
		public void OverlaysStackOnceAndLeaveFromTheTop()
		{
			using var game = new GameHost();
			MenuController menu = MenuController.GetInstance();
			// AddView returns true only when the overlay was not already on; the second add of
			// NotEnoughCoins returns false and leaves one copy.
			Assert.True(menu.AddView(UIViewType.NotEnoughCoins));
			Assert.True(menu.isNotEnoughCoinActive);
			Assert.False(menu.AddView(UIViewType.NotEnoughCoins));
			Assert.True(menu.AddView(UIViewType.IAP));
			Assert.Equal(UIViewType.IAP, menu.GetTopView());
			game.Run("wait 0.5");
			// The base view is listed first, then the overlays from the top down: IAP was added
			// last, so it comes before NotEnoughCoins.
			Assert.Contains("views on: Title, IAP, NotEnoughCoins", game.Screen());

			menu.PopView();
			Assert.Equal(UIViewType.NotEnoughCoins, menu.GetTopView());
			// Only the first line is checked, because IAP may still appear as text elsewhere on
			// the screen.
			Assert.DoesNotContain("IAP", game.Screen().Split('\n')[0]);
			Assert.True(menu.RemoveView(UIViewType.NotEnoughCoins));
			Assert.False(menu.isNotEnoughCoinActive);
			Assert.False(menu.RemoveView(UIViewType.NotEnoughCoins));
			// Once the last overlay is gone the top view is None. The following PopView is
			// expected to run on the empty stack without failing.
			Assert.Equal(UIViewType.None, menu.GetTopView());
			menu.PopView();

			// The view of the current state stays on when it is also removed as an overlay.
			menu.AddView(UIViewType.Title);
			menu.RemoveView(UIViewType.Title);
			Assert.Contains("views on: Title", game.Screen());
		}

		[Fact]
		public void BoundLabelsShowTheirPropertyAndFollowItsChanges()
		{
			using var game = new GameHost();
			MenuController menu = MenuController.GetInstance();
			// The coin count is read as an int property; the invalid property type yields null.
			Assert.Equal(0, menu.GetProperty(UIPropertyType.int_OwnedCoins));
			Assert.Null(menu.GetProperty(UIPropertyType.invalid));
			Assert.Contains("Title/Coins: Coins: 0", game.Screen());
			GameDataManager.GetInstance().UpdateCurrency(1234);
			Assert.Equal(1234, menu.GetProperty(UIPropertyType.int_OwnedCoins));
			// No wait is run, so the bound label must show the new value as soon as the currency
			// changes.
			Assert.Contains("Title/Coins: Coins: 1234", game.Screen());

			game.Run("click Options");
			Assert.Contains("LoginFb/Label", game.Screen());
			// This sets bool_hasFacebook to false through c_prop and c_val; the Facebook login
			// label must then leave the options view.
			menu.c_prop("bool_hasFacebook");
			menu.c_val(false);
			Assert.DoesNotContain("LoginFb/Label", game.Screen());
		}

		[Fact]
		public void TheHudComboBarFollowsItsPropertyPair()
		{
			using var game = new GameHost();
			game.Run("click TapToStart", "wait 3");
			MenuController menu = MenuController.GetInstance();
			menu.c_prop("float_CoinComboBonusRequirement");
			menu.c_val(40f);
			menu.c_prop("float_CoinsToNextStarSegment");
			menu.c_val(10f);
			// The bar shows the pair's ratio: 10 / 40 gives 0.25, and after the second value
			// changes to 30, 30 / 40 gives 0.75.
			Assert.Contains("Combo/Slider: slider 0.25", game.Screen());
			menu.c_val(30f);
			Assert.Contains("Combo/Slider: slider 0.75", game.Screen());
		}

		[Fact]
		public void APopUpShowsItsMessageAndItsButtonOrEscapeClosesIt()
		{
			using var game = new GameHost();
			MenuController.ShowPopUP("Hello");
			Assert.Contains("PopUp/Message: Hello", game.Screen());
			game.Run("click Options");
			// While the pop-up is open the Options button must not react, so the title stays the
			// only view.
			Assert.Contains("views on: Title\n", game.Screen().Replace("\r", ""));
			game.Run("click PopUp/Close");
			Assert.DoesNotContain("PopUp/Message", game.Screen());
			MenuController.ShowPopUP("Again");
			// Escape must close the pop-up and must not also open the quit dialog, which is why no
			// alert may be pending.
			game.Run("key Escape");
			Assert.False(MenuController.GetInstance().isPopUpActive);
			Assert.Null(EtceteraAndroid.pendingAlert);
		}
	}
}
