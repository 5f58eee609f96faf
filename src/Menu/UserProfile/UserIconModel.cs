/*
 * Holds the player's ingot balance, current icon id and list of profile icons, and sends server
 * requests to fetch that list, buy an icon and switch the current icon. LoadData fills the model
 * through one of two SetData overloads. It uses the server response when
 * NetworkManager.Config.IsConnectServer is set, and generated sample data otherwise. LoadBuy and
 * LoadIconUpdate then act on entries of IconList and report the chosen icon to the shared
 * PlayerModel of GameModel. In each request, a failure raises a popup only for ErrorLevel.Others,
 * and onError runs only after that popup closes.
 */
using VELBEVEX;
using VELBEVEX.Network;
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.UserProfile
{
    /// <summary>
    /// Ingot is reactive so views bound to it see the new balance after a purchase, and each
    /// IconList entry carries its own reactive possession flag.
    /// </summary>
    public class UserIconModel
    {
        public UserIconModel()
        {
        }

        public ReactiveProperty<int> Ingot
        {
            get;
            private set;
        }

        public int IconId
        {
            get;
            private set;
        }

        public UserIconModel.IconData[] IconList
        {
            get;
            private set;
        }

        /// <summary>
        /// Offline, the sample data is built and onCompleted runs at once. Online, onCompleted runs
        /// only on success, and a failure at any level other than ErrorLevel.Others calls neither
        /// callback.
        /// </summary>
        public void LoadData(ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                ProfileIconInfo request = new ProfileIconInfo();
                ObservableExtensions.Subscribe<ProfileIconInfo>(request.OnRequestAsObservable<ProfileIconInfo>(), delegate (ProfileIconInfo response) {
                    this.SetData(response.ResponseData);
                    onCompleted();
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, onError);
                    }
                });
            }
            else
            {
                this.SetData();
                onCompleted();
            }
        }

        /// <summary>
        /// Builds offline sample data: 10000 ingot (0x2710), icon 1 selected, and 51 icons (0x33)
        /// with ids 1 to 51, each priced 120. Range(0, 3) returns 0, 1 or 2, so each icon is owned
        /// with a one-in-three chance and, separately, marked new with a one-in-three chance.
        /// </summary>
        public void SetData()
        {
            this.Ingot = new ReactiveProperty<int>(0x2710);
            this.IconId = 1;
            this.IconList = new UserIconModel.IconData[0x33];
            for (int i = 0; i < this.IconList.Length; i++)
            {
                UserIconModel.IconData l = new UserIconModel.IconData();
                l.Id = i + 1;
                l.IsPossession = new ReactiveProperty<bool>();
                l.IsPossession.Value = UnityEngine.Random.Range(0, 3) == 0;
                l.IsNew = UnityEngine.Random.Range(0, 3) == 0;
                l.NeedIngot = 120;
                this.IconList[i] = l;
            }
        }

        /// <summary>
        /// Replaces Ingot with a new ReactiveProperty and builds new IconData objects, so
        /// subscriptions made on the previous Ingot or previous entries no longer see updates. An
        /// empty server list gives an empty IconList.
        /// </summary>
        public void SetData(ProfileIconInfo.ResponseBody.BasicData data)
        {
            ProfileIconInfo.ResponseBody.BasicData.PlayerData playerData = data.Player;
            this.Ingot = new ReactiveProperty<int>(playerData.Ingot);
            this.IconId = playerData.IconId;
            this.IconList = new UserIconModel.IconData[data.IconList.Length];
            for (int i = 0; i < this.IconList.Length; i++)
            {
                UserIconModel.IconData d = new UserIconModel.IconData();
                d.Id = data.IconList[i].Id;
                d.IsPossession = new ReactiveProperty<bool>(data.IconList[i].IsPossession);
                d.IsNew = data.IconList[i].IsNew;
                d.NeedIngot = data.IconList[i].NeedIngot;
                this.IconList[i] = d;
            }
        }

        /// <summary>
        /// On success, this marks the given entry owned and takes the new balance and current icon
        /// from the response rather than computing them. It then pushes that icon to PlayerModel.
        /// Offline, it only calls onCompleted and leaves ownership and balance unchanged.
        /// </summary>
        public void LoadBuy(UserIconModel.IconData data, ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                ProfileIconBuy request = new ProfileIconBuy(data.Id);
                ObservableExtensions.Subscribe<ProfileIconBuy>(request.OnRequestAsObservable<ProfileIconBuy>(), delegate (ProfileIconBuy response) {
                    data.IsPossession.Value = true;
                    // Ingot.Value is set on the existing property, so its subscribers are
                    // notified.
                    this.Ingot.Value = response.ResponseData.Player.Ingot;
                    this.IconId = response.ResponseData.Icon.Id;
                    SingletonClass<GameModel>.Instance.PlayerModel.UpdateIcon(this.IconId);
                    onCompleted();
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, onError);
                    }
                });
            }
            else
            {
                onCompleted();
            }
        }

        /// <summary>
        /// Only PlayerModel receives the new id. This model's IconId is not changed here, so it
        /// keeps the value from the last SetData or LoadBuy.
        /// </summary>
        public void LoadIconUpdate(int id, ConnectCompletedDelegate onCompleted, Action onError)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                ProfileIconUpdate request = new ProfileIconUpdate(id);
                ObservableExtensions.Subscribe<ProfileIconUpdate>(request.OnRequestAsObservable<ProfileIconUpdate>(), delegate (ProfileIconUpdate response) {
                    SingletonClass<GameModel>.Instance.PlayerModel.UpdateIcon(id);
                    onCompleted();
                }, delegate (Exception ex) {
                    NetworkException exception = (NetworkException)ex;
                    if (exception.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(exception.Message, onError);
                    }
                });
            }
            else
            {
                onCompleted();
            }
        }

        /// <summary>
        /// One icon entry. IsPossession is reactive so LoadBuy can flip it and any bound view
        /// follows.
        /// </summary>
        public class IconData
        {
            public IconData()
            {
            }
            public int Id
            {
                get;
                set;
            }

            public ReactiveProperty<bool> IsPossession
            {
                get;
                set;
            }

            public bool IsNew
            {
                get;
                set;
            }

            public int NeedIngot
            {
                get;
                set;
            }

            /// <summary>
            /// Loading is handed to IconLoader by Id, and the sprite arrives through onCompleted,
            /// which defaults to null.
            /// </summary>
            public void LoadIcon(GameObject obj, Action<Sprite> onCompleted = null)
            {
                IconLoader.LoadProfileIcon(obj, this.Id, onCompleted);
            }
        }
    }
}
