using System;
using UnityEngine;

namespace EvsarixHost
{
	// The scenes of the game, built in code: the init scene, the game scene and the SDK demo screen.
	public static partial class Scenes
	{
		public const string Init = "Init";
		public const string Game = "Game";
		public const string Demo = "EvsarixDemo";
		public const string BundleId = "com.evsarix.runner";

		// The debug console grants coins and gems at every game start, so it joins only when asked.
		public static bool DebugConsole;

		public static void RegisterAll()
		{
			HeadlessEngine.RegisterScene(Init, BuildInit);
			HeadlessEngine.RegisterScene(Game, BuildGame);
			HeadlessEngine.RegisterScene(Demo, DemoScene.Build);
			HeadlessEngine.RegisterScene(EvsarixTestScene.Name, EvsarixTestScene.Build);
		}

		static void BuildInit()
		{
			var kit = new SceneKit();
			GameObject config = kit.Root("AppConfigController");
			SceneKit.Set(config.AddComponent<AppConfigController>(), "currentBundleID", BundleId, "appConfigs", new[] { AppConfig() });

			GameObject setting = kit.Root("GameCharSceneSetting");
			setting.AddComponent<GameCharSceneSetting>().gameCharSceneInfos.Add(Inspector.SceneInfo());

			GameObject init = kit.Root("InitController");
			UILabel progress = SceneKit.Label(init, "ProgressLabel", "0.00%");
			SceneKit.Set(init.AddComponent<InitController>(), "progressLabel", progress);
			kit.Activate();
		}

		// The values Unity's inspector holds for this build.
		static AppConfig AppConfig()
		{
			return new AppConfig {
				bundleID = BundleId,
				version = "1.0.0",
				evsarixAppKey = "local-app-key",
				platform = Platform.Android,
				productSKUPrefix = BundleId + ".",
				privacyPolicyLink = "http://127.0.0.1/privacy",
				facebookID = "local",
				facebookNamespace = "runner",
				facebookPageLink = "http://127.0.0.1/page",
				reviewURL = "http://127.0.0.1/review",
				appTitleID = "Runner",
				reviewAppTitle = "Rate Runner",
				reviewAppDesc = "Enjoying the game? Please rate it.",
				quitAppTitle = "Quit",
				quitAppDesc1 = "Do you want to quit",
				quitAppDesc2 = "the game?",
				quitAppConfirmText = "Yes",
				quitAppCancelText = "No",
			};
		}

		// The game scene: the views first (the game's objects point into them), then the run, then the SDK's objects.
		static void BuildGame()
		{
			var kit = new SceneKit();
			Views.Build(kit);
			GameScene.Build(kit);
			SdkObjects.Build(kit);
			kit.Activate();
		}
	}
}
