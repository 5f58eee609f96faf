// P0, the start: Boot's logos and warning, GameManager.Initialize, the title, login or entry, and the way
// to the home menu.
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
			Assert.NotNull(SingletonClass<GameModel>.Instance.PlayerModel);
		}
	}
}
