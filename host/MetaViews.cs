using System.Collections.Generic;
using UnityEngine;

namespace EvsarixHost
{
	// Missions, energy, daily bonus, referral and stats: their controllers (on objects that stay on, since
	// they listen while their views are hidden) and the content of their views.
	public static class MetaViews
	{
		public static void Build(SceneKit kit)
		{
			GameObject controllers = kit.Root("MetaControllers");
			Energy(controllers);
			Missions(controllers);
			DailyBonus(controllers);
			Referral(controllers);
			Stats();
		}

		// ----- energy: the controller that recharges it, and the title's counters and timer -----

		static void Energy(GameObject controllers)
		{
			SceneKit.Child(controllers, "EnergyController").AddComponent<EnergyController>();

			GameObject energy = SceneKit.Child(Views.Panel(UIViewType.Title), "Energy");
			var counters = new GameObject[5];
			for (int i = 0; i < counters.Length; i++)
				counters[i] = SceneKit.Label(energy, "Counter" + (i + 1), "*").gameObject;
			GameObject full = SceneKit.Child(energy, "EnergyFull");
			MenuViews.Text(full, "Label", "Energy full");
			GameObject buy = Views.GuiButton(energy, "AddEnergy", GuiEvents.GuiEventType.AddEnergy);
			MenuViews.Text(buy, "Label", "Add energy");
			SceneKit.Set(energy.AddComponent<EnergyViewController>(), "energyBtn", full, "timer", SceneKit.Label(energy, "Timer"),
				"buyBtn", buy, "counters", counters);
		}

		// ----- missions: the checker, the list, the in-run notice, the clear view and the report after a run -----

		static void Missions(GameObject controllers)
		{
			// MissionsController reads the game's counters from its first frame: it starts once GameController is there.
			GameObject checker = SceneKit.Child(controllers, "MissionsController", false);
			checker.AddComponent<AudioSource>();
			MissionsController missions = checker.AddComponent<MissionsController>();
			HeadlessEngine.Post(() => {
				missions.gameController = GameController.GetInstance();
				checker.SetActive(true);
			});

			GameObject row = MissionRow("MissionRow");

			GameObject list = Views.Panel(UIViewType.Mission);
			MenuViews.Text(list, "Title", "Missions");
			UIDraggableCamera listCamera = SceneKit.Child(list, "ScrollCamera").AddComponent<UIDraggableCamera>();
			GameObject page = SceneKit.Child(list, "Missions");
			SceneKit.Set(list.AddComponent<MissionsViewController>(), "missionBtnList", new List<GameObject>(), "go_MissionBtn", row,
				"scrollPageTrans", page.transform, "uiDragCam", listCamera);
			Views.GuiButton(list, "Back", GuiEvents.GuiEventType.MainMenu);

			// The notice that slides in during a run when a mission is met.
			GameObject notice = SceneKit.Child(Views.Panel(UIViewType.InGame), "missionButton");
			SceneKit.Set(notice.AddComponent<IngameMissionBtn>(), "missionName", SceneKit.Label(notice, "MissionName"),
				"missionInfo", SceneKit.Label(notice, "MissionInfo"), "spriteDone", Mark(notice, "Done", "Mission met", false),
				"spriteNotDone", Mark(notice, "NotDone", "Open", false));
			GameObject rewards = SceneKit.Child(Views.Panel(UIViewType.InGame), "MissionRewards");
			GameObject rewardPopup = SceneKit.Prefab("MissionRewardPopup", go => SceneKit.Label(go, "Gems"));
			SceneKit.Set(rewards.AddComponent<MissionRewardController>(), "rewardPrefab", rewardPopup);

			// The mission clear view over the report: the gems the missions of the run gave, counted in.
			GameObject clearView = Views.Panel(UIViewType.MissionClear);
			MenuViews.Text(clearView, "Title", "Mission Clear");
			GameObject clear = SceneKit.Child(controllers, "MissionClearController");
			SceneKit.Set(clear.AddComponent<MissionClearController>(), "clearTween", new UITweener[0], "clearTweenInterval", 0.5f,
				"addGemInterval", 0.3f, "rewardLabel", SceneKit.Label(clearView, "Reward"), "gemLabel", SceneKit.Label(clearView, "Gems"));
			OnTween(clearView, clear, "AddViewFinished");

			// The report after a run, on the game over screen: the multiplier, the next mission and the missions met.
			// The next mission's row wakes before the report fills it, as it comes first under the view.
			GameObject next = MissionRow("NextMission");
			next.transform.parent = Views.Panel(UIViewType.GameOver).transform;
			UILabel multiplier = SceneKit.Label(Views.Panel(UIViewType.GameOver), "Multiplier", "Multiplier:");
			multiplier.gameObject.AddComponent<UILocalizeWithFont>().key = "Multiplier:";
			GameObject report = SceneKit.Child(Views.Panel(UIViewType.GameOver), "PostMortem");
			UIDraggableCamera reportCamera = SceneKit.Child(report, "ScrollCamera").AddComponent<UIDraggableCamera>();
			SceneKit.Set(report.AddComponent<PostMortem>(), "multiplier", multiplier, "nextMission", next.GetComponent<Mission>(),
				"scrollCam", reportCamera.gameObject.AddComponent<UICamera>(), "go_MissionBtn", MissionRow("ReportRow", true),
				"scrollPageTran", SceneKit.Child(report, "MissionsMet").transform, "uiDragCam", reportCamera);
		}

