using VELBEVEX;
using VELBEVEX.Network;
using UniRx;
using UnityEngine;

namespace Marine
{
    /// <summary>
    /// ログインユーザーのIdentifierManagerクラス
    /// Gateway,Entryが完了したあとに、Login情報が正常なのかチェックします。
    /// </summary>
    public class LoginManager : SingletonClass<LoginManager>
    {
        /// <summary>
        /// エントリーしたかどうか
        /// </summary>
        /// <value>True:エントリー完了 False:未エントリー</value>
        public bool IsEntry => VELBEVEX.Network.NetworkManager.IsEntry;

        /// <summary>
        /// ログインしたかどうか
        /// </summary>
        /// <value>True:ログイン完了 False:未ログイン</value>
        public bool IsLogin { get; private set; }



        /// <summary>
        /// ゲートオープン
        /// </summary>
        public void Start(ConnectCompletedDelegate completedEvent)
        {
            // A failed request is sent again once its error popup is closed, so completedEvent
            // fires only after a success.
            var mes = new GateOpen();
            mes.OnRequestAsObservable().Subscribe(x =>
            {
                // These endpoints must be stored before completedEvent runs, because the steps
                // that follow read them.
                NetworkManager.BaseApiUrl = x.ResponseData.EpApi;
                VELBEVEX.AssetBundle.AssetBundleUtil.ResourceServerAddress = x.ResponseData.EpRes;
                GameManager.ResourceServerAddress = x.ResponseData.EpRes;
                GameManager.ResourceVersion = x.ResponseData.ResVer;
                // WebViewのURLは対象によって分けられるので、管理用クラスが別に存在する
                Marine.WebView.WebViewModel.BaseWebViewAddress = x.ResponseData.EpWebview;
                completedEvent();

                LHDebug.Log("[GateOpen] Completed.");
            }, ex =>
            {
                // An error of level Others shows a popup whose close restarts the gate open; the
                // network layer has already shown any other level.
                if (((NetworkException)ex).ErrorLevel != ErrorLevel.Others)
                {
                    Start(completedEvent);
                }
                else
                {
                    PopupWindowManager.NetworkError(ex.Message, () => Start(completedEvent));
                }
            });
        }



        /// <summary>
        /// エントリーする
        /// </summary>
        public void Entry(ConnectCompletedDelegate completedEvent)
        {
            var mes = new UserEntry();
            // A successful entry goes straight on to Login, so completedEvent is called only once
            // login has also succeeded.
            mes.OnRequestAsObservable().Subscribe(x =>
            {
                Login(completedEvent);

                LHDebug.Log("[UserEntry] Completed.");
            }, ex =>
            {
                // 失敗したらリトライ
                if (((NetworkException)ex).ErrorLevel != ErrorLevel.Others)
                {
                    Entry(completedEvent);
                }
                else
                {
                    PopupWindowManager.NetworkError(ex.Message, () => Entry(completedEvent));
                }
            });
        }



        /// <summary>
        /// ログインする
        /// </summary>
        public void Login(ConnectCompletedDelegate completedEvent)
        {
            var mes = new UserLogin();
            // Login is also retried when it fails, in the same way.
            mes.OnRequestAsObservable().Subscribe(x =>
            {
                // IsLogin and the tutorial and policy flags are set before completedEvent runs, so
                // the callback can rely on them.
                IsLogin = true;
                GameManager.IsTutorialEnd = x.ResponseData.IsTutorialEnd;
                GameManager.PolicyVersion = x.ResponseData.PolicyVersion;

                //Smartbeat
                SmartBeat.SmartBeat.setUserId(NetworkManager.SaveData.UserId);

                completedEvent();

                LHDebug.Log("[UserLogin] Completed.");
            }, ex =>
            {
                if (((NetworkException)ex).ErrorLevel != ErrorLevel.Others)
                {
                    Login(completedEvent);
                }
                else
                {
                    PopupWindowManager.NetworkError(ex.Message, () => Login(completedEvent));
                }
            });
        }



        /// <summary>
        /// ログアウト
        /// </summary>
        public void Logout()
        {
            // The network state is cleared first, then the local flag.
            NetworkManager.LogOut();
            IsLogin = false;
        }



        /// <summary>
        /// チュートリアルスキップ関連
        /// </summary>
        public void ForceTutorialEnd(ConnectCompletedDelegate completedEvent)
        {
            // Outside debug mode nothing is sent and completedEvent is never called. A failed
            // request is not retried either.
            if (BasicConfig.Instance.IsDebugMode)
            {
                var mes = new DebugTutorialEnd();
                mes.OnRequestAsObservable().Subscribe(x =>
                {
                    GameManager.IsTutorialEnd = true;
                    // Game data is reloaded after the tutorial flag is set, and completedEvent is
                    // called by LoadData.
                    GameModel.Instance.LoadData(completedEvent);
                });
            }
        }
    }
}
