/*
 * Drives SDK A through a headless game host: each test opens a scene, clicks buttons or injects
 * native-style JSON messages, then asserts on the shared log text and the on-screen box. Most demo
 * tests click Add Callback first, because that registers the callback proxies every later route
 * delivers to, and its logged objectGroupId is what crafted messages must carry. Send and
 * LastGroup both read that shared log, with Send returning only what one message wrote. The
 * game-scene tests that need registered callbacks wait a second first, and PaidStore replaces the
 * billing bridge so a purchase can complete.
 */
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using CYNEVEL;
using Evsarix.VirtualStore;
using StandIns.EvsarixA;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// SDK A: its jobs through the demo screen (EvsarixUnityDemo) and the game scene's joins
	// (EvsarixController, PurchaseController), its message routing and its store exception mapping.
	public class SdkATests
	{
		/// <summary>
		/// Scene name passed to GameHost; the game-scene tests pass nothing and get the game's own
		/// scene.
		/// </summary>
		const string Demo = "EvsarixDemo";

		// Sends a message to the EvsarixGameObject as the native side does; returns what was logged.
		static string Send(GameHost game, string json)
		{
			// Marks the log's current length so the returned text holds only what this one message
			// caused, and earlier output cannot satisfy an assertion.
			int from = game.Log.GetStringBuilder().Length;
			// Routes through the same GameObject and HandleMessage entry the native side uses, so
			// the full parse and dispatch path runs.
			GameObject.Find(PlatformA.GameObjectName).SendMessage("HandleMessage", json);
			return game.Log.ToString().Substring(from);
		}

		/// <summary>
		/// Returns the objectGroupId of the most recent registration of the given proxy, e.g. the
		/// line "callback group group-3 added: …ProductPurchaseStatusCallbackCallbackProxy" yields
		/// "group-3"; [^\n]* keeps each match on one line, and Last throws if the proxy was never
		/// registered.
		/// </summary>
		static string LastGroup(string log, string proxy)
		{
			return Regex.Matches(log, @"callback group (group-\d+) added: [^\n]*" + Regex.Escape(proxy)).Last().Groups[1].Value;
		}

		[Fact]
		public void AddCallbackRegistersEveryInterfaceAndRoutesCallbacksToIt()
		{
			using var game = new GameHost(Demo);
			// Add Callback must come first; without it the crash callback has no registered proxy
			// to reach and nothing is logged for it.
			string log = game.Run("click Add Callback", "click Crash Callback");
			Assert.Contains("new callback added, objectGroupId:group-", log);
			Assert.Contains("bannerad.BannerAdCallbackProxy", log);
			Assert.Contains("color yellow method OnPreviousCrashDetect", log);
			Assert.Contains("method:OnPreviousCrashDetect", game.Screen());
		}

		[Fact]
		public void ApiHandlerGetsTheFailureThenTheResponse()
		{
			using var game = new GameHost(Demo);
			// Order matters: the handler must be registered before Execute Api, and Api Response
			// arrives after the failure, which the box shows in that order.
			game.Run("click Register ApiHandler", "click Evsarix Core/Execute Api", "click Api Response");
			string box = game.Screen();
			Assert.Contains("[HandlerFailure]", box);
			Assert.Contains("[HandleResponse] apiPayload = {\"someId\":\"123456\"}", box);
		}

		[Fact]
		public void QueriesAnswerThePackagesAndProductsOfTheStore()
		{
			using var game = new GameHost(Demo);
			game.Run("click Add Callback", "click Query ProductPackages", "click Query Products");
			string box = game.Screen();
			Assert.Contains("method:OnProductPackagesQueryComplete", box);
			Assert.Contains("coinpack1", box);
			Assert.Contains("method:OnProductsQueryComplete", box);
		}

		[Fact]
		public void DemoPurchaseFailsUnpaidAndRestoreFindsNothing()
		{
			using var game = new GameHost(Demo);
			// Clicking 1 selects a package before Purchase; the demo store does not take payment,
			// so the purchase fails with the package exception and restore completes with nothing.
			game.Run("click Add Callback", "click 1", "click Purchase", "click VirtualStore/Restore");
			string box = game.Screen();
			Assert.Contains("method:OnProductPurchaseFail", box);
			Assert.Contains("paramType:VirtualStoreProductPackageNotFoundException", box);
			Assert.Contains("method:OnProductRestoreComplete", box);
			Assert.DoesNotContain("OnProductPurchaseComplete", box);
		}

		[Fact]
		public void ProductMessageReachesTheDemoCallback()
		{
			using var game = new GameHost(Demo);
			game.Run("click Add Callback");
			// Delivered outside any click, so the wait below gives the queued message a frame to
			// reach the callback.
			PlatformA.DeliverProductMessage("Gem", 5, "a gift");
			game.Run("wait 0.1");
			Assert.Contains("method:OnProductMessageReceive", game.Screen());
			Assert.Contains("Quantity=5", game.Screen());
		}

		[Fact]
		public void BannerAdLoadsHidesShowsIsRemovedAndFailsWithoutFill()
		{
			using var game = new GameHost(Demo);
			string log = game.Run("click Add Callback", "click LoadBannerAd", "click Hide", "click Show", "click Remove");
			Assert.Contains("method OnBannerAdInit", log);
			Assert.Contains("method OnBannerAdLoad", log);
			// The single pattern pins the order hidden, shown, removed on the same banner object,
			// and that removing it ends in a dismiss callback.
			Assert.Matches(@"banner ad object-\d+: hidden[\s\S]*: shown[\s\S]*: removed[\s\S]*method OnBannerAdDismiss", log);
			// Turning off fill after the first load shows a later load fails instead of reusing
			// the loaded banner.
			PlatformA.BannerAdsFill = false;
			Assert.Contains("method OnBannerAdFail", game.Run("click LoadBannerAd"));
		}

		[Fact]
		public void TextAndUntypedMessagesReachTheirCallbacks()
		{
			using var game = new GameHost(Demo);
			game.Run("click Add Callback", "click TextMessage Callback", "click UntypedMessage Callback");
			string box = game.Screen();
			Assert.Contains("method:OnTextMessageReceive", box);
			Assert.Contains("method:OnUntypedMessageReceive", box);
		}

		// The main loop's queue runs each action once: one that throws is not run again, and one queued
		// by another action runs at the next frame.
		[Fact]
		public void MainThreadActionsRunOnceWhenOneThrowsOrQueuesAnother()
		{
			using var game = new GameHost(Demo);
			var ran = new System.Collections.Generic.List<string>();
			EvsarixGameObject queue = EvsarixGameObject.CurrentInstance;
			queue.RunOnMainThread(() => { ran.Add("a"); queue.RunOnMainThread(() => ran.Add("c")); });
			queue.RunOnMainThread(() => { ran.Add("b"); throw new System.InvalidOperationException("b failed"); });
			queue.RunOnMainThread(() => ran.Add("d"));
			game.Run("wait 0.5");
			// Trace: frame one runs a (which queues c), b (throws) and d; frame two runs c, giving
			// a, b, d, c, with b appearing once.
			Assert.Equal(new[] { "a", "b", "d", "c" }, ran);
		}

		[Fact]
		public void TakeoverLoadsWhenOneIsHeldAndFailsOtherwise()
		{
			using var game = new GameHost(Demo);
			game.Run("click Add Callback");
			// No takeover is held yet, so this load must fail and still end its request.
			string none = game.Run("click Load Takeover");
			PlatformA.HoldTakeover("featured");
			string held = game.Run("click Load Takeover");
			Assert.Contains("method OnTakeoverFail", none);
			// Test asserts the callback name exactly as the SDK logs it.
			Assert.Contains("method OnTakeoveRequestEnd", none);
			Assert.Contains("method OnTakeoverLoaded", held);
			Assert.Contains("method OnTakeoverDismiss", held);
			Assert.DoesNotContain("OnTakeoverFail", held);
		}

		[Fact]
		public void DemoAppEventComesBackToTheCallback()
		{
			using var game = new GameHost(Demo);
			string log = game.Run("click Add Callback", "click offers");
			Assert.Contains("app event reported: offers", log);
			Assert.Contains("method OnEvent", log);
		}

		[Fact]
		public void AppStateKeepsValuesAndRestoresTheBackupOnConflict()
		{
			using var game = new GameHost(Demo);
			// Set and Save store a value, Backup copies it, Unset and Save diverge from the
			// backup, so Restore meets a conflict before completing; Get then reads the restored
			// value.
			game.Run("click Add Callback", "click Set", "click Save", "click Backup", "click Unset", "click Save", "click AppState/Restore", "click Get");
			string box = game.Screen();
			Assert.Contains("AppState, owner=owner, name=name, value=value set", box);
			Assert.Contains("method:OnAppStateBackupComplete", box);
			Assert.Contains("method:OnAppStateConflict", box);
			Assert.Contains("method:OnAppStateRestoreComplete", box);
			// The restored value is the last line in the box, in the comma-without-space format
			// the Get button prints.
			Assert.EndsWith("AppState, owner=owner,name=name,value=value", box.TrimEnd());
		}

		[Fact]
		public void NewVersionCallbackGoesToTheAppStore()
		{
			using var game = new GameHost(Demo);
			string log = game.Run("click Add Callback", "click New Version");
			Assert.Contains("method OnNewVersionAvailable", log);
			Assert.Contains("goToAppStore", log);
		}

		[Fact]
		public void FacebookLogsInAnswersDialogApiAndPhotoThenLogsOut()
		{
			using var game = new GameHost(Demo);
			// Execute Api is expected to produce both a failure and a response callback, and the
			// photo upload puts a JSON "id" field on screen.
			string log = game.Run("click Add Callback", "click Log in", "click Show Dialog", "click Facebook/Execute Api", "click Snapshot and Upload Photo", "click Log out");
			Assert.Contains("method OnFacebookLogin", log);
			Assert.Contains("method OnFacebookDialogDialogResponse", log);
			Assert.Contains("method OnFacebookApiFail", log);
			Assert.Contains("method OnFacebookApiResponse", log);
			Assert.Contains("method OnFacebookLogout", log);
			Assert.Contains("\"id\":\"", game.Screen());
		}

		[Fact]
		public void PushRegistersThisMachineAndDeliversMessages()
		{
			using var game = new GameHost(Demo);
			string log = game.Run("click Add Callback", "click Push Message Callback", "click Get Google Registration Id");
			// The id the push stub logged at registration must be the one shown on screen; an
			// empty id would mean registration never ran.
			string id = Regex.Match(log, @"push: registered as (\w+)").Groups[1].Value;
			Assert.NotEmpty(id);
			Assert.Contains("method OnGooglePushRegister", log);
			Assert.Contains("method OnPushMessageReceive", log);
			Assert.Contains("Google RegistrationId = " + id, game.Screen());
		}

		[Fact]
		public void BothLogCallbacksLogEveryCallback()
		{
			using var game = new GameHost(Demo);
			game.Run("click Add Callback");
			// A second log callback registered alongside the demo's makes every callback logged
			// twice, so the count of 2 proves both receive it.
			Evsarix.AddCallback(new EvsarixLogCallback());
			string log = game.Run("click Crash Callback");
			Assert.Equal(2, Regex.Matches(log, "color yellow method OnPreviousCrashDetect").Count);
		}

		// The native side's messages: a callback goes to the handler class it names, for the callback
		// registered under its objectGroupId; anything else takes the SDK's own error path.
		[Theory]
		[InlineData("{\"type\":\"callback\",\"method\":\"onPreviousCrashDetect\",\"objectGroupId\":\"GROUP\",\"handler\":\"Evsarix.CrashReport.CrashReportUnityMessageHandler\",\"params\":{}}", "method OnPreviousCrashDetect")]
		[InlineData("{\"type\":\"callback\",\"method\":\"onPreviousCrashDetect\",\"objectGroupId\":\"group-0\",\"handler\":\"Evsarix.CrashReport.CrashReportUnityMessageHandler\",\"params\":{}}", "can not handle callback message")]
		[InlineData("{\"type\":\"callback\",\"method\":\"onPreviousCrashDetect\",\"objectGroupId\":\"GROUP\",\"handler\":\"Evsarix.Evsarix\",\"params\":{}}", "can not handle callback message")]
		[InlineData("{\"type\":\"callback\",\"method\":\"onPreviousCrashDetect\",\"objectGroupId\":\"GROUP\",\"handler\":\"Evsarix.NoSuchHandler\",\"params\":{}}", "type not found:Evsarix.NoSuchHandler")]
		[InlineData("{\"method\":\"onPreviousCrashDetect\",\"objectGroupId\":\"GROUP\",\"handler\":\"Evsarix.CrashReport.CrashReportUnityMessageHandler\",\"params\":{}}", null)]
		[InlineData("{\"type\":\"api\",\"apiMethod\":\"unknownApi\",\"method\":\"handleResponse\",\"apiPayload\":{},\"exceptions\":[]}", null)]
		public void MessagesAreRoutedByTypeHandlerAndGroup(string json, string expected)
		{
			using var game = new GameHost(Demo);
			// Reads the objectGroupId the demo's registration logged, e.g. "group-2", and swaps it
			// in for the GROUP placeholder below.
			string group = Regex.Match(game.Run("click Add Callback"), @"objectGroupId:(group-\d+)").Groups[1].Value;
			string log = Send(game, json.Replace("GROUP", group));
			// Rows with a message check its text; rows with null (no type, or an unknown api
			// method) must not reach any handler.
			if (expected != null)
				Assert.Contains(expected, log);
			else
				Assert.DoesNotContain("HandleUnityMessage", log);
			// No row may raise an exception; rejected messages take the SDK's logged error path.
			Assert.DoesNotContain("Exception", log);
			// Only the first row, with a real handler and the registered group, may run the crash
			// callback.
			if (expected == null || !expected.StartsWith("method"))
				Assert.DoesNotContain("method OnPreviousCrashDetect", log);
		}

		[Theory]
		[InlineData("VirtualStoreIapBadReceiptException", typeof(VirtualStoreIapBadReceiptException))]
		[InlineData("EvsarixVirtualStoreIapAppStoreSKUNotAvailableException", typeof(VirtualStoreIapAppStoreSkuNotAvailableException))]
		[InlineData("VirtualStoreIapPackageIdNotAvailableException", typeof(VirtualStoreIapPackageIdNotAvailableException))]
		[InlineData("EvsarixVirtualStoreIapPaymentNotAllowException", typeof(VirtualStoreIapPaymentNotAllowedException))]
		[InlineData("VirtualStoreIapRestoreException", typeof(VirtualStoreIapRestoreException))]
		[InlineData("VirtualStoreProductNotFoundException", typeof(VirtualStoreProductNotFoundException))]
		[InlineData("VirtualStoreProductPacakgeNotFoundException", typeof(VirtualStoreProductPackageNotFoundException))]
		[InlineData("VirtualStoreProductPackageNotFoundException", typeof(VirtualStoreException))]
		[InlineData(null, typeof(VirtualStoreException))]
		public void StoreExceptionTypeNamesMapToTheirClass(string type, System.Type expected)
		{
			// Builds the nesting the helper reads: params, then virtualStoreException, then type
			// and message.
			var message = new EvsarixCallbackUnityMessage(new Hashtable {
				{ "params", new Hashtable { { "virtualStoreException", new Hashtable { { "type", type }, { "message", "m" } } } } },
			});
			// The mapping matches only the exact type strings listed; any other string, including
			// null, yields the base VirtualStoreException.
			VirtualStoreException e = VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(message);
			Assert.Equal(expected, e.GetType());
			// The message travels through unchanged whichever class is chosen.
			Assert.Equal("m", e.Message);
		}

		// The game scene: EvsarixController and PurchaseController register on GameController.OnGameInit.

		[Fact]
		public void GameStartRegistersTheGameCallbacksAndRestores()
		{
			using var game = new GameHost();
			// Waiting a second lets GameController.OnGameInit run, which registers the game's
			// callbacks and starts the restore.
			game.Run("wait 1");
			string log = game.Log.ToString();
			Assert.Contains("takeover.TakeoverCallbackProxy", log);
			Assert.Contains("virtualstore.ProductPurchaseStatusCallbackCallbackProxy", log);
			Assert.Contains("restore: nothing was bought on this machine", log);
			// A text message from the platform shows its own text in a popup.
			new AndroidJavaClass("evsarix.unity.androidbridge.Test").CallStatic("onTextMessageReceive");
			Assert.Contains(": test text message", game.Run("wait 0.25", "screen"));
		}

		// A billing service that takes the payment: completes the purchase and delivers what was bought.
		class PaidStore
		{
			/// <summary>
			/// group must be the objectGroupId of the game's purchase status callback, or the
			/// completion message is routed to no registered callback.
			/// </summary>
			readonly string group, productId;
			readonly int quantity;
			public PaidStore(string group, string productId, int quantity) { this.group = group; this.productId = productId; this.quantity = quantity; }

			public void purchaseWithPackageId(string packageId)
			{
				// An empty bundle list keeps the completed package minimal; the coins arrive
				// through the product message, not the package.
				var package = new Hashtable { { "packageId", packageId }, { "productPackageBundles", new ArrayList() } };
				// Posted to the engine rather than sent inline, so completion is delivered from
				// the main loop after the purchase call returns.
				HeadlessEngine.Post(() => GameObject.Find(PlatformA.GameObjectName).SendMessage("HandleMessage", MiniJSON.jsonEncode(new Hashtable {
					{ "type", "callback" }, { "method", "onProductPurchaseComplete" }, { "objectGroupId", group },
					{ "handler", "Evsarix.VirtualStore.VirtualStoreUnityMessageHandler" }, { "params", new Hashtable { { "productPackage", package } } },
				})));
				// The product message is what grants the goods, e.g. 10000 of "Coins".
				PlatformA.DeliverProductMessage(productId, quantity, "paid");
			}
		}

		[Fact]
		public void PaidCoinPackAddsItsCoins()
		{
			using var game = new GameHost();
			game.Run("wait 1");
			string group = LastGroup(game.Log.ToString(), "ProductPurchaseStatusCallbackCallbackProxy");
			// Registers PaidStore under the bridge class name, so the store's
			// purchaseWithPackageId call lands here.
			AndroidJavaObject.Register(VirtualStore.VirtualStore.VirtualStoreBridgeClass, new PaidStore(group, "Coins", 10000));
			int before = GameDataManager.GetInstance().GetCurrency();
			PurchaseController.PurchaseInAppProduct("coinpack1");
			game.Run("wait 0.5");
			// The balance must rise by exactly the delivered quantity, e.g. 250 coins before gives
			// 10250 after.
			Assert.Equal(before + 10000, GameDataManager.GetInstance().GetCurrency());
		}

		[Fact]
		public void GameReportsPromoOnEveryThirdStoreVisitAndPpa()
		{
			using var game = new GameHost();
			// Two store visits must report no promo; the third visit reports promo1.
			string twice = game.Run("click Title/Store", "click Store/Back", "click Title/Store", "click Store/Back");
			string third = game.Run("click Title/Store");
			// A completed PPA is reported as an app event with "PPA: " before its name.
			PPAController.OnPPACompleted("run1000m");
			game.Run("wait 0.1");
			Assert.DoesNotContain("app event reported: promo", twice);
			Assert.Contains("app event reported: promo1", third);
			Assert.Contains("app event reported: PPA: run1000m", game.Log.ToString());
		}
	}
}
