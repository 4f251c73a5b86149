/*
 * xUnit tests that drive a headless game through GameHost with text commands such as click, wait,
 * type, hold and key, then check the game's log, its screen dump, its saved data and the state of
 * the bridge classes. Static switches on FacebookBridge, PlayGameServices and LocalServer are set
 * before a game is built or before a click, and are put back in finally blocks so that later tests
 * in the same process start from the default. Server answers arrive in real time, so tests that
 * wait on them poll through WaitFor instead of a fixed wait.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CYNEVEL;
using StandIns.EvsarixA;
using StandIns.Services;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 10: Facebook, leaderboards, game services, analytics, the events server, the debug console
	// and the screenshot.
	public class SocialTests
	{
		/// <summary>
		/// The command that opens the leaderboard view; most tests start from it.
		/// </summary>
		const string ToRanking = "click LeaderBoard";

		// The local server answers in real time while game time runs as fast as frames go: lets the game
		// run on until its log from that point shows that text (10 s at most) and returns the log from there.
		static string WaitFor(GameHost game, string text, int from = 0)
		{
			// Only the log after from is searched, so text from before that point cannot end the
			// wait early; 500 passes of a 20 ms sleep make up the 10 s. If the text never shows,
			// the loop still returns and the caller's asserts report the failure.
			for (int i = 0; i < 500 && !game.Log.ToString().Substring(from).Contains(text); i++) {
				// The sleep gives the server real time to answer, and the 0.05 s game step lets
				// the game handle whatever has arrived.
				Thread.Sleep(20);
				game.Run("wait 0.05");
			}
			return game.Log.ToString().Substring(from);
		}

		[Fact]
		public void FacebookLoginPostsThePendingHighScoreThenBuildsTheRankingWithPictures()
		{
			using var game = new GameHost();
			// The score is left pending before login, so a successful login is what should post
			// it.
			GameDataManager.GetInstance().SetPendToPostHighestScore(321);
			game.Run(ToRanking, "click FBRanking", "click FacebookLogin");
			// The picture request is the last step of building the ranking, so by then the score
			// post and the rows are in the log.
			string log = WaitFor(game, "/picture.png");
			Assert.Contains("facebook api POST /me/scores {\"score\":321}", log);
			// A successful post clears the pending score to 0.
			Assert.Equal(0, GameDataManager.GetInstance().GetPendToPostHighestScore());
			Assert.Matches("GET /graph/[0-9a-f]+/picture.png", log);
			string screen = game.Screen();
			Assert.Contains("FacebookRow(Clone)/Score: 321", screen);
			// The login button's label is gone once the player is logged in.
			Assert.DoesNotContain("FacebookLogin/Label", screen);
			game.Run("click Back", "click Options");
			Assert.Contains("LoginFb/Label: Logout Facebook", game.Screen());
			Assert.Contains("facebook: logged out", game.Run("click LoginFb"));
			Assert.Contains("LoginFb/Label: Login Facebook", game.Screen());
		}

		[Fact]
		public void OpeningTheRankingWhileLoggedInPostsThePendingHighScoreAndShowsTheList()
		{
			using var game = new GameHost();
			// Logging in from Options first means the later post comes from opening the ranking,
			// not from a login.
			game.Run("click Options", "click LoginFb", "click Back");
			GameDataManager.GetInstance().SetPendToPostHighestScore(77);
			Assert.Contains("facebook api POST /me/scores {\"score\":77}", game.Run(ToRanking, "click FBRanking", "wait 1"));
			string screen = game.Screen();
			Assert.Contains("FacebookRow(Clone)/Score: 77", screen);
			// After one second no loading placeholder is left on the ranking.
			Assert.DoesNotContain("Facebook/Loading", screen);
		}

		[Theory]
		[InlineData("cancel", "onFacebookCancelLogin")]
		[InlineData("no network", "onFacebookSessionFail")]
		public void ACancelledOrFailedFacebookLoginPostsNothingAndKeepsTheScorePending(string answer, string callback)
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().SetPendToPostHighestScore(50);
			// Chooses how the login ends; each data row pairs that answer with the callback name
			// the log must show.
			FacebookBridge.LoginAnswer = answer;
			string log = game.Run(ToRanking, "click FBRanking", "click FacebookLogin", "wait 1");
			Assert.Contains("Method=" + callback, log);
			Assert.DoesNotContain("/me/scores", log);
			Assert.Equal(50, GameDataManager.GetInstance().GetPendToPostHighestScore());
			// The login button is still offered after the failed attempt.
			Assert.Contains("FacebookLogin/Label", game.Screen());
		}

		[Fact]
		public void TheRankingListsScoresHighestFirstWithTheirRanks()
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().SetPendToPostHighestScore(120);
			// With friends at 50 and 300 and the player at 120, the expected order is Bob, the
			// player, Ann.
			FacebookBridge.AddFriend("friend-a", "Ann", 50);
			FacebookBridge.AddFriend("friend-b", "Bob", 300);
			game.Run(ToRanking, "click FBRanking", "click FacebookLogin", "wait 1");
			// Each ranking row dumps three lines, Rank, UserName and Score, so rows 0 to 2 are
			// Bob, 3 to 5 the player and 6 to 8 Ann.
			string[] rows = game.Screen().Split('\n').Where(l => l.StartsWith("FacebookRow(Clone)/")).Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "FacebookRow(Clone)/Rank: 1", "FacebookRow(Clone)/UserName: Bob", "FacebookRow(Clone)/Score: 300" }, rows.Take(3));
			Assert.Equal("FacebookRow(Clone)/Score: 120", rows[5]);
			// Skip(6) must equal exactly three lines, so no fourth row may follow Ann.
			Assert.Equal(new[] { "FacebookRow(Clone)/Rank: 3", "FacebookRow(Clone)/UserName: Ann", "FacebookRow(Clone)/Score: 50" }, rows.Skip(6));
		}

		[Fact]
		public void GameServicesSignInPostsTheBestScoreAndAchievementsThenShowsTheBoards()
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().SetHighestScore(777);
			// A finished mission gives the sign-in an achievement to report.
			GameDataManager.GetInstance().SetMission(MissionsController.MissionList.Run500, true);
			string log = game.Run(ToRanking, "click GameServiceLeaderBoard", "wait 1", "click GoogleAchievement");
			Assert.Contains("[GameServices] score 777 posted to score", log);
			// The leaderboard lists the player under the machine's user name.
			Assert.Contains("[GameServices] leaderboard score: 1. " + Environment.UserName + " 777", log);
			Assert.Contains("[GameServices] achievements unlocked: mission_Run500", log);
			// After the send, the flag that records achievements as sent is true.
			Assert.True(GameDataManager.GetInstance().GetLastTimeHaveSentAchievement());
		}

		[Fact]
		public void AScoreThatCannotBePostedStaysTheBestScoreAndIsPostedAtTheNextSignIn()
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().SetHighestScore(900);
			try {
				// Offline makes the sign-in fail; finally puts it back even if the assert throws.
				PlayGameServices.Offline = true;
				Assert.Contains("sign-in failed", game.Run(ToRanking, "click GoogleLogin", "wait 1"));
			} finally {
				PlayGameServices.Offline = false;
			}
			// The failed sign-in leaves no gameservices.txt in the data folder.
			Assert.False(File.Exists(Path.Combine(game.DataFolder, "gameservices.txt")));
			// The second sign-in still posts 900, so the best score survived the failure.
			Assert.Contains("score 900 posted to score", game.Run("click GoogleLogin", "wait 1"));
		}

		[Fact]
		public void TheGameServiceButtonSignsInInsteadOfDeletingTheSaves()
		{
			using var game = new GameHost();
			GameDataManager.GetInstance().UpdateCurrency(1234);
			Assert.Contains("signed in", game.Run(ToRanking, "click GameServiceLogin", "wait 1"));
			// The balance is unchanged, so the button did not reset the saves.
			Assert.Equal(1234, GameDataManager.GetInstance().GetCurrency());
		}

		[Fact]
		public void AnalyticsRecordsTheGamesEvents()
		{
			using var game = new GameHost();
			// The session-start event is logged while the host is built, so the log from before
			// Run is included.
			string log = game.Log.ToString() + game.Run(ToRanking);
			Assert.Contains("[Analytics] event: Game - Session Start", log);
			Assert.Contains("[Analytics] event: @ To Leaderboard", log);
			Assert.Contains("@ To Leaderboard", FlurryAnalytics.recordedEvents);
		}

		[Fact]
		public void TheEventsServerRegistersThenLogsInAndTheBannerIsShownAsOftenAsItRepeats()
		{
			using var game = new GameHost();
			// On a first start the user registers, the banner loads and is counted once in
			// EventSave.
			string log = WaitFor(game, "- Successfully loaded event texture");
			Assert.Contains("- Registration completed", log);
			Assert.Contains("- Successfully loaded event texture: 1", log);
			Assert.Contains("<shownCount>1</shownCount>", File.ReadAllText(Path.Combine(game.DataFolder, "EventSave")));
			// The second wait only searches the log the restart adds.
			int from = game.Log.ToString().Length;
			game.Restart();
			log = WaitFor(game, "- Event query completed", from);
			Assert.Contains("- Login completed", log);
			Assert.Contains("- Event query completed", log);
			// After the restart the banner texture is not loaded again.
			Assert.DoesNotContain("Try to load event texture", log);
		}

		[Fact]
		public void AFailedEventsRequestTakesTheErrorPath()
		{
			// Set before the host is built, so the very first registration request fails.
			LocalServer.Down = true;
			try {
				using var game = new GameHost();
				string log = WaitFor(game, "! Cannot register user");
				// The log is passed as the message, so a failure shows what the game did.
				Assert.True(log.Contains("! Cannot register user"), log);
				Assert.False(File.Exists(Path.Combine(game.DataFolder, "EventUserData")));
			} finally {
				LocalServer.Down = false;
			}
		}

		// The banner chosen: within its dates, not shown up to its repeats, the lowest priority number,
		// in the device's language or else the event's default language.
		[Theory]
		[InlineData("English", 1, -1, 2, "2_en")]
		[InlineData("English", 3, 1, 2, "2_en")]
		[InlineData("French", 1, 1, 2, "1_en")]
		public void TheEventBannerIsChosenByDatesPriorityAndLanguage(string defaultLang, int priority1, int daysLeft1, int priority2, string banner)
		{
			// Builds one event that started three days ago and ends daysLeft days from now,
			// repeats twice and only has image data under the default language, whose image file
			// is always named id_en.png on the local server. Row 1: event 1 ended a day ago, so
			// event 2 wins. Row 2: both are within their dates and priority 2 beats 3, so event 2.
			// Row 3: both are within their dates and event 1 has priority 1, so 1_en is loaded
			// even though the language is French.
			Func<int, int, int, string> ev = (id, priority, daysLeft) =>
				"{\"event_id\":" + id + ",\"start_date\":\"" + Date(-3) + "\",\"end_date\":\"" + Date(daysLeft) + "\",\"now\":\"" + Date(0) + "\",\"repeats\":\"2\",\"priority\":" + priority +
				",\"type\":\"banner\",\"config\":{\"default_lang\":\"" + defaultLang + "\",\"delete\":0,\"disable\":0,\"" + defaultLang + "\":{\"imgsd\":\"x\",\"imghd\":\"" + LocalServer.Start() + "events/banner/" + id + "_en.png\",\"linkurl\":\"x\"}}}";
			// Replaces the server's event list for this test; finally clears it.
			LocalServer.EventsJson = "[" + ev(1, priority1, daysLeft1) + "," + ev(2, priority2, 5) + "]";
			try {
				using var game = new GameHost();
				string log = WaitFor(game, "- Successfully loaded event texture");
				Assert.Contains("GET /events/banner/" + banner + ".png", log);
				// Only one banner is requested.
				Assert.Single(log.Split('\n').Where(l => l.Contains("GET /events/banner/")));
			} finally {
				LocalServer.EventsJson = null;
			}
		}

		static string Date(int days)
		{
			// A fixed pattern in the invariant culture keeps the date text the same on any machine
			// culture.
			return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void TheDebugConsoleTakesItsCommandsAndSuggests()
		{
			// With the console on, the start grants 999999 coins and 999 gems, as the asserts
			// below rely on.
			using var game = new GameHost(debugConsole: true);
			try {
				GameDataManager data = GameDataManager.GetInstance();
				Assert.Equal(999999, data.GetCurrency());
				string log = game.Run("type LogInput add coins 100", "type LogInput add gems 5", "type LogInput msg LogController i_Log hello", "type LogInput /");
				Assert.Equal(999999 + 100, data.GetCurrency());
				Assert.Equal(999 + 5, data.GetGem());
				Assert.Contains("[LogController] hello", log);
				// Passing an argument to loadDefaultSuggestions does not match its signature, and
				// the console reports that.
				Assert.Contains("signature mismatch in method loadDefaultSuggestions", game.Run("type LogInput msg LogController loadDefaultSuggestions x"));
				// Holding Menu for 1.5 s opens the log display.
				game.Run("hold Menu 1.5");
				Assert.Contains("LogDisplay/Log: ", game.Screen());
				// A suggestion button reading "add coins " is in the scene.
				Assert.Contains(HeadlessEngine.SceneObjects(), go => go.name == "Suggestion(Clone)" && go.GetComponent<LogSuggestionButton>().label.text == "add coins ");
				// The grant at a game start lowers no balance that is already above it.
				data.SetGem(5000);
				data.SetCurrency(2000000);
				game.Restart(debugConsole: true);
				Assert.Equal(5000, GameDataManager.GetInstance().GetGem());
				Assert.Equal(2000000, GameDataManager.GetInstance().GetCurrency());
			} finally {
				// The console's grant at every game start is a handler of a static event: it would outlive this game in the test process.
				FieldInfo onGameInit = typeof(GameController).GetField("OnGameInit", BindingFlags.Static | BindingFlags.NonPublic);
				// The field is read again on each pass because Delegate.Remove returns a new
				// delegate and leaves the old one unchanged.
				foreach (Delegate handler in ((Delegate)onGameInit.GetValue(null)).GetInvocationList().Where(h => h.Target is LogController))
					onGameInit.SetValue(null, Delegate.Remove((Delegate)onGameInit.GetValue(null), handler));
			}
		}

		[Fact]
		public void TheScreenshotKeySavesAScreenshot()
		{
			using var game = new GameHost();
			// One second of game time gives the screenshot time to be written.
			game.Run("key S", "wait 1");
			// Exactly one Screenshot_*.png file must be in the Screenshot folder.
			Assert.Single(Directory.GetFiles(Path.Combine(game.DataFolder, "Screenshot"), "Screenshot_*.png"));
		}
	}
}