		// A mission row: name, what to do, and a done or open mark. As a prefab unless it is a scene object.
		static GameObject MissionRow(string name, bool report = false)
		{
			System.Action<GameObject> build = go => {
				SceneKit.Set(go.AddComponent<Mission>(), "missionName", SceneKit.Label(go, "Name"), "missionInfo", SceneKit.Label(go, "Info"),
					"spriteDone", Mark(go, "Done", "Done"), "spriteNotDone", Mark(go, "NotDone", "Open"), "reportButton", report);
				go.AddComponent<UIDragCamera>();
			};
			if (name == "NextMission") {
				var row = new GameObject(name);
				build(row);
				return row;
			}
			return SceneKit.Prefab(name, build);
		}

		static UISprite Mark(GameObject parent, string name, string text, bool active = true)
		{
			UISprite sprite = SceneKit.Child(parent, name, active).AddComponent<UISprite>();
			MenuViews.Text(sprite.gameObject, "Label", text);
			return sprite;
		}

		// A tween the view plays when it comes on; when it ends, the view's controller hears method.
		static void OnTween(GameObject panel, GameObject receiver, string method)
		{
			TweenScale tween = SceneKit.Child(panel, "MoveIn").AddComponent<TweenScale>();
			tween.duration = 0.3f;
			tween.enabled = false;
			tween.eventReceiver = receiver;
			tween.callWhenFinished = method;
			SceneKit.Set(panel.GetComponent<UIViewComponent>(), "onTweens", new[] { new TweenPlayer { tween = tween } });
		}

		// ----- daily bonus: three stamps, one a day, then the treasure's lucky draw -----

