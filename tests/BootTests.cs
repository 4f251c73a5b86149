/*
 * Checks start-up and saving through a GameHost, each test disposing its own host with using var:
 * the boot ends on the game scene named in GameCharSceneSetting with default saves written to
 * playerprefs.txt, saved values outlive Restart, InitSaves keeps values already saved but brings
 * back defaults after PlayerPrefs.DeleteAll, and currency updates raise
 * PlayerData.OnCurrencyChanged.
 */
using System.IO;
using CYNEVEL;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 2 and 3: the start, the init scene's hand-over to the game scene, and the saves.
	public class BootTests
	{
		[Fact]
		public void BootInitialisesSavesAndLoadsTheGameSceneByItsSettingName()
		{
			using var game = new GameHost();
			Assert.Equal(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameScene, HeadlessEngine.LoadedScene);
			Assert.Contains("ProgressLabel: 100.00%", game.Screen());
			GameDataManager data = GameDataManager.GetInstance();
			// 5 is the default energy a new save gets from InitSaves.
			Assert.Equal(5, data.GetEnergy());
			Assert.Equal(EvsarixHost.Inspector.OwnedCharacter, data.GetCurrentCharacter());
			Assert.True(data.GetCharacterUnlocked(EvsarixHost.Inspector.OwnedCharacter));
			Assert.True(File.Exists(Path.Combine(game.DataFolder, "playerprefs.txt")));
			Assert.Contains("> quit", game.Run("quit"));
		}

		[Fact]
		public void SavesSurviveARestartAndAFreshFolderStartsFromTheDefaults()
		{
			using var game = new GameHost();
			GameDataManager data = GameDataManager.GetInstance();
			data.UpdateCurrency(700);
			// 700 - 200 = 500 is checked after the restart; SetGem replaces the earlier UpdateGem,
			// so 2 is expected.
			data.UpdateCurrency(-200);
			data.SetSettingSoundVolume(0.25f);
			data.UpdateGem(3);
			data.SetGem(2);
			game.Restart();
			// Fetched again after Restart so the checks read the instance now in use.
			data = GameDataManager.GetInstance();
			Assert.Equal(500, data.GetCurrency());
			Assert.Equal(2, data.GetGem());
			Assert.Equal(0.25f, data.GetSettingSoundVolume());

			// A second host sees currency 0 and volume 1, not the values saved above.
			using var fresh = new GameHost();
			data = GameDataManager.GetInstance();
			Assert.Equal(0, data.GetCurrency());
			Assert.Equal(1f, data.GetSettingSoundVolume());
		}

		[Fact]
		public void InitSavesKeepsExistingValuesAndDeleteAllBringsBackTheDefaults()
		{
			using var game = new GameHost();
			GameDataManager data = GameDataManager.GetInstance();
			data.SetEnergy(2);
			data.UpdatePowerupMagnet(2);
			data.InitSaves();
			Assert.Equal(2, data.GetEnergy());
			// The magnet default of 1 plus 2 gives 3; InitSaves left both values as they were set.
			Assert.Equal(3, data.GetPowerupMagnet());
			PlayerPrefs.DeleteAll();
			data.InitSaves();
			Assert.Equal(5, data.GetEnergy());
			Assert.Equal(1, data.GetPowerupMagnet());
		}

		[Fact]
		public void CurrencyChangesRaisePlayerDataEvents()
		{
			using var game = new GameHost();
			int seen = -1;
			System.Action<int> onCurrency = value => seen = value;
			PlayerData.OnCurrencyChanged += onCurrency;
			try {
				GameDataManager.GetInstance().UpdateCurrency(40);
			} finally {
				PlayerData.OnCurrencyChanged -= onCurrency;
			}
			// A fresh host starts at currency 0, so the handler receives the new total, 40.
			Assert.Equal(40, seen);
			Assert.Equal(40, PlayerData.currency);
		}
	}
}
