/*
 * Holds one player's profile as the friend screens see it. A friend record fills the basic fields.
 * A detail request adds description, guild, ship list, fleet capability and formation. A
 * ship-detail request adds one ship with its crew and parts. Each Load method sends its request
 * only when the network config says to connect to a server; otherwise it calls the completion
 * callback at once and leaves the fields unchanged. Responses pass through private setters before
 * the callback runs, so callers read the new values inside it. On error paths the completion
 * callback is not called.
 */
using System;
using UnityEngine;
using UniRx;
using static VELBEVEX.Network.Common;
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu
{
    public class FriendModel
    {
        /// <summary>
        /// Shared by every instance; only the parameterless constructor reads and advances it.
        /// </summary>
        static int debugId = 0;

        #region Properties

        public string FriendCode { get; protected set; }

        public string Name { get; protected set; }

        public int IconId { get; protected set; }

        public int Grade { get; protected set; }

        public int Level { get; protected set; }

        public long LoginTime { get; protected set; }

        public ShipModel Flagship { get; protected set; }

        public bool IsFriend { get; protected set; }

        public bool IsNew { get; protected set; }

        public string Description { get; private set; }

        public string GuildName { get; private set; }

        public ShipModel[] ShipList { get; private set; }

        public int FleetCapability { get; private set; }

        public int FormationId { get; private set; }

        public ShipModel DetailShip { get; private set; }

        public CrewModel[] DetailCrewList { get; private set; }

        public PartsModel[] DetailPartsList { get; private set; }

        public static string NextSceneName { get; set; }

        /// <summary>
        /// Looked up from Grade in the basic assets on every read; nothing is cached, so a later
        /// Grade change shows at once.
        /// </summary>
        public string GradeName {
            get {
                return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(Grade).Name;
            }
        }

        public Sprite GradeIcon {
            get {
                return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(Grade).Icon;
            }
        }

        /// <summary>
        /// FormationId is only set by SetDetail, so before LoadDetail succeeds this looks up
        /// formation 0.
        /// </summary>
        public Sprite FormationIcon {
            get {
                return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetFormation(FormationId).IconSmall;
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Builds a populated profile without server data. Code and name come from the counter, and
        /// IconId ends up as counter mod 5 (the 7th instance gets 2). IsFriend is drawn at random
        /// with even odds. Three new ships fill ShipList, and the detail fields point at the
        /// flagship's own crew and parts.
        /// </summary>
        public FriendModel()
        {
            debugId++;
            FriendCode = debugId.ToString();
            Name = "アカウント名" + debugId.ToString();
            IconId = 1;
            Grade = 1;
            Level = 1;
            LoginTime = SingletonClass<TimeManager>.Instance.GetCurrentTime();
            IconId = debugId % 5;
            IsFriend = true;
            Flagship = new ShipModel();
            IsFriend = UnityEngine.Random.value < 0.5f ? true : false;
            Description = "自己紹介テキスト（仮）";
            GuildName = "蒼焔の艦隊（改）";
            ShipList = new ShipModel[3];
            for (int i = 0; i < ShipList.Length; ++i) {
                ShipList[i] = new ShipModel();
            }
            FleetCapability = 100;
            DetailShip = Flagship;
            DetailCrewList = Flagship.CrewList;
            DetailPartsList = Flagship.PartsList;
        }

        /// <summary>
        /// Fills only the basic fields; the detail fields stay null or zero until LoadDetail
        /// succeeds.
        /// </summary>
        public FriendModel(FriendData data)
        {
            SetData(data);
        }

        /// <summary>
        /// Only the code is set, which is enough for LoadRequest and LoadDetail to address the
        /// server; every other field keeps its default, including a null ShipList.
        /// </summary>
        public FriendModel(string friendCode)
        {
            FriendCode = friendCode;
        }

        /// <summary>
        /// Casts to the common friend record so the basic fields go through SetData, then reads
        /// IsNew from the list record.
        /// </summary>
        public FriendModel(VELBEVEX.Network.Friend.ResponseBody.BasicData.FriendData data) : this((VELBEVEX.Network.Common.FriendData)data)
        {
            IsNew = data.IsNew;
        }

        #endregion

        #region Public Function

        /// <summary>
        /// フレンドリクエストを送る
        /// </summary>
        public void LoadRequest(ConnectCompletedDelegate onCompleted)
        {
            // On success only the callback runs; no field of this model changes.
            if (NetworkManager.Config.IsConnectServer) {
                var request = new VELBEVEX.Network.FriendRequest(FriendCode);
                request.OnRequestAsObservable()
                    .Subscribe(response => {
                        onCompleted();
                    },
                    ex => {
                        // Errors are only handled when ErrorLevel is Others, and onCompleted is
                        // not called on any error path.
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            var resultCode = (NetworkResultCode)networkException.ErrorId;
                            switch (resultCode) {
                                // Already friends: the flag is set locally and no popup is shown.
                                case VELBEVEX.Network.NetworkResultCode.FriendIsFriend:
                                    IsFriend = true;
                                    break;
                                // Limit and already-pending results show a popup titled for friend
                                // requests with the server's message, instead of the generic
                                // network error.
                                case VELBEVEX.Network.NetworkResultCode.FriendMax:
                                case VELBEVEX.Network.NetworkResultCode.FriendMaxOther:
                                case VELBEVEX.Network.NetworkResultCode.FriendRequestMax:
                                case VELBEVEX.Network.NetworkResultCode.FriendApprovalMax:
                                case VELBEVEX.Network.NetworkResultCode.FriendIsRequest:
                                case VELBEVEX.Network.NetworkResultCode.FriendIsApproval:
                                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Friend.FriendRequest), 
                                        networkException.Message, null, false);
                                    break;
                                default:
                                    PopupWindowManager.NetworkError(networkException.Message, null);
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
        /// フレンドの詳細情報をロード
        /// </summary>
        public void LoadDetail(ConnectCompletedDelegate completed)
        {
            if (NetworkManager.Config.IsConnectServer) {
                var session = new VELBEVEX.Network.FriendDetail(FriendCode);
                session.OnRequestAsObservable()
                    .Subscribe(response => {
                        // SetDetail runs before completed, so the callback sees the filled detail
                        // fields.
                        SetDetail(response.ResponseData);
                        completed();
                    },
                    ex => {
                        var networkException = (NetworkException)ex;
                        if (networkException.ErrorLevel == ErrorLevel.Others) {
                            PopupWindowManager.NetworkError(networkException.Message, null);
                        }
                    });
            }
            else {
                completed();
            }
        }

        /// <summary>
        /// フレンドの所持艦の詳細情報をロード
        /// </summary>
        public void LoadShipDetail(int index, ConnectCompletedDelegate completed)
        {
            if (NetworkManager.Config.IsConnectServer) {
                // index must be valid for the current ShipList, so ShipList has to be filled first
                // by LoadDetail or the parameterless constructor.
                var session = new VELBEVEX.Network.FriendShipDetail(FriendCode, ShipList[index].Id);
                session.OnRequestAsObservable()
                    .Subscribe(response => {
                        SetShipDetail(response.ResponseData);
                        completed();
                    },
                    ex => {
                        var neworkEx = (NetworkException)ex;
                        if (neworkEx.ErrorLevel == ErrorLevel.Others) {
                            PopupWindowManager.NetworkError(neworkEx.Message, null);
                        }
                    });
            }
            else {
                completed();
            }
        }

        #endregion

        #region Private Function

        /// <summary>
        /// データをサーバから取得したデータを元に初期化
        /// </summary>
        void SetData(FriendData data)
        {
            // Overwrites every basic field, including a new flagship, so a repeated call replaces
            // the old values rather than merging them.
            FriendCode = data.Code;
            Name = data.Name;
            IconId = data.IconId;
            Grade = data.Grade;
            Level = data.Level;
            LoginTime = data.LoginTime;
            Flagship = new ShipModel(data.Flagship, false);
            IsFriend = data.IsFriend;
        }

        /// <summary>
        /// 詳細情報のセット
        /// </summary>
        void SetDetail(VELBEVEX.Network.FriendDetail.ResponseBody.BasicData data)
        {
            // Calls SetData first, so a detail response also refreshes the basic profile. ShipList
            // is rebuilt at the response's length; for example, 4 ships give a new 4-slot array.
            SetData(data.Friend);
            Description = data.Friend.Description;
            GuildName = data.Friend.GuildName;
            ShipList = new ShipModel[data.Friend.ShipList.Length];
            for (int i = 0;i < data.Friend.ShipList.Length;++ i) {
                ShipList[i] = new ShipModel(data.Friend.ShipList[i], false);
            }
            FleetCapability = data.Friend.FleetCapability;
            FormationId = data.Friend.FormationId;
        }

        void SetShipDetail(VELBEVEX.Network.FriendShipDetail.ResponseBody.BasicData data)
        {
            // Replaces the detail ship and builds new crew and parts arrays at the response sizes.
            // RefreshFriendShip is called last, after both arrays are filled.
            DetailShip = new ShipModel(data.Ship, false);
            DetailCrewList = new CrewModel[data.CrewList.Length];
            for (int i = 0;i < data.CrewList.Length;++ i) {
                DetailCrewList[i] = new CrewModel(data.CrewList[i], false);
            }
            DetailPartsList = new PartsModel[data.PartsList.Length];
            for (int i = 0;i < data.PartsList.Length;++ i) {
                DetailPartsList[i] = new PartsModel(data.PartsList[i], false);
            }
            DetailShip.RefreshFriendShip(DetailCrewList, DetailPartsList);
        }

        #endregion

        #region Icon

        /// <summary>
        /// アイコンの読み込み
        /// </summary>
        public void LoadIcon(GameObject obj, System.Action<Sprite> onCompleted)
        {
            // Passes the object and IconId to IconLoader; the sprite arrives through onCompleted.
            IconLoader.LoadProfileIcon(obj, IconId, onCompleted);
        }

        #endregion
    }

    /// <summary>
    /// フレンドの艦船詳細情報
    /// </summary>
	public struct FriendShipDetail
    {
        public ShipModel Ship { get; set; }

        public CrewModel[] CrewList { get; set; }

        public PartsModel[] PartsList { get; set; }
    }
}
