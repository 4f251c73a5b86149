/*
 * Exercises SDK B and CYNEVEL from two sides: EvsarixManager through the test screen and game
 * scene, with PlatformB supplying the platform's own acts (fill, held takeovers, app state
 * failures, bundle and virtual good messages), and CallbackCenter directly through a probe
 * interface of the tests' own. Screen tests read results from the StatusText line via Status, and
 * from log text. The CallbackCenter tests register Probe instances as global or inline callbacks,
 * invoke them through Call, and always remove every IProbeCallback in a finally block so
 * registrations do not leak into other tests.
 */
using System;
using System.Collections.Generic;
using CYNEVEL;
using Evsarix.Bridge;
using Evsarix.Pushnotification;
using EvsarixHost;
using StandIns.EvsarixB;
using UnityEngine;
using Xunit;

namespace Evsarix.Tests
{
	// SDK B and CYNEVEL: EvsarixManager's jobs through the SDK B test screen (EvsarixTestController) and
	// the game scene, the platform's own acts through the PlatformB stand-in, and the CallbackCenter rules.
	public class SdkBTests
	{
		/// <summary>
		/// Returns the text after "Canvas/StatusText: " on the screen dump, e.g.
		/// "Canvas/StatusText: OnLoadAppState status Complete" gives "OnLoadAppState status
		/// Complete"; an absent line gives an empty string.
		/// </summary>
		static string Status(GameHost game)
		{
			foreach (string line in game.Screen().Split('\n'))
				if (line.StartsWith("Canvas/StatusText: "))
					return line.Substring("Canvas/StatusText: ".Length).Trim();
			return "";
		}

		[Fact]
		public void BannerAdLoadsAndShowsAtItsPlace()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			string log = game.Run("click ShowBannerAd");
			Assert.Contains("[EvsarixBannerAd]: onInitBannerAd", log);
			// The log pins the banner's placement and size as well as its being shown.
			Assert.Contains("[PlatformB] banner shown: BannerAdView{testAppEvents, 320x50} at (0,50)", log);
			Assert.Equal("OnEvsarixBannerAdStatusChange bannerAdStatusType Load", Status(game));
		}

