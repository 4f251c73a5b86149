using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EvsarixHost
{
	// Title, options, pause, quit dialog, pop-ups and language (menus and screens).
	public static class MenuViews
	{
		// Where the language files ship beside the program (copied from 002_Evsarix/lang).
		public static string LanguageFolder { get { return Path.Combine(AppContext.BaseDirectory, "lang"); } }

		// The views whose way back to the title is a plain GuiEvents button, when their owner made none.
		static readonly Dictionary<UIViewType, GuiEvents.GuiEventType> backEvents = new Dictionary<UIViewType, GuiEvents.GuiEventType> {
			{ UIViewType.Options, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.Mission, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.Store, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.CharacterStore, GuiEvents.GuiEventType.BackMenuFromCharacterStore },
			{ UIViewType.Stats, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.Leaderboard, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.Facebook, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.DailyBonus, GuiEvents.GuiEventType.MainMenu },
			{ UIViewType.Referral, GuiEvents.GuiEventType.RemoveView },
			{ UIViewType.IAP, GuiEvents.GuiEventType.IAPPop },
		};

		static UIFont mainFont;
		static GameSettings_MusicVolume musicVolume;

		public static void Build(SceneKit kit)
		{
			Language(kit);
			Menu();
			Title();
			Options();
			Pause();
			BlackOut();
			Dialogs(kit);
			// The buttons and sprites of other areas are made after this one: join them once the scene is up, as the inspector's references would.
			HeadlessEngine.Post(() => AddMissingBackButtons());
			HeadlessEngine.Post(() => JoinMusicPlayer());
		}

		// Localization with the language files, the device language check and the fonts per language.
		static void Language(SceneKit kit)
		{
			var assets = new List<TextAsset>();
			if (Directory.Exists(LanguageFolder)) {
				foreach (string file in Directory.GetFiles(LanguageFolder, "*.txt")) {
					assets.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
				}
			}
			assets.Sort((a, b) => a.name == "English" ? -1 : b.name == "English" ? 1 : string.CompareOrdinal(a.name, b.name));
			GameObject go = kit.Root("Localization");
			Localization localization = go.AddComponent<Localization>();
			localization.languages = assets.ToArray();

			mainFont = Font("Font_Main");
			UIFont dynamicFont = Font("Font_Dynamic");
			UIFont koreanFont = Font("Font_Korean");
			UIFont thaiFont = Font("Font_Thai");
			UIFont chineseFont = Font("Font_Chinese");
			SceneKit.Set(go.AddComponent<DevicesLanguageChecking>(), "localization", localization,
				"fontReferences", new[] { mainFont }, "dynamicFontReplacements", new[] { dynamicFont },
				"koreanFontReplacements", new[] { koreanFont }, "thaiFontReplacements", new[] { thaiFont },
				"chineseFontReplacements", new[] { chineseFont });
			SceneKit.Set(go.AddComponent<LocalizedFontSettings>(), "fonts", new List<UILocalizedFont> {
				new UILocalizedFont { language = "Korean", font = koreanFont },
				new UILocalizedFont { language = "Thai", font = thaiFont },
				new UILocalizedFont { language = "Chinese", font = chineseFont },
				new UILocalizedFont { language = "Sim_Chinese", font = chineseFont },
			});
		}

		static UIFont Font(string name)
		{
			return SceneKit.Prefab(name, go => go.AddComponent<UIFont>()).GetComponent<UIFont>();
		}

		// A label whose text is the key's text in the current language (the scene's captions).
		public static UILabel Text(GameObject parent, string name, string key)
		{
			UILabel label = SceneKit.Label(parent, name, key);
			label.font = mainFont;
			label.gameObject.AddComponent<UILocalizeWithFont>().key = key;
			return label;
		}

		static GameObject Button(GameObject parent, string name, GuiEvents.GuiEventType type, string key)
		{
			GameObject button = Views.GuiButton(parent, name, type);
			Text(button, "Label", key);
			return button;
		}

		// MenuController with the pop-up, the update view and the yes/cancel dialog it shows.
		static void Menu()
		{
			GameObject go = SceneKit.Child(Views.UIRoot, "MenuController");
			MenuController menu = go.AddComponent<MenuController>();

			GameObject popUp = SceneKit.Child(Views.UIRoot, "PopUp", false);
			UILabel message = SceneKit.Label(popUp, "Message");
			GameObject close = SceneKit.Child(popUp, "Close");
			close.AddComponent<AudioSource>();
			close.AddComponent<PopUpBtn>();
			Text(close, "Label", "OK");

			GameObject update = Views.Panel(UIViewType.Update);
			Text(update, "Message", "A new version is available");
			GameObject updateButton = SceneKit.Child(update, "UpdateNow");
			updateButton.AddComponent<UpdateBtn>();
			Text(updateButton, "Label", "Update Now");

			GameObject yesCancel = SceneKit.Child(Views.UIRoot, "YesCancel", false);
			UIYesCancel dialog = yesCancel.AddComponent<UIYesCancel>();
			dialog.uiLabel_YesCancel_desc = SceneKit.Label(yesCancel, "Description");
			GameObject yes = SceneKit.Child(yesCancel, "Yes");
			dialog.yesButton = yes.AddComponent<UIButtonTween>();
			dialog.uiLabel_Yes = SceneKit.Label(yes, "Label");
			GameObject cancel = SceneKit.Child(yesCancel, "Cancel");
			dialog.cancelButton = cancel.AddComponent<UIButtonTween>();
			dialog.uiLabel_No = SceneKit.Label(cancel, "Label");

			// The continue view's button turns grey when the player cannot pay for a continue.
			UISlicedSprite continueBg = SceneKit.Child(Views.Panel(UIViewType.Continue), "ContinueBtnBg").AddComponent<UISlicedSprite>();
			SceneKit.Set(menu, "ui_POPUP", popUp, "uiLable_PopUp", message, "ui_UPDATE", update, "ui_YESCANCEL", dialog,
				"uiss_continueBtn", continueBg, "color_avaliable", Color.white, "color_unavaliable", new Color(0.5f, 0.5f, 0.5f, 1f));
		}

		// The title screen: best score, version, coins and gems, tap to start and the buttons to each view.
		static void Title()
		{
			GameObject title = Views.Panel(UIViewType.Title);
			GameObject screen = SceneKit.Child(title, "TitleScreen");
			Text(screen, "BestScoreCaption", "Best Score");
			screen.AddComponent<UITitleScreenController>().highestScoreLabel = SceneKit.Label(screen, "BestScore");

			UILabel version = SceneKit.Label(title, "VersionNum");
			version.gameObject.AddComponent<VersionNum>().uiLabel_VersionNum = version;

			Owned(title, "Coins", UIPropertyType.int_OwnedCoins);
			Owned(title, "Gems", UIPropertyType.int_OwnedGems);

			Button(title, "TapToStart", GuiEvents.GuiEventType.TapToStart, "Tap to start");
			Button(title, "Options", GuiEvents.GuiEventType.Options, "Options");
			Button(title, "Mission", GuiEvents.GuiEventType.Mission, "Missions");
			Button(title, "Store", GuiEvents.GuiEventType.Store, "Store");
			Button(title, "CharacterStore", GuiEvents.GuiEventType.CharacterStore, "Characters");
			Button(title, "Stats", GuiEvents.GuiEventType.Stats, "Stats");
			Button(title, "LeaderBoard", GuiEvents.GuiEventType.LeaderBoard, "Leaderboard");
			Button(title, "DailyBonus", GuiEvents.GuiEventType.DailyBonus, "Daily Bonus");
			Button(title, "Referral", GuiEvents.GuiEventType.Referral, "Invite Friends");
			Button(title, "IAP", GuiEvents.GuiEventType.IAP, "Buy Coins");
		}

		// A label bound to one of MenuController's properties, placed into its caption ("title_coins" = "Coins: {0}").
		static void Owned(GameObject parent, string name, UIPropertyType property)
		{
			UILabel label = SceneKit.Label(parent, name);
			label.font = mainFont;
			UIPropertyLabel bound = label.gameObject.AddComponent<UIPropertyLabel>();
			bound.formatEntireText = true;
			bound.useLocalization = true;
			bound.localizationKey = "title_" + name.ToLowerInvariant();
			bound.parameters.Add(property);
		}

		// The options: music, sound and sensitivity sliders, support, more games, Facebook login, stats, privacy.
		static void Options()
		{
			GameObject options = Views.Panel(UIViewType.Options);
			Text(options, "Title", "Options");

			GameObject music = Slider(options, "MusicVolume", "Music");
			// Until the game's music source is joined, the slider's own source stands for it.
			musicVolume = SceneKit.Set(music.AddComponent<GameSettings_MusicVolume>(), "slider", music.GetComponent<UISlider>(), "musicPlayer", music.AddComponent<AudioSource>());
			GameObject sound = Slider(options, "SoundVolume", "Sound");
			SceneKit.Set(sound.AddComponent<GameSettings_SoundVolume>(), "slider", sound.GetComponent<UISlider>());
			GameObject sensitivity = Slider(options, "Sensitivity", "Sensitivity");
			SceneKit.Set(sensitivity.AddComponent<GameSettings_Sensitivity>(), "slider", sensitivity.GetComponent<UISlider>());

			SettingsButton(options, "Support", GameSettingsBtn.GameSettingBtnType.Support, "Support");
			SettingsButton(options, "MoreGames", GameSettingsBtn.GameSettingBtnType.MoreGame, "More Games");
			GameObject login = SettingsButton(options, "LoginFb", GameSettingsBtn.GameSettingBtnType.LoginFb, "Login Facebook");
			login.AddComponent<UIEnable>().property = UIPropertyType.bool_hasFacebook;

			Button(options, "Stats", GuiEvents.GuiEventType.Stats, "Stats");
			Button(options, "Privacy", GuiEvents.GuiEventType.Privacy, "Privacy");
		}

		static GameObject Slider(GameObject parent, string name, string key)
		{
			GameObject slider = SceneKit.Child(parent, name);
			slider.AddComponent<UISlider>();
			Text(slider, "Label", key);
			return slider;
		}

		static GameObject SettingsButton(GameObject parent, string name, GameSettingsBtn.GameSettingBtnType type, string key)
		{
			GameObject button = SceneKit.Child(parent, name);
			button.AddComponent<AudioSource>();
			SceneKit.Set(button.AddComponent<GameSettingsBtn>(), "gameSettingBtnType", type, "uiLabel_BtnWording", Text(button, "Label", key));
			return button;
		}

		// The pause overlay over a run: resume or leave to the title.
		static void Pause()
		{
			GameObject pause = Views.Panel(UIViewType.Pause);
			Text(pause, "Title", "Paused");
			Button(pause, "Resume", GuiEvents.GuiEventType.Resume, "Resume");
			Button(pause, "MainMenu", GuiEvents.GuiEventType.MainMenu, "Main Menu");
		}

		// The black-out at the start of a run: it fades out, then its view is removed.
		static void BlackOut()
		{
			GameObject panel = Views.Panel(UIViewType.BlackOut);
			SceneKit.Child(panel, "Black").AddComponent<UISprite>().spriteName = "black";
			GameObject controller = SceneKit.Child(Views.UIRoot, "BlackOutController");
			controller.AddComponent<UIBlackoutController>();
			TweenAlpha fade = panel.AddComponent<TweenAlpha>();
			fade.from = 1f;
			fade.to = 0f;
			fade.duration = 0.5f;
			fade.enabled = false;
			fade.eventReceiver = controller;
			fade.callWhenFinished = "onBlackOutFinished";
			SceneKit.Set(panel.GetComponent<UIViewComponent>(), "onTweens", new[] { new TweenPlayer { tween = fade } });
		}

		// The receivers of the platform's dialogs.
		static void Dialogs(SceneKit kit)
		{
			GameObject go = kit.Root("Dialogs");
			go.AddComponent<DialogController>();
			DialogEventController events = go.AddComponent<DialogEventController>();
			HeadlessEngine.Post(() => events.gameController = GameController.GetInstance());
		}

		// A "Back" button to the title on each view that its owner left without one.
		static void AddMissingBackButtons()
		{
			foreach (KeyValuePair<UIViewType, GuiEvents.GuiEventType> back in backEvents) {
				GameObject panel = Views.Panel(back.Key);
				if (!HasChild(panel.transform, "Back"))
					Button(panel, "Back", back.Value, "Back");
			}
		}

		static bool HasChild(Transform parent, string name)
		{
			foreach (Transform child in parent) {
				if (child.name == name || HasChild(child, name))
					return true;
			}
			return false;
		}

		// The music slider turns the game's music source (AudioController's) up and down.
		static void JoinMusicPlayer()
		{
			AudioController audio = AudioController.GetInstance();
			if (audio == null)
				return;
			musicVolume.musicPlayer = audio.audio;
		}
	}
}
