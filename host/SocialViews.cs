using System;
using StandIns.Services;
using UnityEngine;

namespace EvsarixHost
{
	// Facebook, leaderboard, game services, the events server's client and the debug console. The
	// servers they reach on the internet answer on this machine (StandIns.Services.LocalServer): the
	// settings that name them point there.
	public static class SocialViews
	{
		public static void Build(SceneKit kit)
		{
			LocalServer.Start();
			Services(kit);
			Leaderboard();
			Facebook();
			if (Scenes.DebugConsole)
				DebugConsole(kit);
		}

		// The controllers the panels talk to, and the objects that live on across scene loads.
		static void Services(SceneKit kit)
		{
			kit.Root("FBLeaderboardController").AddComponent<FBLeaderboardController>().pictureURLPrefix = LocalServer.GraphPrefix;
			kit.Root("GoogleGameController").AddComponent<GoogleGameController>();
			kit.Root("IOSGameController").AddComponent<IOSGameController>();
			// The events client lives on across scene loads.
			GameObject events = kit.Root("EventSystemController");
			events.AddComponent<EventSystemController>().apiURLPrefix = LocalServer.EventsApi;
			events.AddComponent<DontDestroy>();
			kit.Root("ScreenshotTaker").AddComponent<ScreenshotTaker>();
		}

		// The leaderboard view: the game-service buttons (sign-in, leaderboard, achievements) and the way to the Facebook ranking.
		static void Leaderboard()
		{
			GameObject panel = Views.Panel(UIViewType.Leaderboard);
			MenuViews.Text(panel, "Title", "Leaderboard");
			foreach (GameServiceBtnType type in Enum.GetValues(typeof(GameServiceBtnType)))
				Views.Button<GameServiceBtn>(panel, "GameService" + type, "Game service " + type).GetComponent<GameServiceBtn>().type = type;
			foreach (GoogleGameBtnType type in Enum.GetValues(typeof(GoogleGameBtnType)))
				Views.Button<GoogleGameBtn>(panel, "Google" + type, "Google " + type).GetComponent<GoogleGameBtn>().googleGameBtnType = type;
			MenuViews.Text(Views.GuiButton(panel, "Ranking", GuiEvents.GuiEventType.Ranking), "Label", "Ranking");
			MenuViews.Text(Views.GuiButton(panel, "FBRanking", GuiEvents.GuiEventType.FBRanking), "Label", "Facebook Ranking");
		}

		// The Facebook ranking: the login button, the loading label and the list of friends' scores built from a row prefab.
		static void Facebook()
		{
			GameObject panel = Views.Panel(UIViewType.Facebook);
			MenuViews.Text(panel, "Title", "Facebook Ranking");
			GameObject login = Views.Button<FacebookBtn>(panel, "FacebookLogin", "Login with Facebook");
			login.AddComponent<AudioSource>();
			UILabel loading = MenuViews.Text(panel, "Loading", "Loading...");
			loading.enabled = false;
			TweenColor fade = loading.gameObject.AddComponent<TweenColor>();
			fade.from = Color.white;
			fade.to = new Color(1, 1, 1, 0);
			fade.enabled = false;
			UIDraggableCamera dragCamera = SceneKit.Child(panel, "DragCamera").AddComponent<UIDraggableCamera>();
			GameObject list = SceneKit.Child(panel, "List");
			GameObject row = SceneKit.Prefab("FacebookRow", go => {
				FacebookBtnInfo info = go.AddComponent<FacebookBtnInfo>();
				go.AddComponent<UIDragCamera>();
				info.uiLabel_Rank = SceneKit.Label(go, "Rank");
				info.uiLabel_UserName = SceneKit.Label(go, "UserName");
				info.uiLabel_Score = SceneKit.Label(go, "Score");
				info.uiTexture_UserPic = SceneKit.Child(go, "UserPic", false).AddComponent<UITexture>();
				info.uiss_BackGround = SceneKit.Child(go, "BackGround").AddComponent<UISlicedSprite>();
			});
			// The controller sits outside the view, so that it hears the state change that opens the view.
			FacebookRankingController ranking = SceneKit.Child(Views.UIRoot, "FacebookRanking").AddComponent<FacebookRankingController>();
			ranking.facebookLoginBtn = login;
			ranking.facebookBtnGenTran = list.transform;
			ranking.go_FacebookBtn = row;
			ranking.uiDragCam = dragCamera;
			ranking.userMaterial = new Material("FacebookUser");
			ranking.tc_Loading = fade;
			ranking.uiLabel_Loading = loading;
		}

		// The debug console: the log (shown by holding the Menu key), the command input and the suggestions.
		static void DebugConsole(SceneKit kit)
		{
			GameObject go = kit.Root("LogController");
			GameObject display = SceneKit.Child(go, "LogDisplay");
			UILabel log = SceneKit.Label(display, "Log");
			UIGrid suggestions = SceneKit.Child(display, "Suggestions").AddComponent<UIGrid>();
			GameObject defaults = Views.Button<LogSuggestionButton>(display, "SuggestionDefaults", "/");
			SceneKit.Set(defaults.GetComponent<LogSuggestionButton>(), "isDefault", true, "label", defaults.GetComponentInChildren<UILabel>());
			GameObject prefab = SceneKit.Prefab("Suggestion", p => {
				LogSuggestionButton button = p.AddComponent<LogSuggestionButton>();
				button.label = SceneKit.Label(p, "Label");
			});
			UIInput input = SceneKit.Child(go, "LogInput").AddComponent<UIInput>();
			input.label = SceneKit.Label(input.gameObject, "Message");
			input.caratChar = "";
			input.eventReceiver = go;
			LogController controller = go.AddComponent<LogController>();
			controller.logDisplay = display;
			controller.uiLabel_log = log;
			controller.uiLabel_message = input.label;
			controller.uiInput = input;
			controller.suggestionParent = suggestions;
			controller.suggestionPrefab = prefab;
		}
	}
}
