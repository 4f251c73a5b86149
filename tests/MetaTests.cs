/*
 * These tests cover the meta game around the runs: missions, energy recharge, the daily bonus and
 * lucky draw, referral codes, stats, app events and the review prompt. Each test boots a GameHost
 * and reaches the game's state through the GameDataManager singleton and other controllers. Saved
 * values are written directly to set up a case, and a restart often checks what survives a
 * reopening. Runs are driven to game over with fixed random seeds so that the roads repeat between
 * runs. Private members are reached by reflection where no public path exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using CYNEVEL;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 9: missions, energy, daily bonus, referral, stats, promotions and PPA, the review prompt.
	public class MetaTests
	{
		/// <summary>
		/// This is a shortcut to the save data singleton, read afresh on each use so that it always
		/// refers to the current boot's instance.
		/// </summary>
		static GameDataManager Data { get { return GameDataManager.GetInstance(); } }

		// The road of the runs these tests make: the same each time.
		public MetaTests()
		{
			// xUnit builds a new instance for each test, so every test starts from seed 1.
			UnityEngine.Random.InitState(1);
		}

		// Lets the run go on until the runner dies and the game over screen shows.
		static string RunToGameOver(GameHost game)
		{
			// This allows at most 240 steps of 0.25 s, which is 60 s of game time. If the runner
			// is still alive after that, the assert after the loop fails.
			for (int i = 0; i < 240 && GameController.GetInstance().currentGameState != GameController.gameState.gameOver; i++)
				game.Run("wait 0.25");
			Assert.Equal(GameController.gameState.gameOver, GameController.GetInstance().currentGameState);
			return game.Screen();
		}

		static T Call<T>(object target, string method, params object[] args)
		{
			// The lookup includes non-public instance methods. If the name is not found, GetMethod
			// returns null and the call throws NullReferenceException, and a wrong T throws
			// InvalidCastException.
			return (T)target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		// ----- missions -----

		[Fact]
		public void MissionListShowsEachMissionsState()
		{
			using var game = new GameHost();
			// Coin100 is marked done in advance, so its row must show Done while Amateur Jogger,
			// which is not done, shows Open.
			Data.SetMission(MissionsController.MissionList.Coin100, true);
			string screen = game.Run("click Mission", "wait 0.5", "screen");
			Assert.Contains("views on: Mission", screen);
			Assert.Contains("MissionRow(Clone)/Name: Spare Change?\nMissionRow(Clone)/Info: Collect 100 coins\nDone/Label: Done\n", screen.Replace("\r", ""));
			Assert.Contains("MissionRow(Clone)/Name: Amateur Jogger\nMissionRow(Clone)/Info: Run 500 meters\nNotDone/Label: Open\n", screen.Replace("\r", ""));
			// Opened again, the list scrolls again.
			game.Run("click Back", "wait 0.5", "click Mission", "wait 0.5");
			// The scroll camera must be enabled again after the list is closed and reopened.
			Assert.True(GameObject.Find("ScrollCamera").GetComponent<UIDraggableCamera>().enabled);
		}

		[Fact]
		public void MissionMetInARunUnlocksRaisesTheMultiplierGrantsItsRewardAndIsReported()
		{
			using var game = new GameHost();
			// All power-ups bought up to level 2: "All Prepped" is met when the run starts; its reward is 2 gems.
			foreach (Func<int, int> upgrade in new Func<int, int>[] { Data.UpdatePowerupBoost, Data.UpdatePowerupCoinValues,
				Data.UpdatePowerupInvisibility, Data.UpdatePowerupMagnet, Data.UpdatePowerupMegaCoin })
				upgrade(1);
			game.Run("click TapToStart", "wait 2");
			Assert.True(Data.GetMission(MissionsController.MissionList.BasicPowers));
			// One achieved mission raises the multiplier from 1 to 2, and the HUD must show x2.
			Assert.Equal(2, GameController.GetInstance().currentMultiplier);
			string hud = game.Screen();
			Assert.True(hud.Contains("Status/Multiplier: x2"), hud);
			Assert.Equal(2, Data.GetGem());
			string report = RunToGameOver(game);
			game.Run("wait 0.25");
			// 03 is the two gems from the mission plus the one gem every finished game grants.
			Assert.Contains("MissionClear/Reward: +03", game.Screen());	// the reward, and the gem every game gives
			Assert.Matches("views on: [^\n]*MissionClear", report);
			Assert.Contains("ReportRow(Clone)/Name: All Prepped", report);
			Assert.Contains("NextMission/Name: Amateur Jogger", report);
			// After three more seconds the mission-clear overlay must have closed by itself.
			game.Run("wait 3");
			Assert.DoesNotContain("MissionClear", game.Screen());
			game.Restart();
			Assert.True(Data.GetMission(MissionsController.MissionList.BasicPowers));
			// The mission's unlock and the achieved count are read after a restart, so both must
			// have been saved.
			Assert.Equal(1, Data.GetAchievedMissionCount());
		}

		// ----- energy -----

		[Fact]
		public void ARunCostsOneEnergyTheTimerShowsTheTimeLeftAndWithNoEnergyNoRun()
		{
			using var game = new GameHost();
			game.Run("click TapToStart", "wait 2");
			// The start energy is 5 here, and one run costs one unit.
			Assert.Equal(4, Data.GetEnergy());
			GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.MainMenu);
			string screen = game.Run("wait 1.5", "screen");
			// A charge takes 1080 s, which is 18:00. About two to three seconds in, the timer
			// reads 17:5x.
			Assert.Contains("Energy/Timer: 17:5", screen);
			Assert.Contains("AddEnergy/Label", screen);
			// Splitting on the label gives one more part than it has matches, so 4 means four
			// counter lines, one per unit of energy held.
			Assert.Equal(4, screen.Split("Energy/Counter").Length - 1);
			Data.SetEnergy(0);
			// With no energy, tapping start must open AddEnergy over the title and stay in the
			// start menu without spending anything.
			string log = game.Run("click TapToStart", "screen");
			Assert.Contains("views on: Title, AddEnergy", log);
			Assert.Equal(GameController.gameState.startMenu, GameController.GetInstance().currentGameState);
			Assert.Equal(0, Data.GetEnergy());
		}

		// The charge start time is saved: energy recharges one unit per 1080 s while the game is closed, up to 5.
		[Theory]
		[InlineData(2, 1000, 2)]
		[InlineData(2, 1100, 3)]
		[InlineData(2, 3 * 1080 + 5, 5)]
		[InlineData(0, 100 * 1080, 5)]
		public void EnergyRechargesAcrossARestart(int energy, int secondsAgo, int expected)
		{
			using var game = new GameHost();
			Data.SetEnergy(energy);
			// The saved time is a local DateTime string, which the game parses when it boots
			// again.
			Data.SetEnergyChargeStartTime(DateTime.Now.AddSeconds(-secondsAgo).ToString());
			game.Restart();
			// Worked cases: 1000 s gives no full unit, so the energy stays at 2; 1100 s gives one
			// unit, so it becomes 3; 3 × 1080 + 5 s gives three units, so it reaches 5; and 100
			// charges from 0 still stop at 5.
			Assert.Equal(expected, Data.GetEnergy());
		}

		[Fact]
		public void EnergyRechargesWhileTheGameRuns()
		{
			using var game = new GameHost();
			Data.SetEnergy(3);
			Data.SetEnergyChargeStartTime(DateTime.Now.AddSeconds(-10).ToString());
			game.Restart();
			Assert.Equal(3, Data.GetEnergy());
			// The charge started 10 s ago: after 1080 s more the controller adds one.
			Assert.InRange(EnergyController.GetInstance().getChargeRemainingSeconds(), 1060f, 1071f);
		}

		// ----- daily bonus -----

		[Fact]
		public void DailyBonusGivesAStampADayAndRespectsTheNextCollectTime()
		{
			using var game = new GameHost();
			string screen = game.Run("click DailyBonus", "wait 1", "screen");
			Assert.Equal(1, Data.GetNumCollectedStamp());
			Assert.Contains("Stamp1/Label: Stamp 1", screen);
			Assert.DoesNotContain("Stamp2/Label", screen);
			double next = (DateTime.Parse(Data.GetNextCollectStampTime()) - DateTime.Now).TotalSeconds;
			// The next stamp is due one day later, which is 86 400 s. The range allows for the
			// time spent in the test.
			Assert.InRange(next, 86390, 86401);
			game.Run("click Confirm", "click DailyBonus", "wait 1");
			// Opening the view again before the saved time must not give another stamp.
			Assert.Equal(1, Data.GetNumCollectedStamp());
			// A day later (the saved time rewritten), the debug key opens the view and the second stamp comes.
			Data.SetNextCollectStampTime(DateTime.Now.AddSeconds(-5).ToString());
			screen = game.Run("click Confirm", "key Q", "wait 1.5", "screen");
			Assert.Equal(2, Data.GetNumCollectedStamp());
			Assert.Contains("Stamp2/Label: Stamp 2", screen);
		}

		[Fact]
		public void ThirdStampOpensTheLuckyDrawWhosePrizeIsSaved()
		{
			using var game = new GameHost();
			// Two stamps are already collected and the next one is due, so this visit gives the
			// third stamp and with it the lucky draw.
			Data.SetNumCollectedStamp(2);
			Data.SetNextCollectStampTime(DateTime.Now.AddSeconds(-5).ToString());
			int coins = Data.GetCurrency();
			string screen = game.Run("click DailyBonus", "wait 2.5", "screen");
			int prize = Data.GetCurrency() - coins;
			// The prize must be one of the third stamp's coin amounts. A new controller is built
			// only to read those amounts.
			Assert.Contains(prize, new DailyBonusController().bonusCoins3);
			Assert.Contains("Prize: +" + prize, screen);
			Assert.Equal(1, Data.GetLuckyDrawCount());
			// The draw resets the stamp count to 0 and counts one lucky draw.
			Assert.Equal(0, Data.GetNumCollectedStamp());
			game.Run("wait 2");
			Assert.Equal(GameController.gameState.startMenu, GameController.GetInstance().currentGameState);
			game.Restart();
			Assert.Equal(coins + prize, Data.GetCurrency());
			// The prize must be saved both in the spendable coins and in the all-time coin total.
			Assert.Equal(prize, Data.GetTotalCoins());
		}

		// The draw picks each prize with its chance (3 %, 4 %, 15 % ... 2 %).
		[Fact]
		public void LuckyDrawPrizesFollowTheirChances()
		{
			using var game = new GameHost();
			DailyBonusController bonus = UnityEngine.Object.FindObjectOfType<DailyBonusController>();
			var counts = new Dictionary<int, int>();
			const int draws = 20000;
			UnityEngine.Random.InitState(7);
			for (int i = 0; i < draws; i++) {
				// Each call draws one prize with argument 2 and counts how often each amount comes
				// up.
				int prize = Call<int>(bonus, "GetBonusCoin", 2);
				counts[prize] = counts.TryGetValue(prize, out int n) ? n + 1 : 1;
			}
			// Each amount's share of the 20 000 draws must lie within one percentage point of its
			// configured chance.
			for (int i = 0; i < bonus.bonusCoins3.Length; i++)
				Assert.InRange(counts.GetValueOrDefault(bonus.bonusCoins3[i]) / (float)draws, bonus.bonusCoinChances3[i] - 0.01f, bonus.bonusCoinChances3[i] + 0.01f);
		}

		// ----- referral -----

		static string OwnCode(GameHost game)
		{
			// The reachability check (a ping of the stand-in server on this machine) answers in real time.
			FieldInfo connected = typeof(ReferralController).GetField("IsThereConnection", BindingFlags.Instance | BindingFlags.NonPublic);
			// The loop makes at most 300 tries. Each one sleeps 10 ms of real time, so the ping
			// can answer, and runs 0.1 s of game time, so the controller can see the answer.
			for (int i = 0; i < 300 && !(bool)connected.GetValue(ReferralController.GetInstance()); i++) {
				Thread.Sleep(10);
				game.Run("wait 0.1");
			}
			// The server must have received a ping, and the own code is read only after the
			// connection is known.
			Assert.True(StandIns.PingServer.Requests > 0);
			return Data.GetReferralCode();
		}

		// A code with the checksum the game gives: the sum of the five other hex digits mod 16 at index 1.
		static string WithChecksum(string five)
		{
			int sum = 0;
			foreach (char c in five)
				sum += Convert.ToInt32(c.ToString(), 16);
			// For example, "12345" has the sum 15, so the code is "1F2345". "FFFFF" has 75 mod 16
			// = 11, giving "FBFFFF", and "00000" gives "000000".
			return five.Substring(0, 1) + (sum % 16).ToString("X") + five.Substring(1);
		}

		[Fact]
		public void FriendsCodeIsAcceptedOnceAndRewardsWhileOwnRepeatedAndBadCodesAreRefused()
		{
			using var game = new GameHost();
			string own = OwnCode(game);
			Assert.Matches("^[0-9A-F]{6}$", own);
			string screen = game.Run("click Referral", "screen");
			Assert.Contains("Referral/OwnCode: " + own, screen);

			// The friend's code must differ from the player's own code, so if 12345 happens to
			// produce the own code, 12346 is used instead.
			string friend = WithChecksum("12345") == own ? WithChecksum("12346") : WithChecksum("12345");
			screen = game.Run("type FriendCode " + friend, "screen");
			Assert.Equal(1, Data.GetRefferedFriends());
			// An accepted code counts one referred friend and unlocks the Puppy_6 character.
			Assert.True(Data.GetCharacterUnlocked("Puppy_6"));
			Assert.Contains("Referral_success", screen);
			Assert.Contains("Referral/FriendCount: 1", screen);
			game.Run("click Close");

			// Three codes are refused: the same friend code a second time, the player's own code,
			// and the friend code with its checksum digit raised by one mod 16.
			foreach (string refused in new[] { friend, own, friend.Substring(0, 1) + ((Convert.ToInt32(friend.Substring(1, 1), 16) + 1) % 16).ToString("X") + friend.Substring(2) }) {
				screen = game.Run("type FriendCode " + refused, "screen");
				Assert.Contains("PopUp/Message: The referral code is invalid.", screen);
				game.Run("click PopUp/Close");
			}
			Assert.Equal(1, Data.GetRefferedFriends());
		}

		[Theory]
		[InlineData("12345")]
		[InlineData("FFFFF")]
		[InlineData("00000")]
		public void ReferralCodeChecksumRule(string five)
		{
			using var game = new GameHost();
			ReferralController referral = ReferralController.GetInstance();
			string code = WithChecksum(five);
			Assert.True(Call<bool>(referral, "verifyReferralCode", code));
			// The check ignores case, so the lowercase hex digits must also pass.
			Assert.True(Call<bool>(referral, "verifyReferralCode", code.ToLowerInvariant()));
			// The checksum digit at index 1 is raised by one mod 16; for example, "1F2345" becomes
			// "102345".
			string wrongSum = code.Substring(0, 1) + ((Convert.ToInt32(code.Substring(1, 1), 16) + 1) % 16).ToString("X") + code.Substring(2);
			Assert.False(Call<bool>(referral, "verifyReferralCode", wrongSum));
			// A five-character code must fail, and so must a code whose last character is not a
			// hex digit.
			Assert.False(Call<bool>(referral, "verifyReferralCode", code.Substring(0, 5)));
			Assert.False(Call<bool>(referral, "verifyReferralCode", code.Substring(0, 5) + "G"));
			string generated = Call<string>(referral, "generateReferralCode");
			// A code the controller generates itself must pass its own check.
			Assert.True(Call<bool>(referral, "verifyReferralCode", generated));
			// The code saved as the player's own must be refused.
			Assert.False(Call<bool>(referral, "verifyReferralCode", Data.GetReferralCode()));
		}

		// ----- stats, promotions and PPA, review -----

		[Fact]
		public void StatsShowTotalsAndRecordsAfterRuns()
		{
			using var game = new GameHost();
			int distance = 0, coins = 0;
			// Each run that ends is counted once: neither a pause (the back key) nor the next start adds it again.
			for (int run = 0; run < 2; run++) {
				game.Run("click TapToStart");
				if (run == 0)
					game.Run("wait 2", "key Escape", "click Pause/Resume", "wait 4");
				string over = RunToGameOver(game);
				// The distance label reads like "123m", so the m and any carriage return are
				// trimmed before parsing.
				distance += int.Parse(over.Split("RunStats/Distance: ")[1].Split('\n')[0].TrimEnd('m', '\r'));
				coins += int.Parse(over.Split("RunStats/Coins: ")[1].Split('\n')[0].Trim());
				game.Run("click BackMenuFromGameOver");
			}
			string screen = game.Run("click Stats", "wait 4", "screen");
			Assert.Contains("StatsDisplay/LongestRun: " + Data.GetLongestRun() + "m", screen);
			Assert.Contains("StatsDisplay/TotalGames: 2\n", screen.Replace("\r", ""));
			Assert.Contains("StatsDisplay/TotalDistance: " + distance + "m", screen);
			Assert.Contains("StatsDisplay/TotalCoins: " + coins + "\n", screen.Replace("\r", ""));
			// The highest score is zero-padded to eight digits (4321 prints as 00004321) and the
			// available coins to six.
			Assert.Contains("StatsDisplay/HighestScore: " + Data.GetHighestScore().ToString("D8"), screen);
			Assert.Contains("StatsDisplay/AvailableCoins: " + Data.GetCurrency().ToString("D6"), screen);
		}

		[Fact]
		public void SecondDayAndMissionReportAppEventsAreReportedThroughTheSdk()
		{
			using var game = new GameHost();
			// A first login a day and a half ago means this boot falls on the second day, which
			// must report the playsecondday event.
			Data.SetFirstTimeLoginDate(DateTime.Now.AddDays(-1.5).ToString());
			game.Restart();
			game.Run("wait 1");
			Assert.Contains("app event reported: PPA: playsecondday", game.Log.ToString());
			// Promotions: every third store, pause or mission report visit reports its promo event.
			game.Run("click Store", "click Store/Back", "click TapToStart", "wait 3", "click Pause", "click Resume");
			RunToGameOver(game);
			Assert.DoesNotContain("app event reported: promo1", game.Log.ToString());
			// After these visits promo4 must have been reported and promo1 must not.
			Assert.Contains("app event reported: promo4", game.Log.ToString());
		}

		[Fact]
		public void ReviewIsAskedAfterEnoughGamesOnceItsTimeHasCome()
		{
			using var game = new GameHost();
			// Two games are already counted, so the run below is the third game, and it must not
			// prompt for a review yet.
			Data.UpdateTotalGames(2);
			game.Run("click TapToStart");
			RunToGameOver(game);
			Assert.DoesNotContain("review prompt", game.Log.ToString());
			Assert.Equal(string.Empty, Data.GetNextReviewTime());
			game.Run("click BackMenuFromGameOver", "click TapToStart");
			RunToGameOver(game);
			// The fourth finished game must show the prompt and save when the next review may
			// come.
			Assert.Contains("EtceteraAndroid review prompt: Rate Runner", game.Log.ToString());
			Assert.NotEqual(string.Empty, Data.GetNextReviewTime());
			Assert.Contains("alert: Rate Runner / Enjoying the game? Please rate it. [Rate now]", game.Screen());
			game.Run("click Rate now");
			// Choosing Rate now marks the game as reviewed and shows a thank-you message.
			Assert.True(Data.GetIsReviewed());
			Assert.Contains("Thank you for your support!", game.Screen());
		}
	}
}
