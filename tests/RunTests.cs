/*
 * These tests play runs through the host's game scene and check movement, collisions, deaths,
 * pausing, continuing, gear, power-ups, the tutorials, road themes and the scoring rules. Start
 * fixes the random seed, and the tutorials can be skipped, so each test sees the same road. Steer
 * plays like a watching player by reading the runner's current cell and progress each step and
 * sending swipes, arrow keys and tilts. Other tests set up state directly on GameController,
 * PlayerController and the save data, then call the game's methods and compare the results with
 * worked values.
 */
using System;
using CYNEVEL;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// Issue 6: the run, driven through the host's game scene. A first run carries the road tutorials,
	// so its road is fixed: five straight cells, then the jump, the duck and the fork tutorials.
	public class RunTests
	{
		/// <summary>
		/// These shortcuts read the singletons on each use, so they follow the current boot after a
		/// GameHost is created.
		/// </summary>
		static GameController Game { get { return GameController.GetInstance(); } }
		static PlayerController Player { get { return Game.playerController; } }
		static GameDataManager Data { get { return GameDataManager.GetInstance(); } }

		// Taps to start and waits for the run to begin (prepareRun takes one second).
		static void Start(GameHost game, int seed = 1, bool tutorials = true)
		{
			if (!tutorials)
				Data.SetCurrentRoadTutorialProgress(5);
			UnityEngine.Random.InitState(seed);
			// The one-second wait covers prepareRun, after which the state must be playing.
			game.Run("click TapToStart", "wait 1");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		}

		// Plays as a player watching the road would: jumps gaps and obstacles, slides under bars, turns
		// at corners and forks, leans away from the hole of a half tile and jumps to take a power-up
		// (the jump peaks 0.4 of a cell after the swipe), until the time is up or the run stops.
		static void Steer(GameHost game, float seconds)
		{
			// Each step runs one command, and the loop ends when the game time is used up or the
			// run stops playing, for example at a death or a pause.
			for (float start = Time.time; Time.time - start < seconds && Game.currentGameState == GameController.gameState.playing;) {
				RoadCell cell = Player.currentCell;
				float p = Player.cellProgress;
				RoadCell next = cell.getNext(Player.pendingDirection);
				// A power-up on the next cell is jumped for once progress passes 0.6, and the step
				// then goes back to the start of the loop.
				if (next != null && next.powerupType != PowerupsController.PowerupType.NONE && p > 0.6f) {
					// The wait lasts until progress reaches 1.05, just into the next cell, before
					// the swipe. With the peak 0.4 of a cell later, the jump tops out about 0.45
					// into the power-up's cell. The invariant culture keeps the decimal point,
					// which the command expects.
					game.Run("wait " + ((1.05f - p) / Player.playerSpeed).ToString(System.Globalization.CultureInfo.InvariantCulture), "swipe up");
					continue;
				}
				// After 0.7 of a cell the runner looks ahead to the next cell, so the lean is
				// already set when the runner enters it.
				RoadCell seen = p > 0.7f && next != null ? next : cell;
				string type = seen.type.ToString();
				// A Both tile has its hole on the left, then on the right; the others on their side's name.
				bool holeOnLeft = type.Contains("Both") ? seen != cell || p < 0.3f : type.EndsWith("_L");
				// The runner leans 0.15 away from the hole: a hole on the left gives +0.15 and one
				// on the right gives −0.15. Off half tiles the lean is 0.
				float lean = !type.StartsWith("I_Tile_Half") ? 0f : holeOnLeft ? 0.15f : -0.15f;
				// A tilt is sent only when the lean changes, so every other step costs just one
				// command.
				if (lean != Input.acceleration.x)
					game.Run("tilt " + lean.ToString(System.Globalization.CultureInfo.InvariantCulture));
				string command = "wait 0.1";
				switch (cell.type) {
				case RoadCell.cellType.I_Tile_Jump:
				case RoadCell.cellType.I_Tile_Broken:
				case RoadCell.cellType.I_Tile_Switch:
					// The swipe is made only early in the cell, before 0.3, and only once, because
					// a jump already under way is not repeated.
					if (p < 0.3f && Player.currentAction != PlayerController.playerAction.jumping)
						command = "swipe up";
					break;
				case RoadCell.cellType.I_Tile_Duck:
				case RoadCell.cellType.I_Tile_JumpDuck:
					// Ducking works the same way as jumping, but with a 0.35 window and the
					// sliding check.
					if (p < 0.35f && Player.currentAction != PlayerController.playerAction.sliding)
						command = "swipe down";
					break;
				case RoadCell.cellType.L_Tile:
				case RoadCell.cellType.T_Tile:
					// A turn is keyed only before 0.45 and while no turn is pending. The key's
					// side comes from comparing the exit with a right turn of the cell's
					// direction.
					if (p < 0.45f && Player.pendingDirection == Player.currentDirection)
						command = cell.exitDirection == RoadCell.TurnRight(cell.direction) ? "key RightArrow" : "key LeftArrow";
					break;
				}
				game.Run(command);
			}
		}

		static string Line(string screen, string label)
		{
			// This returns the text after "label: ", trimmed, from the first matching line, and
			// null when no line has the label.
			foreach (string line in screen.Split('\n'))
				if (line.StartsWith(label + ": "))
					return line.Substring(label.Length + 2).Trim();
			return null;
		}

		static int Number(string screen, string label)
		{
			// A trailing m is removed, so "Status/Distance: 123m" gives 123. A missing label makes
			// Line return null, and this call then throws.
			return int.Parse(Line(screen, label).TrimEnd('m'));
		}

		[Fact]
		public void TapToStartSpendsEnergyAndWithNoneOpensAddEnergy()
		{
			using var game = new GameHost();
			Data.SetEnergy(0);
			game.Run("click TapToStart");
			Assert.Contains("AddEnergy", game.Screen().Split('\n')[0]);
			Assert.Equal(GameController.gameState.startMenu, Game.currentGameState);
			Data.SetEnergy(3);
			game.Run("click TapToStart", "wait 1");
			// With energy 3 the run starts and spends one unit, leaving 2.
			Assert.Equal(2, Data.GetEnergy());
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		}

		[Fact]
		public void TheRunnerRunsAndTheHudsDistanceScoreAndCoinsRise()
		{
			using var game = new GameHost();
			Start(game);
			string before = game.Screen();
			game.Run("wait 2");
			string after = game.Screen();
			Assert.Contains("views on: InGame", after);
			Assert.True(Number(after, "Status/Distance") > Number(before, "Status/Distance"));
			Assert.True(Number(after, "Status/Score") > Number(before, "Status/Score"));
			// The coin count may stay the same in two seconds, so it is compared with >=.
			Assert.True(Number(after, "Status/Coins") >= Number(before, "Status/Coins"));
			Assert.Equal("x1", Line(after, "Status/Multiplier"));
		}

		[Fact]
		public void JumpAndDuckPassTheirObstaclesAndATurnAtTheFork()
		{
			using var game = new GameHost();
			Start(game);
			// Nineteen seconds of steering take the runner past the jump, duck and fork tutorials.
			// The runner must then still be playing and have left north by turning.
			Steer(game, 19f);
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			Assert.NotEqual(RoadCell.cellDirection.north, Player.currentDirection);
			Assert.True(Player.distanceTravelled > 180);
		}

		[Fact]
		public void LeaningAwayFromTheHoleOfAHalfTilePassesItWithoutAStumble()
		{
			using var game = new GameHost();
			Start(game, tutorials: false);
			int halfTiles = 0, stumbles = 0;
			RoadCell last = null;
			// The handler counts stumbles, and counts a half tile each time a player event finds
			// the runner on a new cell of that kind.
			PlayerController.PlayerEventHandler count = (type, player) => {
				if (type == PlayerController.playerEventType.playerStumbled) stumbles++;
				if (player.currentCell != last && (last = player.currentCell).type.ToString().StartsWith("I_Tile_Half")) halfTiles++;
			};
			PlayerController.PlayerEvent += count;
			Steer(game, 40f);
			// The handler is removed so that the static event does not keep it after the test.
			PlayerController.PlayerEvent -= count;
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			Assert.True(halfTiles > 0);
			Assert.Equal(0, stumbles);
		}

		[Fact]
		public void APowerupOverTheRoadIsTakenByAJumpThatPeaksUnderIt()
		{
			using var game = new GameHost();
			Data.UpdatePowerupMagnet(1);
			// With an appear chance of 1 every eligible spot carries a power-up, so Steer's jump
			// timing gets tried.
			GlobalSettings.GetInstance().powerupAppearChance = 1f;
			Start(game, tutorials: false);
			Steer(game, 20f);
			Assert.Contains("event: Power Up Collected", game.Log.ToString());
		}

		[Fact]
		public void NotJumpingHitsTheObstacleAndTheGameOverScreenShowsTheReasonAndStats()
		{
			using var game = new GameHost();
			Start(game);
			// The tutorial road's jump is not jumped, so within eleven seconds the runner dies on
			// it.
			string log = game.Run("wait 11");
			Assert.Contains("Death Reason: noJumpObstacle", log);
			string screen = game.Screen();
			Assert.Contains("views on: GameOver", screen);
			Assert.False(string.IsNullOrEmpty(Line(screen, "GameOver/DeathReason")));
			// No missions are done in fresh data, so the multiplier prints as 01x.
			Assert.Equal("Multiplier: 01x", Line(screen, "GameOver/Multiplier"));
			int score = Number(screen, "RunStats/Score");
			Assert.True(score > 0);
			// The data folder is fresh, so this run's score, distance and coins must become the
			// saved records.
			Assert.Equal(score, Data.GetHighestScore());
			Assert.Equal(Number(screen, "RunStats/Distance"), Data.GetLongestRun());
			Assert.Equal(Number(screen, "RunStats/Coins"), Data.GetMostCoins());
			game.Restart();
			Assert.Equal(score, GameDataManager.GetInstance().GetHighestScore());
		}

		[Fact]
		public void AMissedTurnKillsTheRunner()
		{
			using var game = new GameHost();
			Start(game);
			// The runner is steered past the first obstacles and then left alone, so the fork is
			// not turned and the runner dies with noTurn.
			Steer(game, 14f);
			game.Run("wait 5");
			Assert.Equal(PlayerController.playerCollisionResult.noTurn, Player.deathReason);
			Assert.Contains("views on: GameOver", game.Screen());
		}

		[Fact]
		public void AWrongSwipeStumblesAndASecondOneSoonAfterLetsTheChaserCatch()
		{
			using var game = new GameHost();
			Start(game);
			game.Run("key LeftArrow");
			// A left turn on a straight cell is a wrong move that counts one stumble but does not
			// end the run.
			Assert.Equal(1, Game.numStumbles);
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			// A second wrong move about a second later must let the chaser catch the runner.
			string log = game.Run("wait 1", "swipe right", "wait 2.5");
			Assert.Contains("Death Reason: caughtByMonster", log);
			Assert.Contains("views on: GameOver", game.Screen());
		}

		[Fact]
		public void RunningOutOfStaminaEndsTheRun()
		{
			using var game = new GameHost();
			Start(game);
			// With 60 stamina drained per second, two seconds are enough to run out.
			GlobalSettings.GetInstance().staminaDrainPerSecond = 60f;
			string log = game.Run("wait 2");
			Assert.Contains("Death Reason: noStamina", log);
		}

		[Fact]
		public void PauseByButtonAndEscapeAndResumeAfterTheCountdown()
		{
			using var game = new GameHost();
			Start(game);
			game.Run("click Pause");
			Assert.Contains("views on: Pause", game.Screen());
			int distance = Player.distanceTravelled;
			game.Run("wait 1", "click Resume");
			// The distance must not change while paused, and Resume only starts the countdown,
			// which shows 3 at first.
			Assert.Equal(distance, Player.distanceTravelled);
			Assert.Equal("3", Line(game.Screen(), "Countdown/Seconds"));
			game.Run("wait 3");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			game.Run("key Escape");
			Assert.Equal(GameController.gameState.pauseMenu, Game.currentGameState);
			// Escape during the pause resumes, and the three-second wait lets the countdown
			// finish.
			game.Run("key Escape", "wait 3");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
		}

		[Fact]
		public void ContinueAfterDeathPaysCoinsAndIsRefusedWithTooFew()
		{
			using var game = new GameHost();
			// A continue counts for the resurrect mission, whose reward would add to the coins.
			Data.SetMission(MissionsController.MissionList.Resurrect, true);
			Start(game);
			game.Run("wait 11");
			Assert.Equal(GameController.gameState.gameOver, Game.currentGameState);
			Data.SetCurrency(99);
			// With 99 coins the continue is refused and the game stays over.
			game.Run("click GameOver/Continue");
			Assert.Equal(GameController.gameState.gameOver, Game.currentGameState);
			Data.SetCurrency(150);
			game.Run("click GameOver/Continue");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			// 150 − 50 shows the first continue cost 100 coins, and the price doubles to 200
			// afterwards.
			Assert.Equal(50, Data.GetCurrency());
			Assert.Equal(200, Game.getContinuePrice());
			Assert.Equal(PlayerController.playerAction.running, Player.currentAction);
		}

		[Fact]
		public void ShieldAbsorbsAHit()
		{
			using var game = new GameHost();
			Data.SetUtilsShield(1);
			Data.SetIsUtilsShieldEquiped(true);
			Start(game);
			// Nine seconds reach the tutorial's jump obstacle, but the shield must take the hit in
			// place of a death.
			string log = game.Run("wait 9");
			Assert.DoesNotContain("Death Reason", log);
			Assert.True(Game.HealthShield < 1f);
		}

		[Fact]
		public void HeadStartBoostsThroughTheObstacles()
		{
			using var game = new GameHost();
			Data.UpdateUtilsAhead1000(1);
			Start(game);
			game.Run("click Ahead1000");
			Assert.True(Player.isBoosting);
			// Clicking the head start uses up the only item bought.
			Assert.Equal(0, Data.GetUtilsAhead1000());
			game.Run("wait 6");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			// Six seconds of boosting must carry the runner past the tutorial's obstacles and
			// beyond 150 units.
			Assert.True(Player.distanceTravelled > 150);
		}

		[Fact]
		public void ResurrectWingsBringTheRunnerBackAfterAHit()
		{
			using var game = new GameHost();
			Data.UpdateUtilsResurrect(1);
			Start(game);
			game.Run("click Resurrect");
			// The wings are used up on the click, and twelve seconds later the runner must still
			// be playing and running after the hit.
			Assert.Equal(0, Data.GetUtilsResurrect());
			game.Run("wait 12");
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			Assert.Equal(PlayerController.playerAction.running, Player.currentAction);
		}

		[Fact]
		public void PowerupsPickedUpStartTheirEffectsAndTimers()
		{
			// Each kind's effect and timer, through the pick-up call that a jump under it makes (see
			// APowerupOverTheRoadIsTakenByAJumpThatPeaksUnderIt).
			using var game = new GameHost();
			Start(game);
			PowerupsController powerups = PowerupsController.GetInstance();
			int coins = Game.currentCoins;
			powerups.powerupCollected(PowerupsController.PowerupType.MegaCoin, Vector3.zero, 0f);
			// A MegaCoin adds 50 coins at once, with no frame run.
			Assert.Equal(coins + 50, Game.currentCoins);
			powerups.powerupCollected(PowerupsController.PowerupType.Magnet, Vector3.zero, 0f);
			powerups.powerupCollected(PowerupsController.PowerupType.Invisible, Vector3.zero, 0f);
			game.Run("wait 0.1");
			Assert.True(Player.magnetActive);
			Assert.True(Player.isInvisible);
			Assert.True(Game.puMagnet.gameObject.activeSelf);
			// Magnet level 1 lasts 100 distance units (ten cells); invisibility protects meanwhile.
			game.Run("wait 11");
			Assert.False(Player.magnetActive);
			powerups.powerupCollected(PowerupsController.PowerupType.Boost, Vector3.zero, 0f);
			Assert.True(Player.isBoosting);
			GlobalSettings.GetInstance().staminaDrainPerSecond = 0f;
			// With no drain, the stamina stays at 10, so the pick-up's 30 gives exactly 40.
			Game._CurrentStamina = 10f;
			powerups.powerupCollected(PowerupsController.PowerupType.Stamina, Vector3.zero, 30f);
			Assert.Equal(40f, Game._CurrentStamina);
		}

		[Fact]
		public void AFirstRunShowsTheRoadTutorialsAndTheTutor()
		{
			using var game = new GameHost();
			Start(game);
			game.Run("wait 2.2");
			Assert.False(string.IsNullOrEmpty(Line(game.Screen(), "Tutor/Desc")));
			Steer(game, 12f);
			// Steering through the first tutorials leaves the saved tutorial progress at 2.
			Assert.Equal(2, Data.GetCurrentRoadTutorialProgress());
		}

		[Fact]
		public void TheThemeChangesInsideATunnel()
		{
			using var game = new GameHost();
			Start(game, 3, tutorials: false);
			// With seed 3 and no tutorials, thirty seconds of steering must pass a tunnel and
			// switch to theme index 1.
			Steer(game, 30f);
			Assert.Equal(GameController.gameState.playing, Game.currentGameState);
			Assert.Equal(1, RoadController.GetInstance().roadThemesIndex);
		}

		// ----- rules -----

		[Fact]
		public void ScoreIsTheMultiplierTimesDistanceCoinsAndPowerups()
		{
			using var game = new GameHost();
			Start(game);
			// Score and distance stop together on the frame the runner falls.
			game.Run("wait 11");
			// The score is reckoned before the runner moves in a frame, so it may trail the distance by that frame's step.
			int multiplier = Data.GetCurrentMultiplier();
			// For example, multiplier 1, 100 units, 4 coins and 1 power-up give 1 × (100 + 20 +
			// 25) = 145.
			int expected = multiplier * (Data.GetCurrentDistanceRun() + 5 * Data.GetCurrentCoins() + 25 * Game.numPowerupsCollected);
			// The difference must lie between 0 and the multiplier, which allows for one frame's
			// step of distance that the score has not yet counted.
			Assert.InRange(expected - Data.GetCurrentScore(), 0, multiplier);
		}

		[Theory]
		[InlineData(0, CoinController.CoinValue.Three, 3)]
		[InlineData(2, CoinController.CoinValue.Two, 2)]
		[InlineData(3, CoinController.CoinValue.Two, 4)]
		[InlineData(5, CoinController.CoinValue.One, 3)]
		public void ACoinsValueDoublesOrTriplesWithAStrongMagnet(int magnetLevel, CoinController.CoinValue value, int expected)
		{
			using var game = new GameHost();
			Start(game);
			Player.startMagnet();
			// The magnet level is set after the magnet starts. Per the data, a level 3 magnet
			// doubles a Two coin to 4 and a level 5 magnet triples a One coin to 3, while levels 0
			// and 2 leave the value unchanged.
			GameController.PowerupMagnet = magnetLevel;
			int coins = Game.currentCoins;
			Game.coinEvent(value, Player.transform.position);
			Assert.Equal(coins + expected, Game.currentCoins);
		}

		[Fact]
		public void ContinuePriceRisesWithEachContinue()
		{
			using var game = new GameHost();
			Start(game);
			Game.continueCurrencyType = CurrencyType.Gem;
			int[] prices = new int[4];
			for (int i = 0; i < prices.Length; i++) {
				prices[i] = Game.getContinuePrice();
				Game.continueGame();
			}
			// Gem prices go 1, 2, 3 and then stay at 3.
			Assert.Equal(new[] { 1, 2, 3, 3 }, prices);
			Game.continueCurrencyType = CurrencyType.Coin;
			// After three continues the coin price is 500.
			Assert.Equal(500, Game.getContinuePrice());
			Data.SetGem(0);
			Game.continueCurrencyType = CurrencyType.Gem;
			// With no gems and the gem currency chosen, continuing must be refused.
			Assert.False(Game.canContinue());
		}

		[Theory]
		[InlineData(RoadCell.cellType.I_Tile_Jump, 0.5f, PlayerController.playerAction.running, PlayerController.playerCollisionResult.noJumpObstacle)]
		[InlineData(RoadCell.cellType.I_Tile_Jump, 0.5f, PlayerController.playerAction.jumping, PlayerController.playerCollisionResult.none)]
		[InlineData(RoadCell.cellType.I_Tile_Duck, 0.5f, PlayerController.playerAction.jumping, PlayerController.playerCollisionResult.noDuck)]
		[InlineData(RoadCell.cellType.I_Tile_JumpDuck, 0.5f, PlayerController.playerAction.jumping, PlayerController.playerCollisionResult.none)]
		[InlineData(RoadCell.cellType.I_Tile_Broken, 0.4f, PlayerController.playerAction.running, PlayerController.playerCollisionResult.noJumpGap)]
		[InlineData(RoadCell.cellType.I_Tile_Broken, 0.5f, PlayerController.playerAction.running, PlayerController.playerCollisionResult.noJumpGapAlmost)]
		[InlineData(RoadCell.cellType.I_Tile_Broken, 0.6f, PlayerController.playerAction.running, PlayerController.playerCollisionResult.NoJumpGapOnlyJust)]
		[InlineData(RoadCell.cellType.I_Tile_Half_L, 0.5f, PlayerController.playerAction.running, PlayerController.playerCollisionResult.noLeanStumble)]
		public void CollisionDependsOnTheCellsWindowAndWhatTheRunnerDoes(RoadCell.cellType type, float progress,
			PlayerController.playerAction action, PlayerController.playerCollisionResult expected)
		{
			using var game = new GameHost();
			Start(game);
			// The pause keeps the running game from moving the runner while the test sets its cell
			// and progress.
			game.Run("click Pause");
			RoadController road = RoadController.GetInstance();
			// A prefab named after the cell type is read by reflection from RoadController and
			// instantiated only for its CellCollider.
			GameObject tile = (GameObject)UnityEngine.Object.Instantiate((GameObject)typeof(RoadController).GetField(TileField(type)).GetValue(road));
			var cell = new RoadCell();
			cell.setup(type, Vector3.zero, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			Player.currentCell = cell;
			Player.cellProgress = progress;
			// Last frame's progress is set just below the current one, so the check sees a short
			// step that ends at the given progress.
			Player.cellProgressLastFrame = progress - 0.01f;
			Player.currentAction = action;
			// On a broken tile, running at 0.4, 0.5 and 0.6 gives three different gap results, so
			// the outcome depends on where in the cell the runner is.
			Assert.Equal(expected, tile.GetComponent<CellCollider>().getCollisionResult(Player));
		}

		static string TileField(RoadCell.cellType type)
		{
			switch (type) {
			case RoadCell.cellType.I_Tile_Half_L: return "tile_I_Half";
			// For example, I_Tile_Jump maps to "tile_I_Jump", while I_Tile_Half_L uses the single
			// half tile field.
			default: return "tile_" + type.ToString().Replace("_Tile", "");
			}
		}

		[Fact]
		public void GearAbsorbsTheHitsItCoversAndDeathOtherwise()
		{
			using var game = new GameHost();
			Start(game);
			Game.HealthHelm = 0f;
			Game.HealthShield = -1f;
			// A helm with health 0 takes the duck hit, keeps the runner running and drops to −1.
			Player.killPlayer(PlayerController.playerCollisionResult.noDuck);
			Assert.Equal(PlayerController.playerAction.running, Player.currentAction);
			Assert.Equal(-1f, Game.HealthHelm);
			Game.HealthBoots = -1f;
			// With helm, shield and boots all at −1, the bomb hit must kill the runner with
			// hitBomb as the reason.
			Player.killPlayer(PlayerController.playerCollisionResult.hitBomb);
			Assert.Equal(PlayerController.playerAction.dying, Player.currentAction);
			Assert.Equal(PlayerController.playerCollisionResult.hitBomb, Player.deathReason);
		}
	}
}
