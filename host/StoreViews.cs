/*
 * Builds the store side of the game scene in code: the store with power-up rows and a utility
 * grid, the character store with its preview characters, the IAP panel, the not-enough dialogs,
 * the add-energy view and the in-game upgrade counters. Each view hangs under a panel from
 * Views.Panel, and its components get their inspector fields through SceneKit.Set by name, so a
 * misspelled field name throws MissingMemberException while the scene is built. Two small
 * behaviours finish the wiring once the scene runs: UtilRowName renames each grid row in its
 * Start, and CharacterStoreLinks fills in the character shop and then switches it on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EvsarixHost
{
	// Store, character store, IAP, not-enough and add-energy views (store and purchases).
	public static class StoreViews
	{
		public static void Build(SceneKit kit)
		{
			BuildStore();
			// The loading view between store screens holds only a text label, with no controller.
			MenuViews.Text(Views.Panel(UIViewType.StoreLoading), "Loading", "Loading...");
			BuildCharacterStore(kit);
			BuildIAP();
			// One builder serves both dialogs; only the view type and the name of the button that
			// opens the IAP popup differ.
			BuildNotEnough(UIViewType.NotEnoughCoins, "GetCoins");
			BuildNotEnough(UIViewType.NotEnoughGems, "GetGems");
			BuildAddEnergy();
			BuildUpgradeStatus();
		}

		// The store: coin and gem totals, the power-up rows and the grid of utilities made from the scene's utilMappings.
		static void BuildStore()
		{
			GameObject panel = Views.Panel(UIViewType.Store);
			GameObject back = Views.GuiButton(panel, "Back", GuiEvents.GuiEventType.MainMenu);
			// Two buttons raise the same CharacterStore event: this one goes to StoreDisplay as
			// toCharStoreBtn, the one two lines down goes to StoreController as buttonCharStore.
			GameObject toCharStore = Views.GuiButton(panel, "ToCharacterStore", GuiEvents.GuiEventType.CharacterStore);
			GameObject previous = Views.GuiButton(panel, "BackToPrevious", GuiEvents.GuiEventType.ToPreviousState);
			GameObject charStore = Views.GuiButton(panel, "CharacterStore", GuiEvents.GuiEventType.CharacterStore);
			Views.GuiButton(panel, "IAP", GuiEvents.GuiEventType.IAP);

			GameObject display = SceneKit.Child(panel, "StoreDisplay");
			// Set takes alternating name and value pairs; the labels are made as the arguments are
			// evaluated, so the children appear in the order their pairs are listed.
			SceneKit.Set(display.AddComponent<StoreDisplay>(), "availableCoins", SceneKit.Label(display, "Coins"),
				"backMainMenuBtn", back, "toCharStoreBtn", toCharStore);
			GameObject totals = SceneKit.Child(panel, "Totals");
			SceneKit.Set(totals.AddComponent<UIStoreUpgradeController>(), "currentCurrencyLabel", SceneKit.Label(totals, "Coins"),
				"currentGemLabel", SceneKit.Label(totals, "Gems"));

			// Each pair gives the name suffix and the power-up type, so the first pair builds the
			// row "Upgrade_Magnet" driven by PowerupType.Magnet.
			foreach (var row in new[] {
				Tuple.Create("Magnet", PowerupsController.PowerupType.Magnet), Tuple.Create("Invisibility", PowerupsController.PowerupType.Invisible),
				Tuple.Create("Boost", PowerupsController.PowerupType.Boost), Tuple.Create("MegaCoin", PowerupsController.PowerupType.MegaCoin),
				Tuple.Create("CoinValue", PowerupsController.PowerupType.CoinValue) })
				PowerupRow(panel, row.Item1, row.Item2);

			// The grid sits under a draggable camera so the utilities can be scrolled;
			// StoreController gets the grid and the prefab and makes the rows itself.
			GameObject camera = SceneKit.Child(panel, "StoreCamera");
			GameObject grid = SceneKit.Child(camera, "Utils");
			// Prefab builds the object inactive, lets UtilRow add its parts, hands it to
			// HeadlessEngine.MakePrefab, and only then switches it on.
			GameObject prefab = SceneKit.Prefab("Buy_Util", UtilRow);
			GameObject controller = SceneKit.Child(panel, "StoreController");
			controller.AddComponent<AudioSource>();
			SceneKit.Set(controller.AddComponent<StoreController>(), "utilsGrid", grid.AddComponent<UIGrid>(), "utilsPrefab", prefab,
				"uiCamera", camera.AddComponent<UIDraggableCamera>(), "buttonBack", previous, "buttonCharStore", charStore);
		}

		static void PowerupRow(GameObject panel, string name, PowerupsController.PowerupType type)
		{
			GameObject row = SceneKit.Child(panel, "Upgrade_" + name);
			// Five "|" labels, power1_B to power5_B, one mark for each upgrade level.
			for (int i = 1; i <= 5; i++)
				SceneKit.Label(row, "power" + i + "_B", "|");
			SceneKit.Set(row.AddComponent<StorePowerup>(), "powerupType", type, "costLabel", SceneKit.Label(row, "Cost"),
				"currentDescLabel", Localized(row, "Current"), "upgradeDescLabel", Localized(row, "Next"),
				"currencySprite", SceneKit.Child(row, "Currency").AddComponent<UISprite>());
		}

		// One utility of the grid; renamed "Buy_<type>" once StoreController has given it its mapping.
		static void UtilRow(GameObject row)
		{
			// UtilRowName reads StoreUtil's mapping in its own Start, so a row built without a
			// StoreUtil would fail there.
			row.AddComponent<UIDragCamera>();
			row.AddComponent<UtilRowName>();
			SceneKit.Set(row.AddComponent<StoreUtil>(), "costLabel", SceneKit.Label(row, "Cost"),
				"descLabel1", Localized(row, "Desc1"), "descLabel2", Localized(row, "Desc2"), "quantity", SceneKit.Label(row, "Quantity"),
				"icon", SceneKit.Child(row, "Icon").AddComponent<UISprite>(), "currencyIcon", SceneKit.Child(row, "Currency").AddComponent<UISprite>());
		}

		/// <summary>
		/// A label that also carries UILocalizeWithFont; the description labels of the power-up and
		/// utility rows use this.
		/// </summary>
		static UILabel Localized(GameObject parent, string name)
		{
			UILabel label = SceneKit.Label(parent, name);
			label.gameObject.AddComponent<UILocalizeWithFont>();
			return label;
		}

		// The character store: its UI under the CharacterStore panel, the preview characters under their own root.
		static void BuildCharacterStore(SceneKit kit)
		{
			GameObject panel = Views.Panel(UIViewType.CharacterStore);
			GameObject ui = SceneKit.Child(panel, "CharacterStoreUI");
			GameObject back = Views.GuiButton(ui, "Back", GuiEvents.GuiEventType.BackMenuFromCharacterStore);
			ShopButton(back, CharacterShopBtn.CharacterShopBtnType.Back);
			// ShopButton returns the object it was given, so Next and Previous can get their
			// sprites and colliders later in the shop controller's Set call.
			GameObject next = ShopButton(SceneKit.Child(ui, "Next"), CharacterShopBtn.CharacterShopBtnType.Next);
			GameObject previous = ShopButton(SceneKit.Child(ui, "Previous"), CharacterShopBtn.CharacterShopBtnType.Previous);
			GameObject go = Views.GuiButton(ui, "Go", GuiEvents.GuiEventType.CharStoreToStart);
			GameObject freeCoins = IAPButton(ui, "FreeCoins", IAPBtn.IAPType.FreeCoinsFromCharStore);
			Views.GuiButton(ui, "IAP", GuiEvents.GuiEventType.IAP);

			GameObject totals = SceneKit.Child(ui, "Totals");
			SceneKit.Set(totals.AddComponent<UICharStoreController>(), "currentCurrencyLabel", SceneKit.Label(totals, "Coins"));

			GameObject buy = SceneKit.Child(ui, "BuyCharacter");
			buy.AddComponent<AudioSource>();
			SceneKit.Set(buy.AddComponent<StoreCharacter>(), "costLabel", SceneKit.Label(buy, "Cost"), "iapLabel", SceneKit.Label(buy, "Price"),
				"uis_coinIcon", SceneKit.Child(buy, "Coin").AddComponent<UISprite>(), "uis_gemIcon", SceneKit.Child(buy, "Gem").AddComponent<UISprite>());
			GameObject invite = SceneKit.Child(ui, "Invite");
			SceneKit.Set(invite.AddComponent<StoreInviteBtn>(), "num", MenuViews.Text(invite, "Label", "Invite Friends"));

			GameObject toggle = SceneKit.Child(ui, "UpgradeToggle");
			toggle.AddComponent<AudioSource>();
			GameObject upgradePanel = SceneKit.Child(ui, "Upgrades");
			CharacterStoreUpgradeBtn upgradeBtn = toggle.AddComponent<CharacterStoreUpgradeBtn>();
			upgradeBtn.uiBtnTween_DisplayUpgrade = SceneKit.Child(toggle, "Display").AddComponent<UIButtonTween>();
			upgradeBtn.uiBtnTween_HideUpgrade = SceneKit.Child(toggle, "Hide").AddComponent<UIButtonTween>();
			var upgrades = new List<UpgradeBtnController>();
			foreach (UpgradeBtnController.UtilityType type in Enum.GetValues(typeof(UpgradeBtnController.UtilityType)))
				upgrades.Add(UpgradeRow(upgradePanel, type));

			// The tutorial and each of its pages are built inactive, so nothing of it shows until
			// the shop switches it on.
			GameObject tutor = SceneKit.Child(ui, "CharacterStoreTutor", false);
			var pages = new List<CharacterShopController.CharacterStoreTutorData>();
			string[] tips = { "character_store_tip_1", "character_store_tip_2" };
			for (int i = 0; i < tips.Length; i++) {
				GameObject page = SceneKit.Child(tutor, "TutorPage" + (i + 1), false);
				MenuViews.Text(page, "Tip", tips[i]);
				Views.Button<CharacterStoreTutorBtn>(page, "TutorNext", "Next").AddComponent<AudioSource>();
				pages.Add(new CharacterShopController.CharacterStoreTutorData { characterTutorPage = page });
			}

			GameObject lockChar = SceneKit.Child(ui, "Locked");
			MenuViews.Text(lockChar, "Label", "Locked");
			// Collects name and value pairs in turn, so the loop adds "go_lockMagnet" then the
			// Magnet lock object; the list is passed whole to Set below and sets the five go_lock
			// fields.
			var skillLocks = new List<object>();
			foreach (string skill in new[] { "AllSkills", "Magnet", "Helm", "Boots", "Shield" }) {
				GameObject skillLock = SceneKit.Child(ui, "Lock" + skill, false);
				MenuViews.Text(skillLock, "Label", skill);
				skillLocks.Add("go_lock" + skill);
				skillLocks.Add(skillLock);
			}
			// Empty here: CharacterStoreLinks puts a preview of each character under this root
			// once the scene runs.
			GameObject objects = kit.Root("CharacterStoreObjects");
			// The controller's object starts inactive under the CharacterShop root, and that root
			// carries CharacterStoreLinks, which holds a reference to it and switches it on only
			// after the previews exist.
			GameObject shop = SceneKit.Child(kit.Root("CharacterShop"), "CharacterShopController", false);
			shop.transform.parent.gameObject.AddComponent<CharacterStoreLinks>().shop = shop;
			// previewOrder and storeCharacterData are empty arrays for now; CharacterStoreLinks
			// replaces both with the real characters.
			SceneKit.Set(shop.AddComponent<CharacterShopController>(),
				"root_UI", ui, "root_objects", objects, "tutor_UI", tutor, "tutor_Cam", SceneKit.Child(tutor, "TutorCamera").AddComponent<Camera>(),
				"previewOrder", new string[0], "storeCharacterData", new CharacterShopController.CharacterData[0],
				"characterStoreTutorData", pages.ToArray(), "storeCharacter", buy.GetComponent<StoreCharacter>(), "freeCoinsBtn", freeCoins,
				"inviteBtn", invite.GetComponent<StoreInviteBtn>(), "uiLabel_CharcterPage", SceneKit.Label(ui, "Page"),
				"uiLabel_upgrade", MenuViews.Text(toggle, "Label", "Upgrade"), "uis_upgrade", toggle.AddComponent<UISlicedSprite>(),
				"uis_lockCharacter", lockChar.AddComponent<UISlicedSprite>(), "upgradeBtnController", upgrades.ToArray(),
				"characterStoreUpgradeBtn", upgradeBtn, "nextBtn", next.AddComponent<UISlicedSprite>(), "previousBtn", previous.AddComponent<UISlicedSprite>(),
				"nextBtnColl", next.AddComponent<BoxCollider>(), "previousBtnColl", previous.AddComponent<BoxCollider>(),
				"upGradeBtn", toggle, "goBtn", go, "ui_Camera", SceneKit.Child(ui, "StoreCamera").AddComponent<Camera>(),
				"ui_CameraDetector", SceneKit.Child(ui, "StoreCameraDetector").AddComponent<UICamera>(),
				"tt_shadowPage", SceneKit.Child(tutor, "Shadow", false).AddComponent<TweenTransform>());
			// A second Set on the same controller, for the skill lock fields gathered above.
			SceneKit.Set(shop.GetComponent<CharacterShopController>(), skillLocks.ToArray());
		}

		static GameObject ShopButton(GameObject button, CharacterShopBtn.CharacterShopBtnType type)
		{
			button.AddComponent<AudioSource>();
			SceneKit.Set(button.AddComponent<CharacterShopBtn>(), "characterShopBtnType", type);
			return button;
		}

		// Helmet, boots or shield: level, price, on/off and info, with the buttons "Upgrade_<type>", "Equip_<type>", "Info_<type>".
		static UpgradeBtnController UpgradeRow(GameObject parent, UpgradeBtnController.UtilityType type)
		{
			// The row is named after the enum value, for example "Helmet", and its buttons carry
			// that value as a suffix.
			GameObject row = SceneKit.Child(parent, type.ToString());
			UpgradeBtnController controller = row.AddComponent<UpgradeBtnController>();
			GameObject onOff = SceneKit.Child(row, "Equip_" + type);
			GameObject info = SceneKit.Child(row, "Info_" + type);
			GameObject infoBox = SceneKit.Child(row, "InfoBox");
			SceneKit.Set(controller, "utilityType", type, "uiLabel_ItemName", MenuViews.Text(row, "Name", type.ToString()),
				"uiLabel_ItemLv", SceneKit.Label(row, "Level"), "uiLabel_ItemOnOff", SceneKit.Label(onOff, "Label"),
				"uiLabel_ItemPrice", SceneKit.Label(row, "Price"), "uiLabel_InfoDesc", SceneKit.Label(infoBox, "Desc"),
				"uiLabel_infoTitle", MenuViews.Text(infoBox, "Title", type.ToString()), "uis_ItemOnOff", onOff.AddComponent<UISlicedSprite>(),
				"uis_itemIcon", SceneKit.Child(row, "Icon").AddComponent<UISlicedSprite>(),
				"uis_upgradeIcon", SceneKit.Child(row, "UpgradeIcon").AddComponent<UISlicedSprite>(),
				"uis_coinsIcon", SceneKit.Child(row, "CurrencyIcon").AddComponent<UISlicedSprite>(), "uis_InfoIcon", info.AddComponent<UISlicedSprite>(),
				"itemIconName", new[] { "none", "lv1", "lv2", "lv3", "lv4", "lv5" }, "infoDescBox", infoBox.AddComponent<UISlicedSprite>(),
				"infoCancelBox", infoBox.AddComponent<BoxCollider>());
			// Only the upgrade button gets a new child object; the equip and info objects made
			// above become buttons themselves.
			UpgradeButton(row, "Upgrade_" + type, UpgradeBtn.UpgradeBtnType.Upgrade, controller);
			UpgradeButton(onOff, null, UpgradeBtn.UpgradeBtnType.Enable, controller);
			UpgradeButton(info, null, UpgradeBtn.UpgradeBtnType.Info, controller);
			return controller;
		}

		static void UpgradeButton(GameObject parent, string name, UpgradeBtn.UpgradeBtnType type, UpgradeBtnController controller)
		{
			// A null name means the given object is the button, so no child is made.
			GameObject button = name != null ? SceneKit.Child(parent, name) : parent;
			button.AddComponent<AudioSource>();
			SceneKit.Set(button.AddComponent<UpgradeBtn>(), "upgradeBtnType", type, "upgradeBtnController", controller);
		}

		static GameObject IAPButton(GameObject parent, string name, IAPBtn.IAPType type)
		{
			// Views.Button adds the IAPBtn component, which is why GetComponent can find it below.
			GameObject button = Views.Button<IAPBtn>(parent, name);
			button.AddComponent<AudioSource>();
			SceneKit.Set(button.GetComponent<IAPBtn>(), "iapType", type);
			return button;
		}

		// Coin and gem packs sold through the SDK's store, and free coins by an incentivized ad.
		static void BuildIAP()
		{
			GameObject panel = Views.Panel(UIViewType.IAP);
			panel.AddComponent<IAPViewController>();
			Views.GuiButton(panel, "Back", GuiEvents.GuiEventType.IAPPop);
			GameObject totals = SceneKit.Child(panel, "Totals");
			SceneKit.Set(totals.AddComponent<UIInAppPurchaseController>(), "currentCurrencyLabel", SceneKit.Label(totals, "Coins"));
			GameObject display = SceneKit.Child(panel, "IAPDisplay");
			SceneKit.Set(display.AddComponent<IAPDisplay>(), "availableCoins", SceneKit.Label(display, "Coins"));
			for (int i = 1; i <= 5; i++) {
				// Pack1 to Pack5 come from the enum's member names, so Enum.Parse throws
				// ArgumentException if IAPType has no member of that name.
				GameObject pack = IAPButton(panel, "Pack" + i, (IAPBtn.IAPType)Enum.Parse(typeof(IAPBtn.IAPType), "Pack" + i));
				SceneKit.Set(pack.GetComponent<IAPBtn>(), "priceLabel", SceneKit.Label(pack, "Price"), "quantityLabel", SceneKit.Label(pack, "Quantity"));
			}
			IAPButton(panel, "FreeCoins", IAPBtn.IAPType.FreeCoinsFromStore);
		}

		// The dialog a purchase the player cannot pay opens: the total, free coins (when an ad is there), more coins or gems, close.
		static void BuildNotEnough(UIViewType view, string more)
		{
			GameObject panel = Views.Panel(view);
			MenuViews.Text(panel, "Message", view == UIViewType.NotEnoughCoins ? "Not enough coins" : "Not enough gems");
			Views.GuiButton(panel, "Close", GuiEvents.GuiEventType.RemoveView);
			Views.GuiButton(panel, more, GuiEvents.GuiEventType.IAPPopup);
			// The IAPType.Free button goes to the dialog's controller as freeCoinButton, which
			// shows it only when an ad is there.
			GameObject free = IAPButton(panel, "FreeCoins", IAPBtn.IAPType.Free);
			GameObject dialog = SceneKit.Child(panel, "Dialog");
			SceneKit.Set(dialog.AddComponent<UINotEnoughCoinController>(), "currentCurrencyLabel", SceneKit.Label(dialog, "Coins"), "freeCoinButton", free);
		}

		// Add Energy: the energy counters, buying a refill with coins (BuyEnergy), closing.
		static void BuildAddEnergy()
		{
			GameObject panel = Views.Panel(UIViewType.AddEnergy);
			MenuViews.Text(panel, "Message", "Out of energy");
			Views.GuiButton(panel, "Close", GuiEvents.GuiEventType.RemoveView);
			GameObject counters = SceneKit.Child(panel, "Energy");
			// Five counters, Energy1 to Energy5, each a sprite with a "*" label, passed to the
			// controller as one array.
			var sprites = new UISprite[5];
			for (int i = 0; i < sprites.Length; i++) {
				sprites[i] = SceneKit.Child(counters, "Energy" + (i + 1)).AddComponent<UISprite>();
				SceneKit.Label(sprites[i].gameObject, "Label", "*");
			}
			SceneKit.Set(counters.AddComponent<AddEnergyViewController>(), "counter", sprites);
			// The set for when a video is there is created inactive and gets no components here;
			// the no-video set holds the coin refill button.
			SceneKit.Child(panel, "NotEnoughEnergySet_hasVideo", false);
			GameObject noVideo = SceneKit.Child(panel, "NotEnoughEnergySet_noVideo");
			SceneKit.Set(Views.Button<BuyEnergyButton>(noVideo, "BuyEnergy", "Refill for 500 coins").GetComponent<BuyEnergyButton>(),
				"type", BuyEnergyButton.BuyType.Coin);
		}

		// The helmet, shield and boots left during a run.
		static void BuildUpgradeStatus()
		{
			// The counters go under the InGame view's panel, so they show during a run, not in the
			// store.
			GameObject status = SceneKit.Child(Views.Panel(UIViewType.InGame), "UpgradeStatus");
			GameObject helmet = SceneKit.Child(status, "Helmet");
			GameObject shield = SceneKit.Child(status, "Shield");
			GameObject boots = SceneKit.Child(status, "Boots");
			SceneKit.Set(status.AddComponent<UIUpgradeController>(), "utilsHelmetLabel", SceneKit.Label(helmet, "Count"),
				"utilsShieldLabel", SceneKit.Label(shield, "Count"), "utilsBootsLabel", SceneKit.Label(boots, "Count"),
				"utilsHelmet", helmet, "utilsShield", shield, "utilsBoots", boots);
		}
	}

	// Names a utility of the store's grid after the mapping StoreController gave it, as the scene's rows are named.
	public class UtilRowName : MonoBehaviour
	{
		void Start()
		{
			// Reads StoreUtil's private map field by reflection, so it depends on StoreController
			// having given the row its mapping before this Start runs; the name then becomes, for
			// example, "Buy_" followed by the mapping's type.
			var map = (UtilMapping)typeof(StoreUtil).GetField("map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GetComponent<StoreUtil>());
			name = "Buy_" + map.type;
		}
	}

	// The inspector's links from the character store into the run's objects (the game controller, its camera and
	// characters), made once the whole scene is up: a preview of each of GameController.characters, then the shop awakes.
	public class CharacterStoreLinks : MonoBehaviour
	{
		/// <summary>
		/// Set at build time to the inactive CharacterShopController object.
		/// </summary>
		public GameObject shop;

		void Start()
		{
			// Start runs only once the scene's roots are active, so the game controller and the
			// character store objects are up by then.
			GameController game = GameController.GetInstance();
			CharacterShopController controller = shop.GetComponent<CharacterShopController>();
			// GetField with no binding flags finds only public fields, so this relies on
			// root_objects being public.
			GameObject objects = (GameObject)typeof(CharacterShopController).GetField("root_objects").GetValue(controller);
			var data = new List<CharacterShopController.CharacterData>();
			var order = new List<string>();
			foreach (GameObject character in game.characters) {
				// Each preview is a clone of a run character, placed under the character store's
				// objects root rather than in the run.
				GameObject preview = (GameObject)Instantiate(character);
				preview.transform.parent = objects.transform;
				PlayerController player = preview.GetComponent<PlayerController>();
				// The pose a preview plays when shown, bought or equipped (the run never plays it).
				AnimationClip activated = new AnimationClip("activated_0", 1f);
				// The clip goes into the preview's Animation under its own name "activated_0" and
				// is also the preview's only entry in clipsActivated.
				preview.GetComponent<Animation>().AddClip(activated, activated.name);
				player.clipsActivated = new List<AnimationClip> { activated };
				// Both focus points are the preview's own transform, so the camera aims at the
				// same spot for browsing and for upgrades.
				data.Add(new CharacterShopController.CharacterData { charType = player.playerCharacter, playerController = player,
					camFocusPoint = preview.transform, camFocusPoint_upgrade = preview.transform });
				order.Add(player.playerCharacter);
			}
			// The game controller, the camera controller found in the scene and the finished
			// arrays replace the empty values set when the scene was built.
			SceneKit.Set(controller, "gameController", game, "cameraController", FindObjectOfType(typeof(CameraController)),
				"storeCharacterData", data.ToArray(), "previewOrder", order.ToArray());
			// The previews are hidden first; the shop object is switched on last, so the
			// controller's Awake runs with every field already filled.
			objects.SetActive(false);
			shop.SetActive(true);
		}
	}
}
