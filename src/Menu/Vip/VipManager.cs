/*
 * Loads the VIP rank list and its login bonus data from the server and lets the player step
 * through ranks to see each rank's data, rewards and login bonus. VipManager drives the scene:
 * OnAwake readies the presenter, and OnInitialize waits for VipModel.LoadVipList before calling
 * the presenter's OnInitialize and reporting the scene loaded. VipModel is a shared singleton
 * whose list the presenter reads on every refresh, treating the first and last entries as the
 * lowest and highest rank. VipTopPresenter keeps the selected rank, clamps it to that range and
 * redraws the view and reward list after each change.
 */
using VELBEVEX.Network;
using VELBEVEX.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Vip
{
    /// <summary>
    /// Scene entry for "Vip". It holds no data of its own and reports loading through the callbacks
    /// passed to its overrides.
    /// </summary>
    public class VipManager : MenuSceneBase
    {
        [SerializeField]
        private VipTopPresenter presenter;

        public override string SceneName
        {
            get
            {
                return "Vip";
            }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            this.presenter.OnAwake();
            loadCompletedEvent();
        }

        /// <summary>
        /// The scene counts as loaded only after the list is in VipModel and the presenter has
        /// drawn it, because presenter.OnInitialize reads that list.
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<VipModel>.Instance.LoadVipList(delegate {
                this.presenter.OnInitialize();
                loadCompletedEvent();
            }, delegate (NetworkException ex) {
                // Only ErrorLevel.Others errors show a popup before errorEvent. Other levels, and a
                // null exception, call errorEvent at once.
                if (ex == null || ex.ErrorLevel != ErrorLevel.Others)
                {
                    errorEvent();
                }
                else
                {
                    PopupWindowManager.NetworkError(ex.Message, delegate {
                        errorEvent();
                    });
                }
            });
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.VipList), false);
        }
    }

    /// <summary>
    /// Singleton shared across screens. Its list and login bonus info are replaced on each
    /// successful LoadVipList and keep their last values after a failure.
    /// </summary>
    public class VipModel : SingletonClass<VipModel>
    {
        /// <summary>
        /// Stays null until the first successful load.
        /// </summary>
        private LoginBonus.LoginBonusVIPModel loginBonusInfo = null;
        private List<VipModel.VipInfo> vipRankList = new List<VipModel.VipInfo>();

        public List<VipModel.VipInfo> VipRankList
        {
            get
            {
                return this.vipRankList;
            }
        }

        public LoginBonus.LoginBonusVIPModel LoginBonusInfo
        {
            get
            {
                return this.loginBonusInfo;
            }
        }

        /// <summary>
        /// Each call sends a new request. The list is cleared only inside the success handler, so a
        /// failed load keeps the previous ranks. Clearing before refilling stops repeated loads
        /// from duplicating entries, and entries keep the server's order.
        /// </summary>
        public void LoadVipList(Action completeEvent, Action<NetworkException> errorEvent)
        {
            PurchaseVipList request = new PurchaseVipList();
            ObservableExtensions.Subscribe<PurchaseVipList>(request.OnRequestAsObservable<PurchaseVipList>(), delegate (PurchaseVipList response) {
                this.vipRankList.Clear();
                foreach (PurchaseVipList.ResponseBody.BasicData.VipData data in response.ResponseData.VipList)
                {
                    this.vipRankList.Add(new VipModel.VipInfo(data));
                }
                this.loginBonusInfo = new LoginBonus.LoginBonusVIPModel(response.ResponseData.VipLoginBonusList);
                completeEvent();
            }, delegate (Exception ex) {
                // A failure that is not a NetworkException gives errorEvent null, which the handler
                // in VipManager passes on to its error callback at once.
                errorEvent(ex as NetworkException);
            });
        }

        public class VipInfo
        {
            /// <summary>
            /// Builds new lists from the response entry, so an entry with no actions or presents
            /// gets empty lists.
            /// </summary>
            public VipInfo(PurchaseVipList.ResponseBody.BasicData.VipData data)
            {
                this.Rank = data.Rank;
                this.IconId = data.IconId;
                this.ReleaseActionList = new List<VipModel.VipInfo.ReleaseActionData>();
                foreach (PurchaseVipList.ResponseBody.BasicData.VipData.ReleaseActionData _data in data.ReleaseActionList)
                {
                    this.ReleaseActionList.Add(new VipModel.VipInfo.ReleaseActionData(_data));
                }
                this.RankupPresentList = new List<ItemModel>();
                foreach (PurchaseVipList.ResponseBody.BasicData.VipData.RankupPresentData data3 in data.RankupPresentList)
                {
                    this.RankupPresentList.Add(new ItemModel(data3));
                }
                this.ReleasePrice = data.ReleasePrice;
            }

            public int Rank
            {
                get;
                private set;
            }
            public int IconId
            {
                get;
                private set;
            }
            public List<VipModel.VipInfo.ReleaseActionData> ReleaseActionList
            {
                get;
                private set;
            }
            public List<ItemModel> RankupPresentList
            {
                get;
                private set;
            }
            public int ReleasePrice
            {
                get;
                private set;
            }

            public class ReleaseActionData
            {
                public ReleaseActionData(PurchaseVipList.ResponseBody.BasicData.VipData.ReleaseActionData data)
                {
                    this.Name = data.Name;
                    this.IsNew = data.IsNew;
                }

                public string Name
                {
                    get;
                    private set;
                }
                public bool IsNew
                {
                    get;
                    private set;
                }
            }
        }
    }

    public class VipTopPresenter : MonoBehaviour
    {
        [SerializeField]
        private VipTopView view;
        [SerializeField]
        private PresentIcon vipItemPrefab;
        [SerializeField]
        private LoginBonus.LoginBonusVIPPopup loginBonusPrefab;

        /// <summary>
        /// Rank currently shown, kept by NextRank and PreviousRank between the first and last Rank
        /// in VipModel.VipRankList.
        /// </summary>
        private int selectRank;

        private ScrollAssistant<PresentIcon> scroll = new ScrollAssistant<PresentIcon>();

        public void OnAwake()
        {
        }

        /// <summary>
        /// Starts at the player's own VIP rank, which must match an entry in the list for
        /// RefreshView to find it.
        /// </summary>
        public void OnInitialize()
        {
            this.selectRank = SingletonClass<GameModel>.Instance.PlayerModel.VipRank;
            view.PrevButton.OnClickAsObservableWithTime(0.1f).Subscribe(_ => PreviousRank());
            view.NextButton.OnClickAsObservableWithTime(0.1f).Subscribe(_ => NextRank());
            view.LoginBonusButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => this.OpenLoginBonus());
            this.RefreshView();
        }

        /// <summary>
        /// Steps up one rank and clamps. With ranks 0 to 10 and selectRank 10, it becomes 11 and is
        /// clamped back to 10.
        /// </summary>
        public void NextRank()
        {
            this.selectRank++;
            int rankMax = SingletonClass<VipModel>.Instance.VipRankList.Last<VipModel.VipInfo>().Rank;
            if (this.selectRank > rankMax)
            {
                this.selectRank = rankMax;
            }
            this.RefreshButton();
            this.RefreshView();
        }

        /// <summary>
        /// Steps down one rank, clamped to the Rank of the first entry.
        /// </summary>
        public void PreviousRank()
        {
            this.selectRank--;
            int rankMin = SingletonClass<VipModel>.Instance.VipRankList.First<VipModel.VipInfo>().Rank;
            if (this.selectRank < rankMin)
            {
                this.selectRank = rankMin;
            }
            this.RefreshButton();
            this.RefreshView();
        }

        /// <summary>
        /// Redraws the view data, buttons and reward list for selectRank. First with a predicate
        /// throws InvalidOperationException when no entry has that rank.
        /// </summary>
        private void RefreshView()
        {
            VipModel.VipInfo info = SingletonClass<VipModel>.Instance.VipRankList.First<VipModel.VipInfo>(delegate (VipModel.VipInfo vip)
            {
                return vip.Rank == this.selectRank;
            });
            this.view.SetData(info);
            this.RefreshButton();
            this.CreateList(info);
        }

        private void CreateList(VipModel.VipInfo info)
        {
            int count = info.RankupPresentList.Count;
            // The empty-rewards text is shown only when the selected rank has no rank-up presents.
            this.view.SetRankupNoneText(count == 0);
            this.scroll.Init(this.view.RankupScroll, this.vipItemPrefab, true);
            // The scroll helper gets the count and a callback that fills each PresentIcon from the
            // present at its index.
            this.scroll.Load(count, delegate (PresentIcon item, int index)
            {
                ItemModel present = info.RankupPresentList[index];
                item.Init(present, true);
            });
        }

        /// <summary>
        /// The login bonus button is hidden at rank 0, and the previous and next buttons are hidden
        /// at the first and last entries' ranks.
        /// </summary>
        private void RefreshButton()
        {
            this.view.LoginBonusButton.gameObject.SetActive(this.selectRank != 0);
            this.view.PrevButton.gameObject.SetActive(SingletonClass<VipModel>.Instance.VipRankList.First<VipModel.VipInfo>().Rank != this.selectRank);
            this.view.NextButton.gameObject.SetActive(SingletonClass<VipModel>.Instance.VipRankList.Last<VipModel.VipInfo>().Rank != this.selectRank);
        }

        /// <summary>
        /// Creates a fresh popup from the prefab on each call. The delegate given to
        /// PopupWindowManager.Open destroys that instance, and the delegate given to Init closes
        /// the window. popup is assigned before Init, so the Init callback closes this same window.
        /// </summary>
        private void OpenLoginBonus()
        {
            LoginBonus.LoginBonusVIPModel info = SingletonClass<VipModel>.Instance.LoginBonusInfo;
            LoginBonus.LoginBonusVIPPopup loginBonusPopup = UnityEngine.Object.Instantiate(loginBonusPrefab);
            PopupWindow popup = PopupWindowManager.Open(loginBonusPopup, delegate {
                UnityEngine.Object.Destroy(loginBonusPopup.gameObject);
            });
            loginBonusPopup.Init(info, delegate {
                popup.Close();
            });
        }
    }
}
