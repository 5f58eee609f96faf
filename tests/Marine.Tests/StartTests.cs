// P0, the start: Boot's logos and warning, GameManager.Initialize, the title, login or entry, and the way
// to the home menu.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class StartTests
	{
		public StartTests() { Game.Setup(); }

		static Marine.Menu.SimpleWebPopupPresenter Popup() { return Game.Static<Marine.Menu.SimpleWebPopupPresenter>(typeof(Marine.Menu.SimpleWebPopupPresenter), "popup"); }

		[Fact]
		public void ANewPlayerGoesFromBootThroughTheTitleToTheMenu()
		{
			SceneManager.LoadScene(SceneNames.Boot);
			Game.RunUntil(() => Game.Find<Marine.Top.TopManager>() != null, "the title");
			var top = Game.Find<Marine.Top.TopManager>();
			var version = Game.Get<Text>(top, "versionText");
			Game.RunUntil(() => !string.IsNullOrEmpty(version.text), "the version text");
			Assert.Equal("Ver.1.0.0", version.text);
			// GameManager.Initialize entered the new player
			Assert.True(NetworkManager.IsEntry);

			EngineLoop.RunUntil(() => false, 60);
			Game.Get<Button>(top, "nextButton").onClick.Invoke();
			// a new player is asked to accept the user policy first
			Game.RunUntil(() => Popup() != null, "the policy popup");
			EngineLoop.RunUntil(() => false, 30);
			Game.Get<Marine.Menu.SimpleWebPopupView>(Popup(), "view").OkButton.onClick.Invoke();

			Game.RunUntil(() => Game.Find<Marine.Menu.MenuManager>() != null, "the menu");
			Assert.Equal(GameManager.PolicyVersion, GameManager.UserSaveData.UserPolicyVersion);
			Assert.NotNull(SingletonClass<GameModel>.Instance.PlayerModel);
		}
	}
}
