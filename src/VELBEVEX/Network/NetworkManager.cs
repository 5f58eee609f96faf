/*
 * Queues API commands and sends them one at a time. Request appends a command, and a per-frame
 * check starts the head of the list whenever nothing is in flight. Execute builds an encrypted
 * request, posts it with a timeout, and routes the reply to Succeeded or Error. A command stays in
 * the list until ReleaseCommand, so IsConnection blocks the next start until then. Warning-level
 * failures are retried with a rebuilt request, and other failures go to NetworkErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace VELBEVEX.Network
{
	/// <summary>
	/// 通信管理クラス.
	/// </summary>
	public class NetworkManager : SingletonMonoBehaviour<NetworkManager>
	{
		/// <summary>
		/// サーバー時間更新イベント.
		/// </summary>
		public static event TimeDelegate TimeEvent = (timestamp) => { };

		/// <summary>
		/// 通信設定取得用プロパティ.
		/// </summary>
		/// <value>The config.</value>
		public static NetworkConfig Config
		{
			get
			{
				// The loaded asset is cached; if loading returns null, the next access tries
				// again.
				var c = config;
				if (c == null)
				{
					c = Resources.Load<NetworkConfig>("VELBEVEX.Network.Config");
				}
				config = c;
				return c;
			}
		}

		/// <summary>
		/// コマンドリスト.
		/// 実行待機中のコマンドを管理する.
		/// </summary>
		static List<CommandBase> commandList = new List<CommandBase>();

		/// <summary>
		/// 通信保存データ.
		/// </summary>
		/// <value>The save data.</value>
		public static NetworkSaveData SaveData
		{
			get
			{
				return Instance.saveData;
			}
		}

		/// <summary>
		/// クライアントバージョン取得.
		/// </summary>
		/// <value>The client version.</value>
		public static string ClientVersion
		{
			get
			{
				var ver = clientVersion;
				if (ver == null)
				{
					ver = PluginManager.GetBundleVersion();
				}
				clientVersion = ver;
				return ver;
			}
		}

		/// <summary>
		/// アクションタイムスタンプ取得.
		/// </summary>
		/// <value>The action time.</value>
		public static string ActionTime
		{
			get
			{
				// Gives the local date digits, a literal t, then hours, minutes, seconds, UTC
				// offset and milliseconds.
				return System.DateTime.Now.ToString("yyyyMMdd") + "t" + System.DateTime.Now.ToString("HHmmsszzzfff");
			}
		}

		/// <summary>
		/// ベースAPIのアドレス（メンテ等で変わることあり.
		/// </summary>
		/// <value>The base API URL.</value>
		public static string BaseApiUrl { get; set; }

		/// <summary>
		/// ログイン中かどうか.
		/// </summary>
		/// <value><c>true</c> if is entry; otherwise, <c>false</c>.</value>
		public static bool IsEntry
		{
			get
			{
				return SaveData.IsEntry;
			}
		}

		/// <summary>
		/// 通信中かどうかの判別用.
		/// </summary>
		/// <value><c>true</c> if is connection; otherwise, <c>false</c>.</value>
		public static bool IsConnection { get; private set; }

		/// <summary>
		/// 通信対象コマンド管理中かどうか.
		/// </summary>
		public static bool IsLoading { get; private set; }

		/// <summary>
		/// 通信初期化イベント.
		/// </summary>
		public static event InitializeDelegate InitializedEvent;

		static NetworkConfig config = null;
		CommandBase currentCommand;
		NetworkRequest request;
		NetworkSaveData saveData;
		NetworkActivity activity;
		int retryCount;
		static string clientVersion = null;

		[RuntimeInitializeOnLoadMethod]
		static void OnInitializeLoad()
		{
			// Runs automatically at startup, so the instance, the saved data and the frame
			// subscriptions exist before any Request is served.
			CreateInstance();
			Instance.OnInitialize();
			Instance.OnStart();
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		void OnInitialize()
		{
			saveData = JsonSaveData<NetworkSaveData>.Load();
			// A device UUID is created once and persisted, and later launches reuse the saved
			// value.
			if (string.IsNullOrEmpty(saveData.UUID))
			{
				saveData.UUID = Guid.NewGuid().ToString();
				saveData.Save();
			}

			Config.Initialize();
			// Key state starts from the configured initial shared key, so requests sent before the
			// first successful response are encrypted and hashed with it.
			activity = new NetworkActivity(Config.InitialSharedKey);
			BaseApiUrl = Config.InitialApiUrl;
		}

		/// <summary>
		/// 準備完了後処理.
		/// </summary>
		void OnStart()
		{
			// Each frame, if no request is active and commands are waiting, Execute starts the
			// first one; IsConnection stays true until ReleaseCommand, so requests never overlap.
			this.UpdateAsObservable()
					.Where(_ => (IsConnection == false) && (0 < commandList.Count))
					.Subscribe(_ => Execute())
					;

			this.UpdateAsObservable()
					.Where(_ => (InitializedEvent != null))
					.Subscribe(_ =>
					{
						// The handlers are taken and cleared before they run, so each subscriber
						// fires once, and any added during the call wait for the next frame.
						var evt = InitializedEvent;
						InitializedEvent = null;
						evt();
					})
					;
		}

		/// <summary>
		/// 仮ログイン時に呼び出し.
		/// activityを再初期化する.
		/// </summary>
		public static NetworkActivity RefreshActivity()
		{
			if (Instance == null) OnInitializeLoad();

			Instance.activity = new NetworkActivity(Config.InitialSharedKey);
			return Instance.activity;
		}

		/// <summary>
		/// ログアウト時に呼び出し.
		/// 共有キーリセットとコマンド破棄を行う.
		/// </summary>
		public static void LogOut()
		{
			if (Instance != null)
			{
				Instance.ReleaseCommands();
				Instance.activity = new NetworkActivity(Config.InitialSharedKey);
				//エントリー後のゲームデータセーブとかデータを放棄させるためにパスだけはリセットしない
				BaseApiUrl = Config.InitialApiUrl;
			}
		}

		/// <summary>
		/// 通信情報リセット.
		/// </summary>
		public static void Reset()
		{
			//他のインスタンス変数は、アプリ起動時のプロセスを行う時に使用されるはず（ログイン前に通信するため）
			//なので個々の保存データのみリセットする
			SaveData.Delete();

			// Re-runs initialization on the fresh save data, which creates a new UUID if the
			// reloaded one is empty and resets the key state and base URL.
			Instance.OnInitialize();
		}

		/// <summary>
		/// 通信リクエスト.
		/// </summary>
		/// <param name="command">Command.</param>
		public static void Request(CommandBase command)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				commandList.Add(command);
			}
			else
			{
				// With server connection disabled, the command succeeds at once with an empty JSON
				// object and a server time of 0, and it never enters the queue.
				command.SetResponseBody("{}");
				command.SucceededEvent();
				TimeEvent(0);
			}
		}

		/// <summary>
		/// リクエスト開始処理.
		/// </summary>
		void Execute()
		{
			// The command is read, not removed; removal waits for success or a final error.
			currentCommand = commandList[0];

			//デバッグ用
			NetworkLog.Start(currentCommand);
			NetworkLog.Format("UUID: {0}", saveData.UUID);

			IsConnection = true;
			IsLoading = true;
			retryCount = 0;
			request = new NetworkRequest(currentCommand, activity);
			if (request.Exception == null)
			{
				Connect();
			}
			else
			{
				// A request that failed to build still goes through Error, so it can be retried
				// just like a network failure.
				Error(request.Exception);
			}
		}

		/// <summary>
		/// リクエスト.
		/// </summary>
		void Connect()
		{
			// A timeout is turned into a Timeout error and the stream then completes, so the
			// failure callback below is not also called.
			ObservableWWW.CustomPostWWW(request.Url, request.Body, request.Headers, null)
							.Timeout(TimeSpan.FromSeconds(Config.TimeoutSeconds))
							.CatchIgnore((TimeoutException ex) =>
							{
								//タイムアウトハンドル
								Error(new NetworkException(ClientErrorType.Timeout));
							})
							.Subscribe(www =>
							{
								//通信成功
								var response = new NetworkResponse(www, currentCommand, activity);
								if (response.Exception == null)
								{
									Succeeded(response);
								}
								else
								{
									Error(response.Exception);
								}
							}
										, ex =>
							{
								//通信失敗
								Error(new NetworkException(ClientErrorType.Unknown));
							}
									, () =>
							{
								//処理完了
								NetworkLog.Format("Finished: {0}", request.GetType());
							}
							);
		}

		/// <summary>
		/// リトライ処理（成功してもしなくても、リクエストは再作成）.
		/// </summary>
		void Retry()
		{
			// Building a new request re-encrypts and re-hashes the body with the current activity,
			// which may hold a new shared key after the response refreshed it.
			request = new NetworkRequest(currentCommand, activity);
			if (request.Exception == null)
			{
				Connect();
			}
			else
			{
				Error(request.Exception);
			}
		}

		void Succeeded(NetworkResponse response)
		{
			var resData = currentCommand.ResponseBase.Data;

			// The shared key, session id and timestamp from the response become the state used to
			// encrypt, hash and tag the next request.
			activity.Update(resData.SharedKey, resData.Sessionid, currentCommand.ResponseBase.Timestamp);

			//UIDとPWDの値が入っている場合に適用する
			if (!string.IsNullOrEmpty(resData.Uid)
			    && !string.IsNullOrEmpty(resData.Pwd))
			{
				//保存用データに遷移
				//本来は違うクラスに保存するのが自然だが、実装的にNetworkSaveDataクラスで管理
				saveData.UserId = resData.Uid;
				saveData.Password = resData.Pwd;
				saveData.Save();
			}

			TimeEvent(currentCommand.ResponseBase.Timestamp);

			var cmd = currentCommand;
			// The command is released before SucceededEvent, so a handler can queue a follow-up
			// while the manager is idle; IsLoading is cleared only if nothing was queued.
			ReleaseCommand(currentCommand);
			cmd.SucceededEvent();

			if (commandList.Count == 0)
			{
				IsLoading = false;
			}
		}

		void ReleaseCommand(CommandBase cmd)
		{
			commandList.Remove(cmd);
			currentCommand = null;
			IsConnection = false;
		}

		void ReleaseCommands()
		{
			commandList.Clear();
			currentCommand = null;
			IsConnection = false;
		}

		void Error(NetworkException exception)
		{
			//リトライ処理を行って気にする必要が無いなら再通信
			if ((exception.ErrorLevel == ErrorLevel.Warning) && (retryCount++ < (Config.RetryCount)))
			{
				Retry();
			}
			else
			{
				IsLoading = false;

				// The first callback fails only the current command. The second notifies every
				// queued command, including the current one still in the list, then logs out,
				// which empties the queue.
				NetworkErrorHandler.Analyze(
					currentCommand,
					exception,
					() =>
					{
						var cmd = currentCommand;
						ReleaseCommand(currentCommand);
						cmd.ErrorEvent(exception);
					},
					() =>
					{
						foreach (var cmd in commandList)
						{
							cmd.CriticalEvent();
						}
						LogOut();
					}
				);
			}
		}
	}
}
