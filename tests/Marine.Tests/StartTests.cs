// The start: Boot's logos and warning, GameManager.Initialize, the title, login or entry, the loading
// screen, and the way to the home menu.
using UnityEngine;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class StartTests
	{
		[Fact]
		public void ANewPlayerGoesFromBootThroughTheTitleToTheMenu()
		{
			Game.StartToMenu();
			Assert.Equal("Ver.1.0.0", Game.TitleVersion);
			// GameManager.Initialize entered the new player, and the policy was accepted and saved
			Assert.True(NetworkManager.IsEntry);
			Assert.True(Game.PolicyAsked);
			Assert.Equal(GameManager.PolicyVersion, GameManager.UserSaveData.UserPolicyVersion);
			// the loading screen counted the login's assets (BasicAssets) down, then its next button led on
			Assert.Equal("4/4", Game.LoadingCount);
			Assert.Equal("ダウンロードが完了しました", Game.LoadingDescription);
			Assert.NotNull(SingletonClass<GameModel>.Instance.PlayerModel);
		}
	}
}
