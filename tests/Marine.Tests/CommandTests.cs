// The network commands: each, sent through NetworkManager in a logged-in game, reaches the server stand-in
// and its answer is parsed by the command's own SetResponseBody into the response its callers read.
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class CommandTests
	{
		[Fact]
		public void EveryCommandGetsItsResponseFromTheServer()
		{
			Game.StartToMenu();
			// the login and transfer commands change the session; their tests are NetworkTests and the title's
			var commands = typeof(CommandBase).Assembly.GetTypes()
				.Where(t => t.IsSubclassOf(typeof(CommandBase)) && !t.IsAbstract && !t.Name.StartsWith("User"))
				.OrderBy(t => t.Name).ToList();
			Assert.True(commands.Count > 150);
			var failed = commands.Where(t =>
			{
				var command = (CommandBase)Activator.CreateInstance(t);
				bool ended = false, answered = false;
				command.OnRequestAsObservable<CommandBase>().Subscribe(_ => answered = true, _ => ended = true, () => ended = true);
				EngineLoop.RunUntil(() => ended, 600);
				return !answered || command.ResponseBase == null || command.ResponseBase.Data == null;
			}).Select(t => t.Name).ToList();
			Assert.Empty(failed);
		}
	}
}