		static void DailyBonus(GameObject controllers)
		{
			GameObject view = Views.Panel(UIViewType.DailyBonus);
			MenuViews.Text(view, "Title", "Daily Bonus");
			GameObject bonus = SceneKit.Child(controllers, "DailyBonusController");
			OnTween(view, bonus, "finishedUIMoveIn");

			string[] hidden = { "coinOneFinishTweening", "coinTwoFinishTweening", "coinThreeFinishTweening" };
			var stamps = new DialogInfo[3];
			for (int i = 0; i < stamps.Length; i++) {
				GameObject stamp = SceneKit.Child(view, "Stamp" + (i + 1));
				MenuViews.Text(stamp, "Label", "Stamp " + (i + 1));
				stamp.AddComponent<TweenScale>().enabled = false;
				stamps[i] = SceneKit.Set(stamp.AddComponent<DialogInfo>(), "uib_Display", SceneKit.Child(stamp, "Display").AddComponent<UIButtonTween>(),
					"uib_Hide", Callback(stamp, "Hide", bonus, hidden[i]));
			}

			GameObject treasure = SceneKit.Child(view, "Treasure");
			UISlicedSprite treasureSprite = treasure.AddComponent<UISlicedSprite>();
			UILabel prize = SceneKit.Label(view, "Prize");
			GameObject gift = SceneKit.Child(view, "GiftIcon");
			GameObject coin = SceneKit.Child(view, "Coin");
			coin.AddComponent<UISprite>();
			Views.GuiButton(view, "Confirm", GuiEvents.GuiEventType.MainMenu);
			MenuViews.Text(view.transform.Find("Confirm").gameObject, "Label", "OK");

			SceneKit.Set(bonus.AddComponent<DailyBonusController>(), "dialogInfo_Stamp", stamps,
				"uis_bonusIcon", gift.AddComponent<UISprite>(), "uis_bonusCharacter", SceneKit.Child(view, "BonusCharacter").AddComponent<UISprite>(),
				"uis_bonusEquip", SceneKit.Child(view, "BonusEquip").AddComponent<UISprite>(),
				"uibt_Treasure", Callback(treasure, "Open", bonus, "treasureFinishAnimation"), "uiss_Treasure", treasureSprite,
				"ps_smoke", treasure.AddComponent<ParticleSystem>(), "bonusGiftIconName", new string[0], "bonusGiftEquipName", new string[0],
				"uiLabel_IncreaseItem", prize, "uibt_IncreaseItem", Callback(prize.gameObject, "Show", bonus, "getBonusGiftTweeningFinish"),
				"uibt_GiftIcon", gift.AddComponent<UIButtonTween>(), "go_GiftIcon", gift, "go_confirmButton", view.transform.Find("Confirm").gameObject,
				"go_describeLabel", MenuViews.Text(view, "Describe", "daily_bonus_desc").gameObject,
				"uibt_IncreaseCoin", SceneKit.Child(view, "IncreaseCoin").AddComponent<UIButtonTween>(),
				"uibt_CoinLabel", SceneKit.Child(view, "CoinLabel").AddComponent<UIButtonTween>(), "uibt_Coin", coin.AddComponent<UIButtonTween>(),
				"treasureAudio", treasure.AddComponent<AudioSource>(), "bonusCharacter", new string[0]);
		}

		// A UIButtonTween that tells receiver's method when it has played.
		static UIButtonTween Callback(GameObject parent, string name, GameObject receiver, string method)
		{
			return SceneKit.Set(SceneKit.Child(parent, name).AddComponent<UIButtonTween>(), "eventReceiver", receiver, "callWhenFinished", method);
		}

		// ----- referral: the player's own code, a friend's code typed in, the rewards by friends -----

		public static readonly ReferralRewardInfo[] ReferralRewards = {
			new ReferralRewardInfo { reward = ReferralReward.cha_6, friends = 1 },
			new ReferralRewardInfo { reward = ReferralReward.Coin_1000, friends = 2 },
			new ReferralRewardInfo { reward = ReferralReward.cha_7, friends = 3 },
			new ReferralRewardInfo { reward = ReferralReward.Gem_5, friends = 5 },
		};

