// The start: what the player does on the title (TopManager) besides starting: the account transfer
// (transfer top, id and password, confirm, result) and the support menu with its web pages and mail.
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Network;
using Marine.Menu;
using Marine.Top;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class StartTitleTests
	{
		[Fact]
		public void AnAccountIsTakenOverWithItsTransferIdAndPassword()
		{
			Title();
			// The old device: its account issues a transfer password (what the sub menu's succession popup
			// sends); the transfer id is the account's user id.
			var oldUid = NetworkManager.SaveData.UserId;
			var oldPwd = NetworkManager.SaveData.Password;
			Send(new UserTransferRegister("246810"));

			// A new device: the saved account is dropped, and the title comes back with a new player entered.
			GameManager.Reset();
			var top = Title();
			Assert.NotEqual(oldUid, NetworkManager.SaveData.UserId);

			Tap(Game.Get<Button>(top, "transferButton"));
			Tap(Game.Get<Button>(Shown<TransferTopPopup>("the transfer top popup"), "transferButton"));
			var input = Shown<TransferPopup>("the transfer popup");
			Game.Get<InputField>(input, "userIdInput").text = oldUid;
			Game.Get<InputField>(input, "passwordInput").text = "246810";
			Tap(Game.Get<Button>(input, "okButton"));

			// The server confirmed the id and password: the confirm popup shows the account to take over.
			var confirm = Shown<TransferConfirmPopup>("the transfer confirm popup");
			Assert.Equal("Transfer Captain", Game.Get<Text>(confirm, "userName").text);
			Assert.Equal("1000", Game.Get<Text>(confirm, "ingot").text);
			Tap(Game.Get<Button>(confirm, "okButton"));

			var result = Shown<TransferResultPopup>("the transfer result popup");
			Assert.Equal("Transfer Captain", Game.Get<Text>(result, "userName").text);
			// The transfer answered the old account's uid and password, which the device now keeps.
			Assert.Equal(oldUid, NetworkManager.SaveData.UserId);
			Assert.Equal(oldPwd, NetworkManager.SaveData.Password);

			// Closing logs out; the title comes back logged in as the old account.
			Tap(Game.Get<Button>(result, "closeButton"));
			Game.RunUntil(() => Game.Find<TopManager>() != top, "the title after the transfer");
			Game.StartToTitle();
			Assert.True(SingletonClass<LoginManager>.Instance.IsLogin);
			Assert.Equal(oldUid, NetworkManager.SaveData.UserId);
			Assert.False(PopupWindowManager.IsOpened);
		}

		[Fact]
		public void AWrongTransferPasswordShowsTheServersErrorAndKeepsTheAccount()
		{
			var top = Title();
			var uid = NetworkManager.SaveData.UserId;

			Tap(Game.Get<Button>(top, "transferButton"));
			var transferTop = Shown<TransferTopPopup>("the transfer top popup");
			Tap(Game.Get<Button>(transferTop, "transferButton"));
			var input = Shown<TransferPopup>("the transfer popup");
			Game.Get<InputField>(input, "userIdInput").text = uid;
			Game.Get<InputField>(input, "passwordInput").text = "000000";
			Tap(Game.Get<Button>(input, "okButton"));

			// The server's answer (a result code of level Others) reaches TransferModel, which shows its message.
			var error = Shown<SimplePopupPresenter>("the error popup");
			var view = Game.Get<SimplePopupView>(error, "view");
			Assert.Equal("The transfer ID or password is wrong.", view.MainLabel.text);
			Tap(view.OkButton.Button());
			Game.RunUntil(() => Shown<SimplePopupPresenter>() == null, "the error popup to close");

			// The player is back at the id and password, on the same account.
			Assert.Same(input, Shown<PopupPresenterBase>());
			Tap(Game.Get<Button>(input, "closeButton"));
			Game.RunUntil(() => Shown<TransferPopup>() == null, "the transfer popup to close");
			Tap(Game.Get<Button>(transferTop, "closeButton"));
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the transfer top popup to close");
			Assert.Equal(uid, NetworkManager.SaveData.UserId);
			Assert.Same(top, Game.Find<TopManager>());
		}

		[Fact]
		public void TheSupportMenuShowsThePolicyPageAndWritesASupportMail()
		{
			var top = Title();

			Tap(Game.Get<Button>(top, "supportMenuButton"));
			var menu = Shown<SupportMenuPopup>("the support menu");

			// The terms of use: a web popup loads the page of the server's web view address and shows it.
			Tap(Game.Get<Button>(menu, "userPolicyButton"));
			var web = Shown<SimpleWebPopupPresenter>("the policy page");
			var page = web.GetComponent<UniWebView>();
			Assert.Equal(Game.Server.BaseUrl + "webview/policy/user", page.Url);
			Game.RunUntil(() => page.IsShowing, "the page to show");
			var webView = Game.Get<SimpleWebPopupView>(web, "view");
			Assert.Equal("利用規約", webView.Title.text);
			Tap(webView.CloseButton);
			Game.RunUntil(() => Shown<SimpleWebPopupPresenter>() == null, "the policy page to close");
			Assert.False(page.IsShowing);

			// Feedback: once a subject is chosen, the mail button opens the mailer with it.
			Tap(Game.Get<Button>(menu, "queryButton"));
			var support = Shown<SupportPopup>("the support popup");
			var mail = Game.Get<CommonButton>(support, "mailButton");
			Assert.False(mail.Enable);
			Game.Get<Toggle[]>(support, "toggles")[1].isOn = true;
			Assert.True(mail.Enable);
			var opened = Application.OpenedUrls.Count;
			Tap(mail.Button());
			Assert.Equal(opened + 1, Application.OpenedUrls.Count);
			// (the subject and body are text ids: there is no text table; the body's player details fill the
			// table's text)
			Assert.Equal("mailto:support@fleet-support.example?subject=Top.SupportSubject2&body=Top.SupportMailMessage",
				Application.OpenedUrls.Last());

			Tap(Game.Get<Button>(support, "closeButton"));
			Game.RunUntil(() => Shown<SupportPopup>() == null, "the support popup to close");
			Tap(Game.Get<Button>(menu, "closeButton"));
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the support menu to close");
		}

		// The title with no popup open, as each test starts and leaves it.
		static TopManager Title()
		{
			var top = Game.StartToTitle();
			Assert.False(PopupWindowManager.IsOpened, "a popup was left open on the title");
			return top;
		}

		// The popup of type T that the topmost open popup window of such popups holds (the windows' children
		// hold the popups' own nested popup prefabs too, so only what each window took in counts; looked up
		// without GetComponent, which gives a blank object any component asked of it).
		static T Shown<T>() where T : PopupPresenterBase
		{
			var windows = Game.Get<List<PopupWindow>>(PopupWindowManager.Instance, "popupWindowList");
			return windows.Select(w => Game.Get<GameObject>(w, "includedObject"))
				.Select(o => o == null ? null : o.GetComponents<Component>().OfType<T>().FirstOrDefault())
				.LastOrDefault(p => p != null);
		}

		static T Shown<T>(string what) where T : PopupPresenterBase
		{
			Game.RunUntil(() => Shown<T>() != null, what);
			return Shown<T>();
		}

		static void Tap(Button button)
		{
			Game.Tap(button);
			EngineLoop.Tick();
		}

		// Sends the command through NetworkManager and runs frames until the server has answered.
		static T Send<T>(T command) where T : CommandBase
		{
			T result = null;
			command.OnRequestAsObservable().Subscribe(x => result = x);
			Game.RunUntil(() => result != null, command.ApiName);
			return result;
		}
	}
}
