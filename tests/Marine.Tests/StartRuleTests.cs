// The start: the rules the title's jobs rest on: the encrypted save data, the network's retries and
// error levels (with the game's handlers and popups), the singletons and the transition curtain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UniRx;
using UnityEngine;
using VELBEVEX.Network;
using Marine.Menu.Popup;
using Marine.Top;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class StartRuleTests
	{
		[Fact]
		public void UserSaveDataIsKeptEncryptedAndReadBack()
		{
			Game.Setup();
			var key = Convert.ToBase64String(Encoding.UTF8.GetBytes(typeof(UserSaveData).ToString()));
			var before = PlayerPrefs.GetString(key, null);
			try
			{
				var data = new UserSaveData();
				data.SetDefaultSetting();
				data.SetSoundVolume((int)UserSaveData.SoundVolumeType.Se, 2);
				data.UserPolicyVersion = 3;
				data.Save();

				// Stored as base64 of a 16-byte IV and the cipher text: no field of the JSON shows.
				var stored = PlayerPrefs.GetString(key, null);
				var bytes = Convert.FromBase64String(stored);
				Assert.True(bytes.Length > 16);
				Assert.DoesNotContain("userPolicyVersion", Encoding.UTF8.GetString(bytes));

				var loaded = UserSaveData.Load();
				Assert.Equal(3, loaded.UserPolicyVersion);
				Assert.Equal(new[] { 3, 2, 4 }, loaded.SoundVolumes);
				Assert.True(loaded.FuelPush && loaded.CompletedPush && loaded.EventPush);

				// Each save takes a new IV; the data reads back the same.
				data.Save();
				Assert.NotEqual(stored, PlayerPrefs.GetString(key, null));
				Assert.Equal(3, UserSaveData.Load().UserPolicyVersion);

				// Data that does not decrypt is dropped: a fresh save data (no policy accepted) takes its place.
				PlayerPrefs.SetString(key, Convert.ToBase64String(new byte[40]));
				Assert.Equal(-1, UserSaveData.Load().UserPolicyVersion);
				Assert.False(UserSaveData.IsExist);
			}
			finally
			{
				if (before == null) PlayerPrefs.DeleteKey(key);
				else PlayerPrefs.SetString(key, before);
			}
		}

		[Fact]
		public void AWarningIsRetriedThenShownAndPassedOnToTheCaller()
		{
			Game.StartToTitle();
			var calls = 0;
			using (Answering(100001, "busy", () => calls++))
			{
				NetworkException error = null;
				var ended = false;
				new UserTransferInfo().OnRequestAsObservable().Subscribe(_ => ended = true, ex => error = (NetworkException)ex, () => ended = true);

				// Sent once and retried RetryCount times, then the warning popup waits for the player.
				var popup = Shown<Marine.SimplePopupPresenter>("the warning popup");
				Assert.Equal(1 + NetworkManager.Config.RetryCount, calls);
				var view = Game.Get<Marine.SimplePopupView>(popup, "view");
				Assert.Equal("busy", view.MainLabel.text);
				Assert.Null(error);

				// Closed, the error goes on to the caller.
				Game.Tap(view.OkButton.Button());
				Game.RunUntil(() => error != null, "the error to reach the caller");
				Assert.False(ended);
				Assert.Equal(ErrorLevel.Warning, error.ErrorLevel);
				Assert.Equal(100001, error.ErrorId);
				Assert.Equal(1 + NetworkManager.Config.RetryCount, calls);
			}
			Assert.False(NetworkManager.IsConnection);
		}

		[Fact]
		public void AnErrorOfLevelOthersOnThePlayersDataIsShownAndTheLoadIsTriedAgainWhenClosed()
		{
			Game.StartToTitle();
			var calls = 0;
			var loaded = false;
			Marine.SimplePopupView view;
			using (Answering(300001, "not now", () => calls++))
			{
				GameModel.Instance.LoadData(() => loaded = true);

				// Shown to the player, and not sent again while the popup is open.
				view = Game.Get<Marine.SimplePopupView>(Shown<Marine.SimplePopupPresenter>("the error popup"), "view");
				Assert.Equal("not now", view.MainLabel.text);
				EngineLoop.RunUntil(() => false, 30);
				Assert.Equal(1, calls);
				Assert.False(loaded);
			}

			// Closed, the load is tried again (now answered by the game's server) and completes.
			Game.Tap(view.OkButton.Button());
			Game.RunUntil(() => loaded, "the player's data");
			Assert.Equal(1, calls);
		}

		[Fact]
		public void ACriticalErrorIsShownThenTheGameLogsOutToTheTitle()
		{
			var top = Game.StartToTitle();
			var uid = NetworkManager.SaveData.UserId;
			var calls = 0;
			using (Answering(200001, "broken", () => calls++))
			{
				NetworkException error = null;
				var ended = false;
				new UserTransferInfo().OnRequestAsObservable().Subscribe(_ => { }, ex => error = (NetworkException)ex, () => ended = true);

				var popup = Shown<Marine.SimplePopupPresenter>("the error popup");
				Assert.Equal(1, calls);
				var view = Game.Get<Marine.SimplePopupView>(popup, "view");
				Assert.Equal("broken", view.MainLabel.text);

				// Closed, the call is dropped (the caller sees it end, without an error) and the game logs out.
				Game.Tap(view.OkButton.Button());
				Game.RunUntil(() => ended, "the call to be dropped");
				Assert.Null(error);
			}
			Game.RunUntil(() => Game.Find<TopManager>() != top, "the title after the logout");
			Game.StartToTitle();
			Assert.True(SingletonClass<LoginManager>.Instance.IsLogin);
			Assert.Equal(uid, NetworkManager.SaveData.UserId);
		}

		[Fact]
		public void AnAccountTheServerDoesNotKnowIsReplacedByANewOneWhenThePlayerAgrees()
		{
			var top = Game.StartToTitle();
			NetworkManager.SaveData.UserId = "999999999";
			NetworkManager.SaveData.Password = "unknown";
			NetworkManager.SaveData.Save();

			// The login on the way back to the title is refused (AccountNotFound): the player is asked.
			GameManager.Logout();
			var select = Shown<SimpleYesNoPopupPresenter>("the account-not-found popup");
			Assert.Equal("999999999", NetworkManager.SaveData.UserId);
			Game.Tap(Game.Get<SimpleYesNoPopupView>(select, "view").YesButton);

			// Yes resets the game: a new player is entered and logged in.
			Game.RunUntil(() => Game.Find<TopManager>() != top, "the title after the reset");
			Game.StartToTitle();
			Assert.True(NetworkManager.IsEntry);
			Assert.NotEqual("999999999", NetworkManager.SaveData.UserId);
			Assert.True(SingletonClass<LoginManager>.Instance.IsLogin);
			Assert.False(PopupWindowManager.IsOpened);
		}

		[Fact]
		public void ASecondManagerNeitherTakesOverNorClearsTheSingleton()
		{
			Game.StartToTitle();
			var manager = SingletonMonoBehaviour<GameManager>.Instance;
			Assert.NotNull(manager);

			var second = new GameObject("second").AddComponent<GameManager>();
			Assert.Same(manager, SingletonMonoBehaviour<GameManager>.Instance);
			GameManager.CreateInstance();
			Assert.Same(manager, SingletonMonoBehaviour<GameManager>.Instance);

			UnityEngine.Object.Destroy(second.gameObject);
			EngineLoop.Tick();
			Assert.True(second == null);
			Assert.Same(manager, SingletonMonoBehaviour<GameManager>.Instance);
		}

		[Fact]
		public void TheCurtainClosesAndOpensReachingItsCallbacks()
		{
			Game.StartToTitle();
			var closed = false;
			var opened = false;

			// Closing: the overlay counts as a transition until the curtain is opened again.
			TransitionManager.FadeIn(() => closed = true, TransitionType.Fade);
			Assert.False(closed);
			Assert.True(TransitionManager.IsTransition);
			Game.RunUntil(() => closed, "the curtain to close");
			Assert.True(TransitionManager.IsTransition);

			TransitionManager.FadeOut(() => opened = true);
			Assert.False(opened);
			Game.RunUntil(() => opened, "the curtain to open");
			Assert.False(TransitionManager.IsTransition);

			// A block (the default, no curtain) calls back at once; opening then has no curtain to play and
			// completes at once, ending the transition.
			var blocked = false;
			TransitionManager.FadeIn(() => blocked = true);
			Assert.True(blocked);
			Assert.True(TransitionManager.IsTransition);
			var again = false;
			TransitionManager.FadeOut(() => again = true);
			Assert.True(again);
			Assert.False(TransitionManager.IsTransition);
		}

		// The popup of type T that the topmost open popup window of such popups holds (looked up without
		// GetComponent, which gives a blank object any component asked of it).
		static T Shown<T>(string what) where T : Marine.PopupPresenterBase
		{
			Func<T> shown = () => Game.Get<List<Marine.PopupWindow>>(Marine.PopupWindowManager.Instance, "popupWindowList")
				.Select(w => Game.Get<GameObject>(w, "includedObject"))
				.Select(o => o == null ? null : o.GetComponents<Component>().OfType<T>().FirstOrDefault())
				.LastOrDefault(p => p != null);
			Game.RunUntil(() => shown() != null, what);
			return shown();
		}

		// Points the game's calls at a server of the test that answers each with the result code `result` and
		// the message, in the protocol under the game's current shared key; disposed, the game's server again.
		internal static IDisposable Answering(int result, string message, Action onCall)
		{
			var key = Game.Get<NetworkActivity>(NetworkManager.Instance, "activity").SharedKey;
			var listener = new HttpListener();
			var url = "http://127.0.0.1:" + GameServer.Server.FreePort() + "/";
			listener.Prefixes.Add(url);
			listener.Start();
			var thread = new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); }
					catch (Exception) { return; }
					onCall();
					var json = "{\"timestamp\": 0, \"message\": \"" + message + "\", \"data\": {}}";
					var body = GameServer.Protocol.Encode(json, key);
					context.Response.Headers["LHFHASH"] = GameServer.Protocol.Hash(body, key);
					context.Response.Headers["LHF_RESULT"] = result.ToString();
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}) { IsBackground = true };
			thread.Start();
			var gameUrl = NetworkManager.BaseApiUrl;
			NetworkManager.BaseApiUrl = url;
			return Disposable.Create(() =>
			{
				if (NetworkManager.BaseApiUrl == url) NetworkManager.BaseApiUrl = gameUrl;
				listener.Stop();
				listener.Close();
			});
		}
	}
}