		static void Referral(GameObject controllers)
		{
			GameObject view = Views.Panel(UIViewType.Referral);
			MenuViews.Text(view, "Title", "Invite Friends");
			MenuViews.Text(view, "OwnCodeCaption", "Your code:");
			UILabel ownCode = SceneKit.Label(view, "OwnCode");
			GameObject enter = SceneKit.Child(view, "CodeEnter");
			MenuViews.Text(enter, "Caption", "Enter a friend's code:");
			GameObject entered = SceneKit.Child(view, "CodeEntered");
			MenuViews.Text(entered, "Caption", "Code entered");
			GameObject status = SceneKit.Child(view, "Rewards");
			var rewardStatus = new GameObject[ReferralRewards.Length];
			for (int i = 0; i < rewardStatus.Length; i++) {
				MenuViews.Text(status, "Reward" + (i + 1), ReferralRewards[i].reward.ToString());
				SceneKit.Label(status, "Reward" + (i + 1) + "Friends", ReferralRewards[i].friends.ToString());
				rewardStatus[i] = MenuViews.Text(status, "Reward" + (i + 1) + "Got", "Received").gameObject;
			}

			GameObject success = Views.Panel(UIViewType.Referral_success);
			MenuViews.Text(success, "Title", "You've received");

			// The reachability check pings the stand-in server on this machine, never the internet.
			GameObject referral = SceneKit.Child(controllers, "ReferralController");
			string ping = StandIns.PingServer.Url;
			UILabel inputLabel = SceneKit.Label(enter, "Typed");
			GameObject input = SceneKit.Child(enter, "FriendCode");
			SceneKit.Set(input.AddComponent<UIInput>(), "label", inputLabel, "caratChar", "", "eventReceiver", referral);
			SceneKit.Set(referral.AddComponent<ReferralController>(), "uil_referralCode", ownCode, "rewards", ReferralRewards,
				"rewardStatus", rewardStatus, "codeEnterSet", enter, "nonCodeEnterSet", entered, "inputLabel", inputLabel,
				"uil_fdNum", SceneKit.Label(view, "FriendCount"), "uil_fd_label", SceneKit.Label(view, "FriendCaption"),
				"uis_reward_icon", SceneKit.Child(success, "Icon").AddComponent<UISprite>(), "uis_reward_amounts", SceneKit.Label(success, "Amount"),
				"uis_reward_label", SceneKit.Label(success, "What"), "pingURL", ping, "pingURL2", ping);
			Views.GuiButton(view, "Back", GuiEvents.GuiEventType.RemoveView);
			Views.GuiButton(success, "Close", GuiEvents.GuiEventType.RemoveView);

			// A friend shown in the list (the list itself is filled by no code of the game).
			GameObject friend = SceneKit.Child(view, "Friend", false);
			SceneKit.Set(friend.AddComponent<ReferralFriendController>(), "desc", SceneKit.Label(friend, "Desc"), "notif", SceneKit.Child(friend, "Notif"),
				"reward", SceneKit.Child(friend, "Reward"), "noRewardNotifPos", SceneKit.Child(friend, "NoRewardPos").transform,
				"hasRewardNotifPos", SceneKit.Child(friend, "HasRewardPos").transform, "uis_reward", SceneKit.Child(friend, "RewardIcon").AddComponent<UISprite>(),
				"uis_num", SceneKit.Label(friend, "Num"));
		}

		// ----- stats: totals and records -----

		static void Stats()
		{
			GameObject view = Views.Panel(UIViewType.Stats);
			MenuViews.Text(view, "Title", "Stats");
			GameObject stats = SceneKit.Child(view, "StatsDisplay");
			SceneKit.Set(stats.AddComponent<StatsDisplay>(), "availableCoins", SceneKit.Label(stats, "AvailableCoins"),
				"totalCoins", SceneKit.Label(stats, "TotalCoins"), "mostCoins", SceneKit.Label(stats, "MostCoins"),
				"highestScore", SceneKit.Label(stats, "HighestScore"), "longestRun", SceneKit.Label(stats, "LongestRun"),
				"totalGames", SceneKit.Label(stats, "TotalGames"), "totalDistance", SceneKit.Label(stats, "TotalDistance"),
				"highestMultiplier", SceneKit.Label(stats, "HighestMultiplier"));
			Views.GuiButton(view, "Back", GuiEvents.GuiEventType.MainMenu);
		}
	}
}
