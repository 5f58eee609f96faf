// The client's network layer (NetworkManager, NetworkRequest/Response, the login commands) against the
// game server stand-in, started in-process on a free port.
using System;
using System.IO;
using UniRx;
using UnityEngine;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
    [Collection("EngineLoop")]
    public class NetworkTests : IDisposable
    {
        readonly GameServer.Server server;

        public NetworkTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "marine-network-tests-" + Guid.NewGuid().ToString("N"));
            var config = Path.Combine(AppContext.BaseDirectory, "Resources", NetworkConfig.ConfigName + ".json");
            server = GameServer.Server.FromClientConfig(config);
            server.Start(0);

            // The first frame runs the [RuntimeInitializeOnLoadMethod] methods, NetworkManager's among them.
            EngineLoop.Tick();
            // Fresh save data (no uid/pwd), the initial shared key and no session.
            NetworkManager.Reset();
            NetworkManager.BaseApiUrl = server.BaseUrl;
        }

        public void Dispose()
        {
            server.Stop();
        }

        // Sends the command through NetworkManager and runs frames until it succeeds or fails.
        static T Send<T>(T command, out NetworkException error) where T : CommandBase
        {
            T result = null;
            NetworkException failure = null;
            var ended = false;
            command.OnRequestAsObservable().Subscribe(
                x => result = x,
                ex => { failure = (NetworkException)ex; ended = true; },
                () => ended = true);
            Assert.True(EngineLoop.RunUntil(() => ended, 600), command.ApiName + " got no answer");
            error = failure;
            return result;
        }

        [Fact]
        public void EntryAndLoginOpenASessionThatTheNextCallUses()
        {
            NetworkException error;

            var gate = Send(new GateOpen(), out error);
            Assert.Null(error);
            Assert.Equal(server.BaseUrl + "api/", gate.ResponseData.EpApi);
            NetworkManager.BaseApiUrl = gate.ResponseData.EpApi;

            Assert.False(NetworkManager.IsEntry);
            var entry = Send(new UserEntry(), out error);
            Assert.Null(error);
            // NetworkManager keeps the uid/pwd that the entry answered.
            Assert.True(NetworkManager.IsEntry);
            Assert.Equal(entry.ResponseData.Uid, NetworkManager.SaveData.UserId);
            Assert.Equal(entry.ResponseData.Pwd, NetworkManager.SaveData.Password);

            var login = Send(new UserLogin(), out error);
            Assert.Null(error);
            Assert.False(string.IsNullOrEmpty(login.ResponseData.Sessionid));
            Assert.True(login.ResponseData.SharedKey.Length >= 32);
            Assert.True(login.ResponseData.IsTutorialEnd);
            Assert.Equal(1, login.ResponseData.PolicyVersion);

            // The next calls go out under the login's session id and shared key: the server links them
            // to the logged-in uid only through that session (a wrong key or id would be refused).
            Send(new UserTransferRegister("123456"), out error);
            Assert.Null(error);
            var info = Send(new UserTransferInfo(), out error);
            Assert.Null(error);
            Assert.True(info.ResponseData.IsPublish);
        }

        [Fact]
        public void AFailingCallReachesTheCallerThroughTheErrorHandler()
        {
            NetworkException error;
            NetworkManager.BaseApiUrl = Send(new GateOpen(), out error).ResponseData.EpApi;
            Send(new UserEntry(), out error);
            Send(new UserLogin(), out error);
            Assert.Null(error);

            // A wrong transfer password: the server answers a result code of level Others, which
            // NetworkErrorHandler.Analyze passes on (no popup) to the command's error event.
            var confirm = Send(new UserTransferConfirm(NetworkManager.SaveData.UserId, "wrong!"), out error);
            Assert.Null(confirm);
            Assert.NotNull(error);
            Assert.Equal(ErrorLevel.Others, error.ErrorLevel);
            Assert.Equal((int)NetworkResultCode.InviteInvalidId, error.ErrorId);
            Assert.False(string.IsNullOrEmpty(error.Message));
            Assert.False(NetworkManager.IsConnection);
        }
    }
}