		[Fact]
		public void BannerAdWithoutFillReachesTheFailCallback()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			// With no fill the fail callback must fire and no banner is shown.
			PlatformB.BannerFill = false;
			string log = game.Run("click ShowBannerAd");
			Assert.Contains("[EvsarixBannerAd]: onFailBannerAd bannerAdEvent BannerAdEvent{testAppEvents} exception Evsarix.Bannerad.BannerAdLoadingException", log);
			Assert.DoesNotContain("banner shown", log);
			Assert.Equal("OnEvsarixBannerAdStatusChange bannerAdStatusType Fail", Status(game));
		}

		[Fact]
		public void TakeoverAvailabilityCountsWhatIsHeldAndShowingOneUsesIt()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			// Two held takeovers give a precise count of 2; showing one consumes it, so the second
			// check counts 1.
			PlatformB.HoldTakeover("testAppEvents");
			PlatformB.HoldTakeover("testAppEvents");
			game.Run("click CheckTakeOverAvailability");
			Assert.Equal("OnCheckTakeOverAvailabilityComplete availableCount 2 isPrecise True", Status(game));
			string log = game.Run("click ShowTakeOverBannerAd");
			Assert.Contains("[PlatformB] takeover shown: TakeoverResponse{testAppEvents}", log);
			Assert.DoesNotContain("banner shown", log);
			Assert.Equal("OnEvsarixTakeOverAdStatusChange takeOverAdStatusType End", Status(game));
			game.Run("click CheckTakeOverAvailability");
			Assert.Equal("OnCheckTakeOverAvailabilityComplete availableCount 1 isPrecise True", Status(game));
		}

		[Theory]
		[InlineData("Support", "customersupport", "customer support")]
		[InlineData("MoreGames", "moreapps", "more apps")]
		public void OptionsButtonsReportTheirAppEventsAndOpenTheirPages(string button, string appEvent, string page)
		{
			using var game = new GameHost();
			// Options opens the menu that holds the Support and MoreGames buttons; neither may
			// show a banner.
			string log = game.Run("click Options", "click " + button);
			Assert.Contains("[PlatformB] app event reported: " + appEvent, log);
			Assert.Contains("[PlatformB] " + page + " page shown", log);
			Assert.DoesNotContain("[PlatformB] banner", log);
		}

		[Fact]
		public void CloudAppStateIsBackedUpAndRestoredAfterARestart()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			string log = game.Run("type AppStateInput 42", "click SaveAppStateData");
			Assert.Contains("OnSaveAppStateStatusChange status Complete", log);
			Assert.Equal("OnUploadAppState status Complete", Status(game));
			// Restart drops what the game held in memory, so Get fails and shows an empty value
			// until Load fetches the backup.
			game.Restart(EvsarixTestScene.Name);
			Assert.Contains("OnGetAppStateStatusChange status Failed", game.Run("click GetAppStateData"));
			Assert.Equal("GetAppStateData loadedData", Status(game));
			game.Run("click LoadAppStateData");
			Assert.Equal("OnLoadAppState status Complete", Status(game));
			game.Run("click GetAppStateData");
			Assert.Equal("GetAppStateData loadedData 42", Status(game));
		}

		// No screen of the game saves locally (every caller passes isLocal false): the manager is called as they call it.
		[Fact]
		public void LocalAppStateKeepsValuesOnTheDevice()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			var manager = EvsarixManager.GetInstance();
			var got = new List<AppStateStatusType>();
			// Collects the status of every Get: "best" was saved and returns Complete, "worst" was
			// not and returns Failed with an empty string.
			manager.OnGetAppState += got.Add;
			manager.SaveAppStateData("rootAppStateKey", "best", "7", true);
			Assert.Equal("7", manager.GetAppStateData("best", true));
			Assert.Equal("", manager.GetAppStateData("worst", true));
			Assert.Equal(new[] { AppStateStatusType.Complete, AppStateStatusType.Failed }, got);
			// A local save must not start a cloud backup.
			Assert.DoesNotContain("Backup", game.Run("wait 0.5"));
			// After a restart the value is read back before anything is saved.
			game.Restart(EvsarixTestScene.Name);
			Assert.Equal("7", EvsarixManager.GetInstance().GetAppStateData("best", true));
		}

		[Fact]
		public void FailedBackupAndRestoreReachTheirCallbacks()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			// Makes both the upload and the load fail, so each reports Failed on the status line.
			PlatformB.FailAppState = true;
			string log = game.Run("type AppStateInput 42", "click SaveAppStateData");
			Assert.Contains("upload appState Data fail had some error, keyspace: rootAppStateKey", log);
			Assert.Equal("OnUploadAppState status Failed", Status(game));
			log = game.Run("click LoadAppStateData");
			Assert.Contains("load appState Data fail has some error", log);
			Assert.Equal("OnLoadAppState status Failed", Status(game));
		}

		// Unity destroys every object when the game quits: EvsarixManager.OnDestroy unregisters the device.
		[Fact]
		public void PushRegistersAtStartAndUnregistersWhenTheGameQuits()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			string id = PushNotifications.getRegistrationId();
			Assert.StartsWith("gcm-", id);
			// Carriage returns are stripped so the match holds with either line ending; the empty
			// exception is followed directly by the newline.
			Assert.Contains("OnRegisterEvsarixPushNotification registrationId " + id + " provider GoogleCloudMessaging exception \n", game.Log.ToString().Replace("\r", ""));
			game.Run("click GetPushNotificationRegistrationId");
			Assert.Equal("Get pushNotificationRegistrationId " + id, Status(game));
			// From here only the quit's output is checked, so exceptions logged earlier do not
			// count.
			int from = game.Log.GetStringBuilder().Length;
			game.Run("quit");
			// Resets the engine after quit so the registration id reads back as null once the
			// device is unregistered.
			HeadlessEngine.Reset();
			Assert.DoesNotContain("Exception", game.Log.ToString().Substring(from));
			Assert.Null(PushNotifications.getRegistrationId());
		}

		// A device the game already unregistered is not unregistered again when the game quits.
		[Fact]
		public void PushUnregisteredBeforeTheGameQuitsEndsCleanly()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			// Unregisters early; quitting then must not unregister a second time or log an
			// exception.
			EvsarixManager.GetInstance().UnRegisterNotifications(1);
			int from = game.Log.GetStringBuilder().Length;
			game.Run("quit");
			HeadlessEngine.Reset();
			Assert.DoesNotContain("Exception", game.Log.ToString().Substring(from));
		}

		[Fact]
		public void VirtualItemBundleMessageGrantsTheRewardAndIsAcknowledged()
		{
			using var game = new GameHost();
			var data = GameDataManager.GetInstance();
			int coins = data.GetCurrency();
			var acknowledged = new List<string>();
			// Each acknowledgment adds outbox and exception; with no exception the entry ends in a
			// space, e.g. "…outbox=sent} ".
			EvsarixManager.GetInstance().OnSendEvsarixVirtualItemBundleAcknowledgment += (ack, outbox, context, e) => acknowledged.Add(outbox + " " + e);
			// 900 coins delivered as a bundle must raise the balance by 900 and be acknowledged
			// once.
			PlatformB.DeliverBundleMessage("coins", 900);
			string log = game.Run("wait 0.5");
			Assert.Equal(coins + 900, data.GetCurrency());
			Assert.Contains("You've received 900", game.Screen());
			Assert.Contains("[PlatformB] acknowledgment of message", log);
			Assert.Single(acknowledged);
			Assert.EndsWith("outbox=sent} ", acknowledged[0]);
		}

		[Fact]
		public void VirtualGoodsAreFoundButNotPaidAndNoneRestored()
		{
			using var game = new GameHost(EvsarixTestScene.Name);
			var manager = EvsarixManager.GetInstance();
			var answers = new List<string>();
			manager.OnFindEvsarixVirtualGoods += (goods, context, e) => answers.Add("find " + string.Join(",", goods) + " " + e);
			// Purchase reports only the exception's class name, null-safe, so an unpaid good
			// records "EvsarixException".
			manager.OnPurchaseEvsarixVirtualGood += (good, context, e) => answers.Add("purchase " + good + " " + e?.GetType().Name);
			manager.OnRestoreEvsarixVirtualGoods += (goods, context, e) => answers.Add("restore " + goods.Count + " " + e);
			PlatformB.HoldVirtualGood("gem_pack", "Gem pack");
			PlatformB.FindVirtualGoods();
			PlatformB.PurchaseVirtualGood("gem_pack");
			// The three platform acts are answered in call order; the wait lets all three answers
			// arrive.
			PlatformB.RestoreVirtualGoods();
			game.Run("wait 0.5");
			Assert.Equal(new[] {
				"find VirtualGood{id=gem_pack, name=Gem pack} ",
				"purchase VirtualGood{id=gem_pack, name=Gem pack} EvsarixException",
				"restore 0 "
			}, answers);
			Assert.StartsWith("OnRestoreEvsarixVirtualGoods", Status(game));
		}

		// The store's buy button dispatches through ShopManager; GameController listens (no coins: not enough).
		[Fact]
		public void ShopManagerEventsReachTheGameController()
		{
			using var game = new GameHost();
			// The player has no coins, so GameController reports status False and the screen shows
			// NotEnoughCoins.
			string log = game.Run("click Store", "click Upgrade_Magnet");
			Assert.Contains("GameController OnPurchaseUpgrade charType Magnet status False", log);
			Assert.Contains("NotEnoughCoins", game.Screen());
		}

		// CallbackCenter: a callback interface of the tests' own, so the game's callbacks take no part.
		public interface IProbeCallback : ICallback
		{
			void onProbe(string value);
		}

		/// <summary>
		/// Records every call in the shared list before throwing, so a throwing probe still appears
		/// in the order.
		/// </summary>
		class Probe : IProbeCallback
		{
			readonly string name;
			readonly List<string> heard;
			public bool Throws;

			public Probe(string name, List<string> heard)
			{
				this.name = name;
				this.heard = heard;
			}

			public void onProbe(string value)
			{
				heard.Add(name + ":" + value);
				if (Throws)
					throw new InvalidOperationException("probe " + name);
			}
		}

		static void Call(int type, int id, string value, bool isFinal)
		{
			// isFinal marks the last call for an inline callback, after which CallbackCenter
			// releases it.
			CallbackCenter.InvokeCallback<IProbeCallback>(type, id, p => p.onProbe(value), isFinal);
		}

		[Fact]
		public void GlobalCallbacksAllHearInOrderOnceEachAndAThrowingOneStopsNoOther()
		{
			var heard = new List<string>();
			var a = new Probe("a", heard) { Throws = true };
			var b = new Probe("b", heard);
			var inline = new Probe("inline", heard);
			var center = Singleton<CallbackCenter>.Instance;
			try {
				// a is added twice yet is heard once per call, a's throw does not stop b, and the
				// inline probe hears no global call.
				Callbacks.add(a, b, a);
				center.AddInlineCallback(inline);
				Call(CallbackCenter.GlobalCallback, 0, "1", true);
				Callbacks.remove(a);
				Call(CallbackCenter.GlobalCallback, 0, "2", true);
				Assert.Equal(new[] { "a:1", "b:1", "b:2" }, heard);
			} finally {
				// Clears every probe so the shared singleton carries none into another test.
				Callbacks.remove(typeof(IProbeCallback));
			}
		}

		[Fact]
		public void InlineCallbackHearsOnlyItsRequestAndIsReleasedAfterTheFinalCall()
		{
			var heard = new List<string>();
			var global = new Probe("global", heard);
			var center = Singleton<CallbackCenter>.Instance;
			// Each inline callback gets its own id; calls carry that id and reach only that
			// callback, never the global one.
			int first = center.AddInlineCallback(new Probe("first", heard));
			int second = center.AddInlineCallback(new Probe("second", heard));
			try {
				Callbacks.add(global);
				// The sync call is not final, so first stays registered for the next call.
				CallbackCenter.InvokeCallbackSync<IProbeCallback>(CallbackCenter.InlineCallback, first, p => p.onProbe("1"));
				Call(CallbackCenter.InlineCallback, first, "2", true);
				// first was released by the final call before, so "3" reaches nobody.
				Call(CallbackCenter.InlineCallback, first, "3", true);
				Assert.Null(CallbackCenter.GetInlineCallback<IProbeCallback>(first));
				Assert.NotNull(CallbackCenter.GetInlineCallback<IProbeCallback>(second));
				Assert.Equal(new[] { "first:1", "first:2" }, heard);
			} finally {
				// Releases the second inline callback, which otherwise stays held in the
				// singleton.
				Call(CallbackCenter.InlineCallback, second, "end", true);
				Callbacks.remove(typeof(IProbeCallback));
			}
		}

		[Fact]
		public void RemoveCallbacksDropsEveryCallbackOfThatInterfaceAndSetKeepsOnlyTheNewOne()
		{
			var heard = new List<string>();
			try {
				Callbacks.add(new Probe("a", heard), new Probe("b", heard));
				Callbacks.remove(typeof(IProbeCallback));
				// After remove nobody hears "1"; set then replaces c, so only d hears "2".
				Call(CallbackCenter.GlobalCallback, 0, "1", true);
				Callbacks.add(new Probe("c", heard));
				Callbacks.set(new Probe("d", heard));
				Call(CallbackCenter.GlobalCallback, 0, "2", true);
				Assert.Equal(new[] { "d:2" }, heard);
			} finally {
				Callbacks.remove(typeof(IProbeCallback));
			}
		}
	}
}
