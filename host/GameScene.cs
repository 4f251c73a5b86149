/*
 * Builds the run scene without a renderer: cameras, the pool parent, global settings, the road,
 * the pickups, the cage, input, the chaser, the floor, audio and energy, and then GameController
 * with its HUD and its views. Components are wired through SceneKit.Set, which takes the component
 * followed by pairs of a member name and its value, and through direct field writes. Views are
 * shared panels that other areas may already have filled, so several steps look up an existing
 * object by name before making their own. RoadSight then writes a text picture of the road ahead
 * into the HUD each frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvsarixHost
{
	// The run: GameController, the characters, the chaser, the road, the camera and the HUD.
	public static class GameScene
	{
		public const float CellLength = 6f;

		/// <summary>
		/// Unlike the demo and test scenes, this builder never calls kit.Activate, so the caller
		/// must do that after Build returns.
		/// </summary>
		public static void Build(SceneKit kit)
		{
			// Cameras: the 3D one the run follows, and NGUI's.
			GameObject mainCamera = kit.Root("Main Camera");
			// The MainCamera tag is what lets Camera.main find this camera. The camera's default
			// target sits one unit above the origin, and the follow settings come in Y and Z
			// pairs, one pair for each named camera state.
			mainCamera.AddComponent<Camera>();
			mainCamera.tag = "MainCamera";
			GameObject cameraTarget = kit.Root("CameraTitleTarget");
			cameraTarget.transform.position = new Vector3(0f, 1f, 0f);
			SceneKit.Set(mainCamera.AddComponent<CameraController>(), "defaultTargetTransform", cameraTarget.transform,
				"followDistanceY_START", 2f, "followDistanceZ_START", 5f, "followDistanceY_RUN", 2.5f, "followDistanceZ_RUN", 5f,
				"followDistanceY_RUN_CLOSE", 2f, "followDistanceZ_RUN_CLOSE", 3f, "followDistanceY_TUNNEL", 1.5f, "followDistanceZ_TUNNEL", 3f,
				"followDistanceY_CHAR_STORE", 1.5f, "followDistanceZ_CHAR_STORE", 4f, "followDistanceY_CHAR_STORE_UPGRADE", 1.5f,
				"followDistanceZ_CHAR_STORE_UPGRADE", 3f, "lookAhead", 5f);
			// The orthographic NGUI camera is handed to InputController as CharStoreCamera, to
			// GameController as ui_GAME_Camera and to StaminaBar as ui_GAME_Camera.
			Camera uiCamera = kit.Root("UI Camera").AddComponent<Camera>();
			uiCamera.orthographic = true;

			// Code that looks up the pool parent finds it by the PoolItemParent tag, not by its
			// name.
			GameObject pool = kit.Root("PoolItems");
			pool.tag = "PoolItemParent";

			kit.Root("GlobalSettings").AddComponent<GlobalSettings>();

			// The road first: the audio and the game read its themes from their first frame.
			BuildRoad(kit);
			// CoinsController is returned before any GameController exists; its gameController
			// field is filled in further down, once BuildGame has run.
			CoinsController coins = BuildPickups(kit);

			GameObject cage = kit.Root("CageController");
			cage.AddComponent<AudioSource>();
			GameObject cageModel = SceneKit.Child(cage, "Cage");
			Animation cageAnimation = cageModel.AddComponent<Animation>();
			// Each cage clip is registered under its own name, so the names given here are also
			// the keys used to play them.
			foreach (string clip in new[] { "standby_0", "active_0", "opening_idle" })
				cageAnimation.AddClip(new AnimationClip(clip, 1f), clip);
			SceneKit.Set(cage.AddComponent<CageController>(), "ani", cageAnimation);

			GameObject input = kit.Root("InputController");
			// The two corner transforms, top-left and bottom-right, are handed to InputController
			// together with both cameras.
			Transform topLeft = SceneKit.Child(input, "TLCharStoreValid").transform;
			Transform bottomRight = SceneKit.Child(input, "BRCharStoreValid").transform;
			InputController inputController = SceneKit.Set(input.AddComponent<InputController>(), "CharStoreCamera", uiCamera, "GameCamera", mainCamera.GetComponent<Camera>(),
				"TLCharStoreValid", topLeft, "BRCharStoreValid", bottomRight);
			// The on-screen pad: the controller shows it only when the control type is Button (this build has SWIPE).
			inputController.go_gamePad = SceneKit.Child(Views.Panel(UIViewType.InGame), "GamePad", false);
			// One button is made for each InputBtnType value, named "Pad" plus the value's name.
			// Every button points back at the same controller and sits under the pad, which is
			// created with the false flag.
			foreach (InputBtnType type in System.Enum.GetValues(typeof(InputBtnType)))
				SceneKit.Set(SceneKit.Child(inputController.go_gamePad, "Pad" + type).AddComponent<InputBtn>(), "inputController", inputController, "inputBtnType", type);

			// The chaser and the floor are built before BuildGame because it stores both of them
			// on GameController.
			ChaserController chaser = BuildChaser(kit);
			GameObject floor = kit.Root("Floor");

			GameObject audio = kit.Root("AudioController");
			audio.AddComponent<AudioSource>();
			// The SecondTrack child supplies a second AudioSource, separate from the one on
			// AudioController's own object.
			AudioSource secondTrack = SceneKit.Child(audio, "SecondTrack").AddComponent<AudioSource>();
			SceneKit.Set(audio.AddComponent<AudioController>(), "titleMusic", "bgm_title", "charShopMusic", "bgm_shop", "secondAudioTrack", secondTrack);

			// This adds an EnergyController only when no object in the scene has one yet, so the
			// scene never ends up with two.
			if (!HasComponent<EnergyController>())
				kit.Root("EnergyController").AddComponent<EnergyController>();

			// BuildGame returns the GameController, which closes the gap left open when
			// CoinsController was built.
			coins.gameController = BuildGame(kit, chaser, floor, uiCamera);
			// Under the GameController, which otherwise adds an AudioController of its own.
			audio.transform.parent = coins.gameController.transform;
		}

		// ----- the road -----

		static void BuildRoad(SceneKit kit)
		{
			GameObject road = kit.Root("RoadController");
			RoadController controller = road.AddComponent<RoadController>();
			// There are two themes, Day and Night, with themeIndex 0 and 1 matching their places
			// in the array. Theme sets needShowFloor to true and leaves the particles and the
			// skybox null.
			controller.roadThemes = new[] {
				Theme("Day", 0, "bgm_day", new Color(0.5f, 0.7f, 1f, 1f)),
				Theme("Night", 1, "bgm_night", new Color(0.05f, 0.05f, 0.2f, 1f)),
			};
			// themeChangeCells is set to 20 here. Its meaning is left to RoadController.
			controller.themeChangeCells = 20;
			controller.tile_I = Tile("tile_I", null);
			// Switch and broken tiles share the Gap window, whose values rise in order: start
			// 0.35, splat 0.45, stumble 0.55, end 0.65.
			controller.tile_I_Switch = Tile("tile_I_Switch", c => Gap(c));
			controller.tile_I_Broken = Tile("tile_I_Broken", c => Gap(c));
			// The jump tile has only a start and an end (0.45 to 0.55) and no splat or stumble
			// values. The duck tiles use 0.4 to 0.6, and tile_I_JumpDuck also allows a jump over
			// the duck.
			controller.tile_I_Jump = Tile("tile_I_Jump", c => { c.jumpActive = true; c.jumpStart = 0.45f; c.jumpEnd = 0.55f; });
			controller.tile_I_JumpDuck = Tile("tile_I_JumpDuck", c => { c.duckActive = true; c.duckStart = 0.4f; c.duckEnd = 0.6f; c.canJumpOverDuck = true; });
			controller.tile_I_Duck = Tile("tile_I_Duck", c => { c.duckActive = true; c.duckStart = 0.4f; c.duckEnd = 0.6f; });
			// A half tile has a hole on its left side: running down the middle grazes its edge (a near miss).
			controller.tile_I_Half = Tile("tile_I_Half", c => Lean1(c, 0.3f, 0.7f));
			// The half-tile variants differ only in their lean1 span: front 0.1 to 0.5, rear 0.5
			// to 0.9, plain 0.3 to 0.7, wide 0.2 to 0.8. All of them share the left, right and
			// edge values that Lean1 sets.
			controller.tile_I_Half_Front = Tile("tile_I_Half_Front", c => Lean1(c, 0.1f, 0.5f));
			controller.tile_I_Half_Rear = Tile("tile_I_Half_Rear", c => Lean1(c, 0.5f, 0.9f));
			// The two lean windows, 0.1 to 0.4 and 0.6 to 0.9, do not overlap. lean2 runs from
			// -0.1 to 1, the mirror of lean1's -1 to 0.1 about zero.
			controller.tile_I_Half_Both = Tile("tile_I_Half_Both", c => {
				Lean1(c, 0.1f, 0.4f);
				c.lean2Active = true; c.lean2Start = 0.6f; c.lean2End = 0.9f; c.lean2Left = -0.1f; c.lean2Right = 1f; c.lean2EdgeWidth = 0.2f;
			});
			controller.tile_I_Half_Wide = Tile("tile_I_Half_Wide", c => Lean1(c, 0.2f, 0.8f));
			controller.tile_I_Tunnel = Tile("tile_I_Tunnel", null);
			controller.tile_I_TunnelInterior = Tile("tile_I_TunnelInterior", null);
			controller.tile_L = Tile("tile_L", null);
			controller.tile_T = Tile("tile_T", null);
			road.AddComponent<RoadSight>();
		}

		static RoadTheme Theme(string name, int index, string bgm, Color background)
		{
			return new RoadTheme { themeName = name, themeIndex = index, BGM = bgm, backGroundColor = background, needShowFloor = true };
		}

		static void Gap(CellCollider c)
		{
			c.jumpActive = true;
			c.jumpStart = 0.35f;
			c.jumpSplat = 0.45f;
			c.jumpStumble = 0.55f;
			c.jumpEnd = 0.65f;
		}

		static void Lean1(CellCollider c, float start, float end)
		{
			c.lean1Active = true;
			c.lean1Start = start;
			c.lean1End = end;
			c.lean1Left = -1f;
			c.lean1Right = 0.1f;
			c.lean1EdgeWidth = 0.2f;
		}

		/// <summary>
		/// Every tile prefab gets a Renderer. A CellCollider is added and filled in only when a
		/// collider action is given.
		/// </summary>
		static GameObject Tile(string name, System.Action<CellCollider> collider)
		{
			return SceneKit.Prefab(name, go => {
				go.AddComponent<Renderer>();
				if (collider != null)
					collider(go.AddComponent<CellCollider>());
			});
		}

		// ----- coins, bombs, power-ups and stamina -----

		static readonly string[] TileKinds = { "Switch", "I", "I_Half", "I_Half_Front", "I_Half_Rear", "I_Half_Both", "I_Half_Wide",
			"I_Broken", "I_Jump", "I_JumpDuck", "I_Duck", "L", "T" };

		/// <summary>
		/// Each of the 13 TileKinds gets one coin, one bomb and one stamina prefab. Each is set on
		/// its controller by a member name built from the kind, for example coinTile_I_Half_Both or
		/// bombTile_L.
		/// </summary>
		static CoinsController BuildPickups(SceneKit kit)
		{
			GameObject coins = kit.Root("CoinsController");
			coins.AddComponent<AudioSource>();
			CoinsController coinsController = coins.AddComponent<CoinsController>();
			// The pool instance counts are 6 for coins, 1 for bombs and 2 for power-ups.
			coinsController.poolInstanceCount = 6;
			coinsController.effect_coin = Effect("effect_coin");
			foreach (string kind in TileKinds)
				SceneKit.SetMember(coinsController, "coinTile_" + kind, CoinTile("coinTile_" + kind));

			BombsController bombs = kit.Root("BombsController").AddComponent<BombsController>();
			bombs.poolInstanceCount = 1;
			foreach (string kind in TileKinds)
				SceneKit.SetMember(bombs, "bombTile_" + kind, SceneKit.Prefab("bombTile_" + kind, go => go.AddComponent<Renderer>()));

			PowerupsController powerups = kit.Root("PowerupsController").AddComponent<PowerupsController>();
			powerups.poolInstanceCount = 2;
			powerups.prefabBoost = Powerup("pu_Boost", PowerupsController.PowerupType.Boost);
			powerups.prefabInvisibilty = Powerup("pu_Invisible", PowerupsController.PowerupType.Invisible);
			powerups.prefabMagnet = Powerup("pu_Magnet", PowerupsController.PowerupType.Magnet);
			powerups.prefabMegaCoin = Powerup("pu_MegaCoin", PowerupsController.PowerupType.MegaCoin);
			foreach (string kind in TileKinds)
				SceneKit.SetMember(powerups, "staminaTile_" + kind, SceneKit.Prefab("staminaTile_" + kind, go => {
					// The stamina pickup is a child raised 0.8 above its tile. Its parts are the
					// same ones the power-up prefabs get, typed as Stamina.
					GameObject pickup = SceneKit.Child(go, "Stamina");
					pickup.transform.localPosition = new Vector3(0f, 0.8f, 0f);
					PickupParts(pickup, PowerupsController.PowerupType.Stamina);
				}));
			return coinsController;
		}

		/// <summary>
		/// Each coin tile holds three sets, ONE, TWO and THREE, with three coins in each, so every
		/// prefab carries nine CoinControllers.
		/// </summary>
		static GameObject CoinTile(string name)
		{
			return SceneKit.Prefab(name, go => {
				go.AddComponent<CoinSetController>();
				foreach (string set in new[] { "ONE", "TWO", "THREE" }) {
					GameObject coinSet = SceneKit.Child(go, set);
					for (int i = 0; i < 3; i++) {
						GameObject coin = SceneKit.Child(coinSet, "Coin" + i);
						coin.AddComponent<Renderer>();
						coin.AddComponent<CoinController>();
					}
				}
			});
		}

		static GameObject Powerup(string name, PowerupsController.PowerupType type)
		{
			return SceneKit.Prefab(name, go => PickupParts(go, type));
		}

		/// <summary>
		/// Power-ups and stamina share these parts: a Renderer, an AudioSource, and a
		/// PowerupController with the game_get_powerup sound.
		/// </summary>
		static void PickupParts(GameObject go, PowerupsController.PowerupType type)
		{
			go.AddComponent<Renderer>();
			go.AddComponent<AudioSource>();
			SceneKit.Set(go.AddComponent<PowerupController>(), "powerupType", type, "audioCollectBonus", "game_get_powerup");
		}

		static GameObject Effect(string name)
		{
			return SceneKit.Prefab(name, go => go.AddComponent<ParticleSystem>());
		}

		/// <summary>
		/// The prefab's EffectParticle lists its own ParticleSystem, and the method returns that
		/// component rather than the GameObject.
		/// </summary>
		static EffectParticle Particles(string name)
		{
			GameObject prefab = SceneKit.Prefab(name, go => {
				ParticleSystem ps = go.AddComponent<ParticleSystem>();
				go.AddComponent<EffectParticle>().particleSystems = new[] { ps };
			});
			return prefab.GetComponent<EffectParticle>();
		}

		// ----- the characters and the chaser -----

		static readonly string[] RunClips = { "run_0", "run_1" };

		/// <summary>
		/// Clips makes one one-second clip per name and adds it to the animation under that same
		/// name. It returns them in the order given, which is why callers index the result by
		/// position, for example die[5] for die_monster.
		/// </summary>
		static AnimationClip[] Clips(Animation animation, params string[] names)
		{
			var clips = new AnimationClip[names.Length];
			for (int i = 0; i < names.Length; i++) {
				clips[i] = new AnimationClip(names[i], 1f);
				animation.AddClip(clips[i], names[i]);
			}
			return clips;
		}

		/// <summary>
		/// A character prefab is built for each character type. Its clips and its effect prefabs
		/// are made again inside each prefab, so no two characters share them.
		/// </summary>
		static GameObject Character(string name)
		{
			return SceneKit.Prefab(name, go => {
				Animation animation = go.AddComponent<Animation>();
				go.AddComponent<AudioSource>();
				PlayerController player = go.AddComponent<PlayerController>();
				player.playerCharacter = name;
				player.rootTransform = go.transform;
				// RunClips is also given to the chaser, so run_0 and run_1 exist on both
				// animations.
				player.clipsRun = new List<AnimationClip>(Clips(animation, RunClips));
				player.clipsJump = new List<AnimationClip>(Clips(animation, "jump_0"));
				player.clipsDuck = new List<AnimationClip>(Clips(animation, "slide_0"));
				player.clipsStumble = new List<AnimationClip>(Clips(animation, "stumble_0"));
				player.clipsIdle = new List<AnimationClip>(Clips(animation, "idle_0"));
				player.autoRandomPlayIdle = false;
				player.clipsActivated = new List<AnimationClip>();
				AnimationClip[] die = Clips(animation, "die_gap", "die_wall", "die_duck", "die_jump", "die_bomb", "die_monster");
				player.clipDieGap = die[0];
				player.clipDieWall = die[1];
				player.clipDieDuck = die[2];
				player.clipDieJump = die[3];
				player.clipDieBomb = die[4];
				player.clipDieMonster = die[5];
				AnimationClip[] other = Clips(animation, "standby_0", "active_0", "boost");
				player.clipStandby = other[0];
				player.clipActive = other[1];
				player.clipsStandbyAlternate = new List<AnimationClip>();
				player.boostingBird = SceneKit.Prefab("BoostingBird", b => b.AddComponent<Renderer>());
				player.effect_boost = Particles("effect_boost");
				player.effect_magnet = Particles("effect_magnet");
				player.effect_invisible = Particles("effect_invisible");
				player.effect_slide = Effect("effect_slide");
				player.effect_crash = Effect("effect_crash");
				player.effect_splash = Effect("effect_splash");
				player.effect_resurrection = Effect("effect_resurrection");
				player.effect_enableWings = Effect("effect_enableWings");
				player.effect_thruObstacleAtBoost = Effect("effect_thruObstacleAtBoost");
				player.effect_pickPowerup = Effect("effect_pickPowerup");
				player.effect_pickStamina = Effect("effect_pickStamina");
				player.p_helmetCollision = Effect("effect_helmetCollision");
				player.p_shieldCollision = Effect("effect_shieldCollision");
				player.p_bootsCollision = Effect("effect_bootsCollision");
				// The body's normal material is named after the character, and its invisible
				// material adds "_invisible". For a type "X" the pair is X and X_invisible, stored
				// together in dynamicMats.
				Renderer body = SceneKit.Child(go, "Body").AddComponent<Renderer>();
				body.material = new Material(name);
				player.dynamicMats = new[] { new DynamicMat { renderer = body, matNormal = body.material, matInvisible = new Material(name + "_invisible") } };
				player.angelWings = SceneKit.Child(go, "AngelWings", false);
				player.parent_helmet = SceneKit.Child(go, "Helmet").transform;
				player.parent_shield = SceneKit.Child(go, "Shield").transform;
				player.parent_boots = SceneKit.Child(go, "Boots").transform;
				// The upgrade and boots lists are created empty, so this character has no helmet,
				// shield or boots upgrades to show.
				player.helmetUpgrades = new List<Transform>();
				player.shieldUpgrades = new List<Transform>();
				player.bootsUpgrades = new List<Transform>();
				player.bootsAnimation = new List<Animation>();
				player.boots = new List<SkinnedMeshRenderer>();
				player.shadowProjector = SceneKit.Child(go, "ShadowProjector");
				player.shadowProjector.transform.localPosition = new Vector3(0f, 2f, 0f);
				player.shadowPlane = SceneKit.Child(go, "ShadowPlane");
			});
		}

		/// <summary>
		/// active_0 and standby_0 are added to the chaser's animation but not handed to the
		/// controller. clipRun is read back from the animation by name, and the chaser's three own
		/// clips come back in the order chaser_jump, chaser_slide, chaser_catch.
		/// </summary>
		static ChaserController BuildChaser(SceneKit kit)
		{
			GameObject go = kit.Root("Chaser");
			Animation animation = go.AddComponent<Animation>();
			Clips(animation, "active_0", "standby_0");
			Clips(animation, RunClips);
			AnimationClip[] own = Clips(animation, "chaser_jump", "chaser_slide", "chaser_catch");
			return SceneKit.Set(go.AddComponent<ChaserController>(), "clipRun", animation.GetClip(RunClips[0]),
				"clipJump", own[0], "clipSlide", own[1], "clipCatch", own[2]);
		}

		// ----- the game and its views -----

		static GameController BuildGame(SceneKit kit, ChaserController chaser, GameObject floor, Camera uiCamera)
		{
			// The roster follows Inspector.SceneInfo().charPricing in order, one prefab per entry.
			// An empty pricing list leaves GameController with no characters.
			var characters = new List<GameObject>();
			foreach (CharPricingInfo info in Inspector.SceneInfo().charPricing)
				characters.Add(Character(info.charType));

			GameObject inGame = Views.Panel(UIViewType.InGame);
			GameObject gameOver = Views.Panel(UIViewType.GameOver);

			GameObject game = kit.Root("GameController");
			GameController gc = game.AddComponent<GameController>();
			gc.characters = characters.ToArray();
			gc.chaserController = chaser;
			gc.ui_GAME_Camera = uiCamera;
			gc.floor = floor;
			// Continuing costs 100 coins. The two combo arrays are read side by side with zero at
			// index 0: a requirement of 20 pairs with a bonus of 100, 40 with 250 and 60 with 500.
			gc.hasResumeCountdown = true;
			gc.continueCurrencyType = CurrencyType.Coin;
			gc.continuePrice = 100;
			gc.comboGetBonusScore = new[] { 0, 100, 250, 500 };
			gc.comboBonusRequirement = new[] { 0, 20, 40, 60 };
			gc.p_openingEffect = Effect("effect_opening");
			// Index 0 is null, so effect_star1 to effect_star3 sit at indexes 1 to 3.
			gc.go_StarUpgradeEff = new GameObject[] { null, Effect("effect_star1"), Effect("effect_star2"), Effect("effect_star3") };

			// The HUD.
			GameObject status = SceneKit.Child(inGame, "Status");
			SceneKit.Set(status.AddComponent<UIStatusController>(), "distanceLabel", SceneKit.Label(status, "Distance", "0000000m"),
				"scoreLabel", SceneKit.Label(status, "Score", "00000000"), "coinLabel", SceneKit.Label(status, "Coins", "0000"),
				"topScoreLabel", SceneKit.Label(status, "TopScore"));
			// The multiplier label starts as "x1" and is then bound to string_Multiplier. The
			// other HUD labels are placed directly on UIStatusController.
			Bound(status, "Multiplier", "x1", UIPropertyType.string_Multiplier);
			Views.GuiButton(inGame, "Pause", GuiEvents.GuiEventType.Pause);
			gc.puMagnet = Sprite(inGame, "puMagnet");
			gc.puInvis = Sprite(inGame, "puInvis");
			gc.puBoost = Sprite(inGame, "puBoost");
			// Each power-up icon carries a TweenColor that is added enabled, unlike the tweens
			// made by the Tween helper.
			gc.tc_Magnet = gc.puMagnet.gameObject.AddComponent<TweenColor>();
			gc.tc_Invis = gc.puInvis.gameObject.AddComponent<TweenColor>();
			gc.tc_Boost = gc.puBoost.gameObject.AddComponent<TweenColor>();
			GameObject flyOff = SceneKit.Child(inGame, "FlyOffCoins");
			gc.flyOffPos = SceneKit.Child(flyOff, "Target").transform;
			gc.flyOffCoins = new List<UISprite>();
			gc.flyOffCoinsTweenColor = new List<TweenColor>();
			gc.flyOffCoinsButtonTween = new List<UIButtonTween>();
			// Each of the three fly-off coins adds one entry to all three lists in the same pass,
			// so the sprite, its colour tween and its button tween share an index.
			for (int i = 0; i < 3; i++) {
				UISprite coin = Sprite(flyOff, "FlyOffCoin" + i);
				TweenColor color = coin.gameObject.AddComponent<TweenColor>();
				color.enabled = false;
				gc.flyOffCoins.Add(coin);
				gc.flyOffCoinsTweenColor.Add(color);
				gc.flyOffCoinsButtonTween.Add(SceneKit.Set(coin.gameObject.AddComponent<UIButtonTween>(), "tweenTarget", coin.gameObject));
			}
			GameObject combo = SceneKit.Child(inGame, "Combo");
			gc.ps_SliderBarStar = combo.AddComponent<ParticleSystem>();
			gc.ps_SliderBarStarLayout = SceneKit.Child(combo, "Layout").AddComponent<ParticleSystem>();
			gc.tran_StarUpgrade = SceneKit.Child(combo, "StarUpgrade").transform;
			gc.uiLabel_ComboSoreAdd = SceneKit.Label(combo, "ComboScoreAdd");
			// The combo score label gets three disabled tweens. The UIButtonTween that targets it
			// sits on the Combo object, not on the label.
			gc.tc_ComboScoreAdd = Tween<TweenColor>(gc.uiLabel_ComboSoreAdd.gameObject);
			gc.tt_ComboScoreAdd = Tween<TweenTransform>(gc.uiLabel_ComboSoreAdd.gameObject);
			gc.ts_ComboScoreAdd = Tween<TweenScale>(gc.uiLabel_ComboSoreAdd.gameObject);
			gc.uibt_ComboScoreAdd = SceneKit.Set(combo.AddComponent<UIButtonTween>(), "tweenTarget", gc.uiLabel_ComboSoreAdd.gameObject);
			// The coin combo bar: the coins gathered towards the next star.
			GameObject comboBar = SceneKit.Child(combo, "Slider");
			comboBar.AddComponent<UISlider>();
			// The slider's value is bound to float_CoinsToNextStarSegment and its divisor to
			// float_CoinComboBonusRequirement.
			SceneKit.Set(comboBar.AddComponent<UIPropertySilder>(), "valueProperty", UIPropertyType.float_CoinsToNextStarSegment,
				"divisorProperty", UIPropertyType.float_CoinComboBonusRequirement);
			BuildUtils(inGame);
			BuildStamina(inGame, uiCamera);
			BuildTutor(inGame);

			// Fields that point into the other areas' views: theirs when they made them, else a placeholder.
			gc.missionButton = Placeholder(UIViewType.InGame, "missionButton");
			gc.NotEnoughEnergySet_hasVideo = Placeholder(UIViewType.AddEnergy, "NotEnoughEnergySet_hasVideo");
			gc.NotEnoughEnergySet_noVideo = Placeholder(UIViewType.AddEnergy, "NotEnoughEnergySet_noVideo");
			gc.freeGiftButton = Placeholder(UIViewType.GameOver, "freeGiftButton");
			gc.earnCoinButton = Placeholder(UIViewType.GameOver, "earnCoinButton");
			gc.luckyDrawButton = Placeholder(UIViewType.DailyBonus, "luckyDrawButton");
			gc.winPrizeButton = Placeholder(UIViewType.Title, "winPrizeButton").transform;
			// The coin icon is freeGiftButton's own UISlicedSprite when it has one, and otherwise
			// a new CoinIcon child with a fresh sprite.
			gc.freeGiftCoinIcon = gc.freeGiftButton.GetComponent<UISlicedSprite>() ?? SceneKit.Child(gc.freeGiftButton, "CoinIcon").AddComponent<UISlicedSprite>();
			gc.coinSmoke = SceneKit.Child(gameOver, "CoinSmoke").AddComponent<ParticleSystem>();

			// The pause overlay, the resume countdown, the continue offer and the game over screen.
			GameObject pause = Views.Panel(UIViewType.Pause);
			// Each of these checks adds the pause buttons only when no object of that name is
			// already under the pause panel. This keeps the scene from holding two buttons with
			// one label.
			if (Find("Resume", pause) == null)
				Views.GuiButton(pause, "Resume", GuiEvents.GuiEventType.Resume);
			if (Find("MainMenu", pause) == null)
				Views.GuiButton(pause, "MainMenu", GuiEvents.GuiEventType.MainMenu);
			GameObject pausedInfo = SceneKit.Child(pause, "RunInfo");
			SceneKit.Set(pausedInfo.AddComponent<UIPausedController>(), "currentScoreLabel", SceneKit.Label(pausedInfo, "Score"),
				"currentDistanceLabel", SceneKit.Label(pausedInfo, "Distance"), "currentCoinsLabel", SceneKit.Label(pausedInfo, "Coins"),
				"currentMultiplierLabel", SceneKit.Label(pausedInfo, "Multiplier"));

			// The resume countdown starts at 3 seconds, and the continue offer further down starts
			// at 5. Both get empty tween arrays.
			GameObject countdown = SceneKit.Child(Views.Panel(UIViewType.Resume), "Countdown");
			countdown.AddComponent<AudioSource>();
			SceneKit.Set(countdown.AddComponent<ResumeCountdownController>(), "countDownLabel", SceneKit.Label(countdown, "Seconds"),
				"startSeconds", 3, "countDownTweens", new UITweener[0]);
			gc.d_resumeTween = Tween<TweenScale>(countdown);

			GameObject continueView = Views.Panel(UIViewType.Continue);
			GameObject offer = SceneKit.Child(continueView, "Offer");
			SceneKit.Set(offer.AddComponent<CountdownController>(), "countDownLabel", SceneKit.Label(offer, "Seconds"),
				"startSeconds", 5, "countDownTweens", new UITweener[0]);
			Bound(offer, "Price", "", UIPropertyType.string_ContinuePrice);
			Views.GuiButton(continueView, "Continue", GuiEvents.GuiEventType.Continue);
			Views.GuiButton(continueView, "MissionReport", GuiEvents.GuiEventType.MissionReport);

			gc.gameoverDeathReason = SceneKit.Label(gameOver, "DeathReason");
			// The label gets UILocalizeWithFont with no key, so Localize returns before touching
			// the text until a key is set and Localize is called again. The tutorial's description
			// below works the same way.
			gc.gameoverDeathReason.gameObject.AddComponent<UILocalizeWithFont>();
			gc.gameOverDeathPic = Sprite(gameOver, "DeathPic");
			GameObject stats = SceneKit.Child(gameOver, "RunStats");
			SceneKit.Set(stats.AddComponent<GameOverUIController>(), "highestScoreLabel", SceneKit.Label(stats, "HighestScore"),
				"currentCurrencyLabel", SceneKit.Label(stats, "Currency"), "currentCoinsLabel", SceneKit.Label(stats, "Coins"),
				"currentScoreLabel", SceneKit.Label(stats, "Score"), "currentDistanceLabel", SceneKit.Label(stats, "Distance"),
				"currentMultiplierLabel", SceneKit.Label(stats, "Multiplier"));
			Views.GuiButton(gameOver, "Continue", GuiEvents.GuiEventType.Continue);
			if (Find("BackMenuFromGameOver", gameOver) == null)
				Views.GuiButton(gameOver, "BackMenuFromGameOver", GuiEvents.GuiEventType.BackMenuFromGameOver);
			// TapToStart is looked up only under the title panel and is added there only if that
			// panel lacks it.
			if (Find("TapToStart", Views.Panel(UIViewType.Title)) == null)
				Views.GuiButton(Views.Panel(UIViewType.Title), "TapToStart", GuiEvents.GuiEventType.TapToStart);
			return gc;
		}

		static void BuildUtils(GameObject inGame)
		{
			// The controller sits outside the view, so that it listens before the view first shows.
			GameObject utils = SceneKit.Child(inGame, "Utils");
			// The three utility buttons are created with the false flag under the in-game Utils
			// object. Their controller is placed directly under the UI root.
			SceneKit.Set(SceneKit.Child(Views.UIRoot, "UtilsController").AddComponent<UIUtilsController>(), "utilsAhead1000", UtilButton(utils, "Ahead1000", StoreUtil.UtilityType.Ahead1000),
				"utilsAhead2500", UtilButton(utils, "Ahead2500", StoreUtil.UtilityType.Ahead2500),
				"utilsResurrect", UtilButton(utils, "Resurrect", StoreUtil.UtilityType.Resurrect));
		}

		static GameObject UtilButton(GameObject parent, string name, StoreUtil.UtilityType type)
		{
			GameObject button = SceneKit.Child(parent, name, false);
			button.AddComponent<AudioSource>();
			button.AddComponent<UtilButton>().utilType = type;
			return button;
		}

		/// <summary>
		/// The alert tween starts at 25 percent, with durations of 1 and 0.2 seconds. Each fly-off
		/// list holds exactly one entry, and the fill follows a straight-line curve from 0 to 1
		/// over 0.5 seconds.
		/// </summary>
		static void BuildStamina(GameObject inGame, Camera uiCamera)
		{
			GameObject bar = SceneKit.Child(inGame, "StaminaBar");
			bar.AddComponent<AudioSource>();
			GameObject alert = SceneKit.Child(bar, "Alert", false);
			GameObject fly = SceneKit.Child(bar, "FlyOff");
			SceneKit.Set(bar.AddComponent<StaminaBar>(), "alertScale", Tween<TweenScale>(alert), "alertStartPercentage", 25f,
				"alertStartDuration", 1f, "alertEndDuration", 0.2f, "alertSound", "ui_alert", "alertSound2", "ui_alert2",
				"slider", SceneKit.Child(bar, "Slider").AddComponent<UISlider>(),
				"curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)), "duration", 0.5f, "ui_GAME_Camera", uiCamera,
				"flyOff", new List<TweenTransform> { Tween<TweenTransform>(fly) }, "flyOffTweenColor", new List<TweenColor> { Tween<TweenColor>(fly) },
				"flyOffButtonTween", new List<UIButtonTween> { fly.AddComponent<UIButtonTween>() },
				"flyOffStart", new List<Transform> { SceneKit.Child(bar, "FlyStart").transform }, "flyOffEnd", new List<Transform> { SceneKit.Child(bar, "FlyEnd").transform },
				"flyOffDest", SceneKit.Child(bar, "FlyDest").transform, "ps_SliderBarStar", SceneKit.Child(bar, "Star").AddComponent<ParticleSystem>(),
				"ps_SliderBarStarLayout", SceneKit.Child(bar, "StarLayout").AddComponent<ParticleSystem>(), "addEff", Tween<TweenScale>(SceneKit.Child(bar, "AddEffect")));
			// The Stamina label is bound to float_CurrentStamina through UIPropertyLabel, separate
			// from the StaminaBar's slider.
			Bound(bar, "Stamina", "", UIPropertyType.float_CurrentStamina);
		}

		static void BuildTutor(GameObject inGame)
		{
			// The description, icon, finger and background are all added disabled, and the four
			// hints are created with the false flag.
			GameObject tutor = SceneKit.Child(inGame, "Tutor");
			UILabel desc = SceneKit.Label(tutor, "Desc");
			desc.gameObject.AddComponent<UILocalizeWithFont>();
			desc.enabled = false;
			UISprite icon = Sprite(tutor, "Icon");
			icon.enabled = false;
			UISprite finger = Sprite(tutor, "FingerPrint");
			finger.enabled = false;
			UISlicedSprite background = SceneKit.Child(tutor, "Background").AddComponent<UISlicedSprite>();
			background.enabled = false;
			// Entry i uses the icon "UI_tutor_" plus i, so tutorial_stamina at index 4 uses
			// UI_tutor_4. The exception is tutorial_turn at index 3, which gets two icons,
			// UI_tutor_left and UI_tutor_right.
			string[] keys = { "tutorial_run", "tutorial_jump", "tutorial_duck", "tutorial_turn", "tutorial_stamina", "tutorial_camera" };
			var data = new InGameTutorController.InGameTutorData[keys.Length];
			for (int i = 0; i < keys.Length; i++)
				data[i] = new InGameTutorController.InGameTutorData { descriptionKey = keys[i],
					iconSpriteName = i == 3 ? new[] { "UI_tutor_left", "UI_tutor_right" } : new[] { "UI_tutor_" + i } };
			SceneKit.Set(tutor.AddComponent<InGameTutorController>(), "inGameTutorData", data, "inGameTutorData_Btn", new InGameTutorController.InGameTutorData[0],
				"uis_Icon", icon, "uis_fingerPrint", finger, "uiss_Bg", background, "uiLabel_Desc", desc,
				"tt_FingerPrint", Tween<TweenTransform>(finger.gameObject), "trans_Left", SceneKit.Child(tutor, "Left").transform,
				"trans_Right", SceneKit.Child(tutor, "Right").transform, "trans_Top", SceneKit.Child(tutor, "Top").transform,
				"trans_Bot", SceneKit.Child(tutor, "Bot").transform, "ui_stamina", SceneKit.Child(tutor, "StaminaHint", false),
				"ui_add", SceneKit.Child(tutor, "AddHint", false), "ui_stamina_arrow", SceneKit.Child(tutor, "StaminaArrow", false),
				"ui_camera_add", SceneKit.Child(tutor, "CameraHint", false));
		}

		// ----- small helpers -----

		static UISprite Sprite(GameObject parent, string name)
		{
			return SceneKit.Child(parent, name).AddComponent<UISprite>();
		}

		static T Tween<T>(GameObject go) where T : UITweener
		{
			// Tweens are added disabled, so none plays until another component enables it.
			T tween = go.AddComponent<T>();
			tween.enabled = false;
			return tween;
		}

		// A label bound to a MenuController property.
		static void Bound(GameObject parent, string name, string text, UIPropertyType property)
		{
			// UIPropertyLabel gets a one-item parameter list naming the property the label shows.
			UILabel label = SceneKit.Label(parent, name, text);
			label.gameObject.AddComponent<UIPropertyLabel>().parameters = new List<UIPropertyType> { property };
		}

		// The object of that name under the UI root (or under parent), active or not.
		static GameObject Find(string name, GameObject parent = null)
		{
			// With no parent, the search covers the whole UI root. The parent itself is never
			// compared against the name, only objects below it.
			Transform root = (parent ?? Views.UIRoot).transform;
			return FindUnder(root, name);
		}

		/// <summary>
		/// The search is depth-first in child order: a match deep under an early child is returned
		/// before a later sibling with the same name. It walks transforms, so inactive objects are
		/// found too, and it returns null when nothing matches.
		/// </summary>
		static GameObject FindUnder(Transform t, string name)
		{
			foreach (Transform child in t) {
				if (child.name == name)
					return child.gameObject;
				GameObject found = FindUnder(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		static bool HasComponent<T>() where T : Component
		{
			// This scans every object HeadlessEngine reports and stops at the first one carrying a
			// T.
			foreach (GameObject go in HeadlessEngine.SceneObjects())
				if (go.GetComponent<T>() != null)
					return true;
			return false;
		}

		static GameObject Placeholder(UIViewType view, string name)
		{
			// The name is searched across the whole UI root, not just the given view, so an object
			// of that name in any view is reused. Only when none exists is a new child made under
			// the view's panel.
			return Find(name) ?? SceneKit.Child(Views.Panel(view), name);
		}
	}

	// What the 3D view would show a player: the cell the runner is on, how far along, and the cells
	// ahead (a turn with the way the road goes on, a power-up or stamina over it), written into the HUD's
	// "Road" label.
	public class RoadSight : MonoBehaviour
	{
		UILabel label;

		void Start()
		{
			// The label is created when the component starts, as a child of the in-game panel.
			label = SceneKit.Label(Views.Panel(UIViewType.InGame), "Road");
		}

		void Update()
		{
			GameController gc = GameController.GetInstance();
			// Nothing is written until there is a label, a GameController, a player controller and
			// a current cell, so the label keeps its last text in the meantime.
			if (label == null || gc == null || gc.playerController == null || gc.playerController.currentCell == null)
				return;
			RoadCell cell = gc.playerController.currentCell;
			// The line starts with the current cell and its progress to two decimals, for example
			// "L_Tile(right)+Magnet 0.37".
			var text = new System.Text.StringBuilder(Describe(cell) + " " + gc.playerController.cellProgress.ToString("0.00"));
			List<RoadCell> cells = RoadController.GetInstance().roadCells;
			// Up to three cells after the current one are appended. With the runner at index 5 of
			// 10 cells, cells 6, 7 and 8 are shown; at index 8 only cell 9 is shown. If the cell
			// is not in the list, IndexOf gives -1, i starts at 0, and the i > 0 test appends
			// nothing.
			for (int i = cells.IndexOf(cell) + 1, n = 0; i > 0 && i < cells.Count && n < 3; i++, n++)
				text.Append(" > " + Describe(cells[i]));
			label.text = text.ToString();
		}

		static string Describe(RoadCell cell)
		{
			// A power-up takes precedence over stamina, so a cell with both is shown with only its
			// power-up. A cell with neither gets no suffix.
			string pickup = cell.powerupType != PowerupsController.PowerupType.NONE ? "+" + cell.powerupType : cell.staminaObject != null ? "+Stamina" : "";
			if (cell.type == RoadCell.cellType.L_Tile || cell.type == RoadCell.cellType.T_Tile)
				return cell.type + "(" + (cell.exitDirection == RoadCell.TurnRight(cell.direction) ? "right" : "left") + ")" + pickup;
			return cell.type + pickup;
		}
	}
}
