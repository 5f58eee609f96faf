/*
 * Keeps the player's friend-management state in one singleton: the friend list and its limit, a
 * reactive count of pending approvals, the approval and outgoing-request lists, an invite message
 * and the last search result. Each Load method sends one request when the network config says to
 * connect, stores the response through a private setter, then calls onCompleted. When not
 * connecting, the request is skipped: LoadIndex and LoadSearchId build local data, and
 * LoadApproval still updates the cache. Approval and removal edit the cached lists in place rather
 * than reloading them. After Release, IsMax and IsFriend need FriendList loaded again.
 */
using System;
using System.Linq;
using UniRx;
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu
{
	public class FriendModelManager : SingletonClass<FriendModelManager>
    {
        public FriendModelManager()
        {
            // Created in the constructor so subscribers can bind to ApprovalCount before any load;
            // it starts at 0.
            ApprovalCount = new ReactiveProperty<int>(0);
        }

        #region Properties

        public int MaxFriendCount { get; private set; }

        public ReactiveProperty<int> ApprovalCount { get; private set; }

        public FriendModel[] FriendList { get; private set; }

        public string InviteMessage { get; private set; }

        public FriendModel[] ApprovalList { get; private set; }

        public FriendModel[] RequestList { get; private set; }

        public FriendModel SearchFriend { get; private set; }

        /// <summary>
        /// Compares the current list length with the limit; for example, 500 friends with a limit
        /// of 500 gives true. FriendList must be loaded first.
        /// </summary>
        public bool IsMax {
            get {
                return FriendList.Length == MaxFriendCount;
            }
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Clears the lists and the search result, but MaxFriendCount, ApprovalCount and
        /// InviteMessage keep their values.
        /// </summary>
        public void Release()
        {
            FriendList = null;
            ApprovalList = null;
            RequestList = null;
            SearchFriend = null;
        }

        /// <summary>
        /// フレンド管理のフレンド一覧、承認待ち数をロード
        /// </summary>
        public void LoadIndex(ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new VELBEVEX.Network.Friend();
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetIndexData(response.ResponseData);
                        onCompleted();
                    },
                    ex => {
                        // Only Others-level errors get the popup. Closing it runs onError, and
                        // onCompleted is not called.
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            PopupWindowManager.NetworkError(networkException.Message, () => {
                                onError();
                            });
                        }
                    });
            }
            else {
                // Offline, SetData builds local lists first, so onCompleted sees filled data just
                // as after a server response.
                SetData();
                onCompleted();
            }
        }

        /// <summary>
        /// フレンド承認リクエスト一覧をロード
        /// </summary>
        public void LoadApprovalList(ConnectCompletedDelegate onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new FriendApprovalList();
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetApprovalList(response.ResponseData);
                        onCompleted();
                    },
                    ex => {
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            // Closing the error popup returns to the previous menu through
                            // BackMenu, and onCompleted is not called.
                            PopupWindowManager.NetworkError(networkException.Message, () => {
                                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                            });
                        }
                    });
            }
            else {
                onCompleted();
            }
        }

        /// <summary>
        /// フレンド送信中リクエスト一覧をロード
        /// </summary>
        public void LoadRequestList(ConnectCompletedDelegate onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new FriendRequestList();
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetRequestList(response.ResponseData);
                        onCompleted();
                    },
                    ex => {
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            PopupWindowManager.NetworkError(networkException.Message, () => {
                                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                            });
                        }
                    });
            }
            else {
                onCompleted();
            }
        }

        /// <summary>
        /// フレンド申請に対する承認を行う
        /// </summary>
        public void LoadApproval(FriendModel target, bool isApproval, ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer) {
                // bool.GetHashCode gives 1 for true and 0 for false, so approve is sent as 1 and
                // reject as 0.
                int isApprovalValue = isApproval.GetHashCode();
                var request = new FriendApproval(target.FriendCode, isApprovalValue);
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetApproval(target);
                        onCompleted();
                    },
                   ex => {
                       var networkException = (NetworkException)ex;
                       if (networkException.ErrorLevel == ErrorLevel.Others) {
                           var resultCode = (NetworkResultCode)networkException.ErrorId;
                           switch (resultCode) {
                               // The request was withdrawn or its status changed. For an approval,
                               // a popup explains this and onError runs when it closes. For a
                               // rejection, the entry is dropped locally and the call completes as
                               // if it had succeeded.
                               case VELBEVEX.Network.NetworkResultCode.FriendIsApprovalCancel:
                               case VELBEVEX.Network.NetworkResultCode.FriendStatusInvalid:
                                   if (isApproval) {
                                       PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.Approval),
                                           networkException.Message, () => {
                                               onError();
                                           }, false);
                                   }
                                   else {
                                       SetApproval(target);
                                       onCompleted();
                                   }
                                   break;
                               // Already friends: the pending entry is dropped and the call
                               // completes normally.
                               case VELBEVEX.Network.NetworkResultCode.FriendIsFriend:
                                   SetApproval(target);
                                   onCompleted();
                                   break;
                               // Any other code shows a popup with no close action, and neither
                               // callback runs.
                               default:
                                   PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.Approval),
                                       networkException.Message, null, false);
                                   break;
                           }
                       }
                   });
            }
            else {
                // Offline, the pending entry is still removed from the cache and the count is
                // lowered.
                SetApproval(target);
                onCompleted();
            }
        }

        /// <summary>
        /// フレンドリクエストのキャンセルを行う
        /// </summary>
        public void LoadRequestCancel(FriendModel target, ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new FriendRequestCancel(target.FriendCode);
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        // Success changes no cached list; RequestList stays as it is until
                        // LoadRequestList runs again.
                        onCompleted();
                    },
                    ex => {
                        var networkEx = (NetworkException)ex;
                        if (networkEx.ErrorLevel == ErrorLevel.Others) {
                            var resultCode = (NetworkResultCode)networkEx.ErrorId;
                            switch (resultCode) {
                                // Only an already-friends result is treated as a failure. Every
                                // other Others-level code completes as success.
                                case VELBEVEX.Network.NetworkResultCode.FriendIsFriend:
                                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.RequestRemove),
                                        networkEx.Message, () => {
                                            onError();
                                        }, false);
                                    break;
                                default:
                                    onCompleted();
                                    break;
                            }
                        }
                    });
            }
            else {
                onCompleted();
            }
        }

        /// <summary>
        /// フレンドの削除を行う
        /// </summary>
        public void LoadRemove(FriendModel target, ConnectCompletedDelegate onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new FriendRemove(target.FriendCode);
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetRemove(target);
                        onCompleted();
                    },
                    exception => {
                        // Others-level errors take the same path as success: the friend is removed
                        // from the cache and onCompleted runs.
                        var networkException = (NetworkException)exception;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            SetRemove(target);
                            onCompleted();
                        }
                    });
            }
            else {
                // Offline, FriendList is not changed.
                onCompleted();
            }
        }

        /// <summary>
        /// フレンドコードでフレンドを検索する
        /// </summary>
        public void LoadSearchId(string friendCode, ConnectCompletedDelegate onCompleted)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var request = new FriendSearchId(friendCode);
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetSearchId(response.ResponseData);
                        onCompleted();
                    },
                    ex => {
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            // On error SearchFriend keeps its previous value, and onCompleted is
                            // not called.
                            PopupWindowManager.NetworkError(networkException.Message, null);
                        }
                    });
            }
            else {
                // Offline search ignores friendCode and returns a freshly generated profile.
                SearchFriend = new FriendModel();
                onCompleted();
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Sets a limit of 500 and 10 pending approvals, and fills each of the three lists with
        /// seven newly generated profiles.
        /// </summary>
        public void SetData()
        {
            MaxFriendCount = 500;
            ApprovalCount.Value = 10;
            FriendList = new FriendModel[7];
            for (int i = 0; i < FriendList.Length; ++i) {
                FriendList[i] = new FriendModel();
            }
            InviteMessage = "InviteMessage";
            ApprovalList = new FriendModel[7];
            for (int i = 0; i < ApprovalList.Length; ++i) {
                ApprovalList[i] = new FriendModel();
            }
            RequestList = new FriendModel[7];
            for (int i = 0; i < RequestList.Length; ++i) {
                RequestList[i] = new FriendModel();
            }
        }

        /// <summary>
        /// フレンド管理の情報を受け取った際に初期化
        /// </summary>
        void SetIndexData(VELBEVEX.Network.Friend.ResponseBody.BasicData data)
        {
            MaxFriendCount = data.MaxFriendCount;
            ApprovalCount.Value = data.ApprovalCount;
            // Rebuilds FriendList from the response, so models held from an earlier load are no
            // longer in it.
            FriendList = data.FriendList.Select(x => new FriendModel(x)).ToArray();
            InviteMessage = data.InviteMessage;

            // If a search result exists, it is replaced by the matching entry of the new list, so
            // both refer to one object. With no match, the old search result is kept.
            if (SearchFriend != null) {
                var friend = FriendList.FirstOrDefault(x => x.FriendCode == SearchFriend.FriendCode);
                if (friend != null) {
                    SearchFriend = friend;
                }
            }
        }

        /// <summary>
        /// フレンド申請一覧の情報を受け取った際に初期化
        /// </summary>
        void SetApprovalList(VELBEVEX.Network.FriendApprovalList.ResponseBody.BasicData data)
        {
            ApprovalList = data.ApprovalList.Select(x => new FriendModel(x)).ToArray();
            // The count is reset to the list length; for example, 3 entries set it to 3, whatever
            // the index load reported.
            ApprovalCount.Value = ApprovalList.Length;
        }

        /// <summary>
        /// Lowers the count and nulls the first entry with the target's code, keeping the array
        /// length and indexes. The count drops even when no entry matches. Readers of ApprovalList
        /// must skip null slots.
        /// </summary>
        void SetApproval(FriendModel target)
        {
            ApprovalCount.Value--;
            for (int i = 0;i < ApprovalList.Length;++ i) {
                if (ApprovalList[i] != null && ApprovalList[i].FriendCode == target.FriendCode) {
                    ApprovalList[i] = null;
                    break;
                }
            }
        }

        /// <summary>
        /// フレンド送信中リクエスト一覧の情報を受け取った際に初期化
        /// </summary>
        void SetRequestList(VELBEVEX.Network.FriendRequestList.ResponseBody.BasicData data)
        {
            // The array is rebuilt at the response size, each entry going through FriendModel's
            // friend-record constructor.
            RequestList = new FriendModel[data.RequestList.Length];
            for (int i = 0;i < RequestList.Length;i ++) {
                RequestList[i] = new FriendModel(data.RequestList[i]);
            }
        }

        void SetRequest(FriendModel target, VELBEVEX.Network.FriendRequest.ResponseBody.BasicData data)
        {
        }

        void SetRequestCancel(VELBEVEX.Network.FriendRequestCancel.ResponseBody.BasicData data)
        {
        }

        void SetRemove(FriendModel target)
        {
            // Builds a new array without every entry whose code matches the target. IsMax and
            // IsFriend then see the shorter list.
            FriendList = FriendList.Where(x => x.FriendCode != target.FriendCode).ToArray();
        }

        void SetSearchId(VELBEVEX.Network.FriendSearchId.ResponseBody.BasicData data)
        {
            // A missing friend or a missing code counts as not found and clears SearchFriend, so
            // callers check it for null.
            if (data.Friend != null && data.Friend.Code != null) {
                SearchFriend = new FriendModel(data.Friend);
            }
            else {
                SearchFriend = null;
            }
        }

        #endregion

        #region Is Function

        public bool IsRequestFriend(FriendModel model)
        {
            // FriendModel has no Equals override, so Contains compares object references. Only an
            // instance taken from RequestList itself is found. A null RequestList gives false.
            if (RequestList != null && RequestList.Contains(model)) {
                return true;
            }
            return false;
        }

        public bool IsFriend(string code)
        {
            // Matches by code. FriendList must be loaded; an empty list gives false.
            return FriendList.Any(x => x.FriendCode == code);
        }

        #endregion
    }
}
