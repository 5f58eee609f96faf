/*
 * Holds the gacha screen's state as one shared instance: the gacha list, the ships and bonus items
 * from the latest draw, the selected tab and the id of the last played gacha. The Load methods
 * pick a path from the tutorial state and from whether the network config says to connect. Each
 * path that gets a response passes it to the matching SetData overload and then calls
 * completedEvent. The SetData overloads write currency and ticket counts into ItemManager. The
 * non-tutorial play overloads also add won ships to GameModel and refresh the played gacha's
 * package, so they need GachaList loaded and holding the played id.
 */
using VELBEVEX;
using VELBEVEX.Network;
using System;
using System.Linq;
using static VELBEVEX.Network.CommonGacha;
using UniRx;
using Marine.Tutorial;
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Gacha
{
    public class GachaModel : SingletonClass<GachaModel>
    {
        #region Constructor

        public GachaModel()
        {
            // Leaves GachaList null, so IsLoaded stays false until a list-loading SetData overload
            // runs.
            Release();
        }

        #endregion

        #region Public property

        /// <summary>
        /// The list-loading SetData overloads replace this array as a whole; the play overloads
        /// only update one entry's package in place.
        /// </summary>
        public GachaDataModel[] GachaList { get; private set; }

        /// <summary>
        /// Ships from the latest draw, in response order until SortGetShip reorders them; null
        /// after Release or ClearShipList.
        /// </summary>
        public GachaShipModel[] GetShipList { get; private set; }

        /// <summary>
        /// Items from the latest draw. Release and ClearShipList do not reset it, and the tutorial
        /// play result sets it to an empty array.
        /// </summary>
        public ItemModel[] BonusList { get; private set; }

        public bool IsLoaded
        {
            get
            {
                // Only the list is checked, so GetShipList and BonusList may still be null when
                // this is true.
                return (GachaList != null);
            }
        }

        public int SelectedTab { get; set; }

        /// <summary>
        /// This is a gacha Id, not a tab index; GetPreselectedTabIndex maps it back to a tab, and
        /// Release resets it to 0.
        /// </summary>
        public int PreSelectedGachaId { get; set; }

        public GachaDataModel SelectedTabData
        {
            get
            {
                // Requires IsLoaded and a SelectedTab within GachaList's bounds; otherwise the
                // indexer throws.
                return GachaList[SelectedTab];
            }
        }

        public string PlayGachaName { get; set; } // カード演出に表示するガチャ名称

        #endregion

        #region Public mehtod

        public void Release()
        {
            // Resets everything the screen tracks except BonusList and PlayGachaName.
            GachaList = null;
            ClearShipList();
            SelectedTab = 0;
            PreSelectedGachaId = 0;
        }

        /// <summary>
        /// 獲得した艦艇情報を解放する
        /// </summary>
        public void ClearShipList()
        {
            GetShipList = null;
        }

        /// <summary>
        /// LoadData uses these fixed values when the config says not to connect: five
        /// GachaDataModel built from indexes 0 to 4, and ten default GachaShipModel, each with
        /// IsNew true.
        /// </summary>
        public void SetData()
        {
            // Pay 100 and free 300, so SetIngotQuantity records a total of 400.
            SetIngotQuantity(100, 300);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyFriend, 1000);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.GachaTicketBronze, 111);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.GachaTicketSilver, 222);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.GachaTicketGold, 333);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.GachaTicketBronzeEvent, 444);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.GachaTicketSilverEvent, 555);

            GachaList = new GachaDataModel[5];
            // The new array only supplies five slots to Select. Its null elements are ignored and
            // each index 0 to 4 becomes a model.
            GachaList = GachaList.Select((x, index) => new GachaDataModel(index)).ToArray();

            GetShipList = new GachaShipModel[10];
            for (var i = 0; i < GetShipList.Length; ++ i)
            {
                GetShipList[i] = new GachaShipModel();
            }
        }

        /// <summary>
        /// ガチャ画面表示用API結果
        /// </summary>
        /// <param name="data"></param>
        public void SetData(VELBEVEX.Network.Gacha.ResponseBody.BasicData data)
        {
            SetIngotQuantity(data.Player.ChargeIngot, data.Player.FreeIngot);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyFriend, data.Player.FriendPoint);
            // Ticket counts come in as a whole list through ItemManager.SetData rather than one
            // RegistItemQuantity call per ticket.
            SingletonClass<ItemManager>.Instance.SetData(data.Player.GachaTicketList);
            GachaList = data.GachaList.Select(x => new GachaDataModel(x)).ToArray();
        }

        /// <summary>
        /// チュートリアル ガチャ画面表示用API結果
        /// </summary>
        /// <param name="data"></param>
        public void SetData(VELBEVEX.Network.TutorialGacha.ResponseBody.BasicData data)
        {
            // Ingots and friend points are zeroed locally, but ticket counts are left as they
            // were.
            SetIngotQuantity(0, 0);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyFriend, 0);
            GachaList = data.GachaList.Select(x => new GachaDataModel(x)).ToArray();
        }

        /// <summary>
        /// レア艦ガチャ結果
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="data"></param>
        public void SetData(int gachaId, VELBEVEX.Network.GachaRarePlay.ResponseBody.BasicData data)
        {
            // Recorded first; GetPreselectedTabIndex later uses it to find the tab to reselect.
            PreSelectedGachaId = gachaId;
            SetIngotQuantity(data.Player.ChargeIngot, data.Player.FreeIngot);
            // First throws if GachaList is null or has no entry with gachaId. Ticket counts are
            // not refreshed on this path.
            GachaList.First(x => x.Id == gachaId).UpdatePackage(data.UpdatePackage);
            foreach (var shipData in data.AddShipList)
            {
                // Each won ship is registered with GameModel; GetShipList below is separate
                // display data built from GetShipMasterList.
                SingletonClass<GameModel>.Instance.AddShip(shipData);
            }

            // Replaces the previous draw's ships rather than appending to them.
            GetShipList = data.GetShipMasterList.Select(x => new GachaShipModel(x)).ToArray();
            BonusList = ItemManager.CreateItemArray(data.BonusList);
        }
 
        /// <summary>
        /// Event艦ガチャ結果
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="data"></param>
        public void SetData(int gachaId, VELBEVEX.Network.GachaEventPlay.ResponseBody.BasicData data)
        {
            PreSelectedGachaId = gachaId;
            SetIngotQuantity(data.Player.ChargeIngot, data.Player.FreeIngot);
            // Of the ingot-paid plays, only this one also refreshes ticket counts.
            SingletonClass<ItemManager>.Instance.SetData(data.Player.GachaTicketList);
            GachaList.First(x => x.Id == gachaId).UpdatePackage(data.UpdatePackage);
            foreach (var shipData in data.AddShipList)
            {
                SingletonClass<GameModel>.Instance.AddShip(shipData);
            }

            GetShipList = data.GetShipMasterList.Select(x => new GachaShipModel(x)).ToArray();
            BonusList = ItemManager.CreateItemArray(data.BonusList);
        }

        /// <summary>
        /// 友情ポイントガチャガチャ結果
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="data"></param>
        public void SetData(int gachaId, VELBEVEX.Network.GachaPointPlay.ResponseBody.BasicData data)
        {
            PreSelectedGachaId = gachaId;
            // Only the friend point balance is refreshed here; ingots and tickets stay as they
            // were.
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyFriend, data.Player.FriendPoint);
            GachaList.First(x => x.Id == gachaId).UpdatePackage(data.UpdatePackage);
            foreach (var shipData in data.AddShipList)
            {
                SingletonClass<GameModel>.Instance.AddShip(shipData);
            }

            GetShipList = data.GetShipMasterList.Select(x => new GachaShipModel(x)).ToArray();
            BonusList = ItemManager.CreateItemArray(data.BonusList);
        }
 
        /// <summary>
        /// チケットガチャ結果
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="data"></param>
        public void SetData(int gachaId, VELBEVEX.Network.GachaTicketPlay.ResponseBody.BasicData data)
        {
            PreSelectedGachaId = gachaId;
            // Only ticket counts are refreshed; ingot and friend point balances are unchanged.
            SingletonClass<ItemManager>.Instance.SetData(data.Player.GachaTicketList);
            GachaList.First(x => x.Id == gachaId).UpdatePackage(data.UpdatePackage);
            foreach (var shipData in data.AddShipList)
            {
                SingletonClass<GameModel>.Instance.AddShip(shipData);
            }

            GetShipList = data.GetShipMasterList.Select(x => new GachaShipModel(x)).ToArray();
            BonusList = ItemManager.CreateItemArray(data.BonusList);
        }
 
        /// <summary>
        /// チュートリアルガチャ結果
        /// </summary>
        /// <param name="gachaId"></param>
        /// <param name="data"></param>
        public void SetData(int gachaId, VELBEVEX.Network.TutorialGachaPlay.ResponseBody.BasicData data)
        {
            PreSelectedGachaId = gachaId;
            // On this path ingots are zeroed, no package is updated and no ship is added to
            // GameModel, so GachaList is not needed.
            SetIngotQuantity(0, 0);
            GetShipList = data.GetShipMasterList.Select(x => new GachaShipModel(x)).ToArray();
            BonusList = new ItemModel[0];
            // Hands TutorialModel the master ids of the drawn ships, in response order.
            SingletonClass<TutorialModel>.Instance.SaveGachaData(data.GetShipMasterList.Select(x => x.MasterId).ToArray());
        }

        /// <summary>
        /// 一覧を取得する
        /// </summary>
        public void LoadData(ConnectCompletedDelegate completedEvent, Action errorEvent)
        {

            // After the tutorial, this either sends a server request or loads the fixed local
            // data, depending on IsConnectServer. During the tutorial, it either calls the
            // tutorial API or does nothing.
            if (GameManager.IsTutorialEnd)
            {
                if (NetworkManager.Config.IsConnectServer)
                {
                    new VELBEVEX.Network.Gacha().OnRequestAsObservable()
                        .Subscribe(
                            response =>
                            {
                                SetData(response.ResponseData);
                                completedEvent();
                            },
                            (Exception ex) =>
                            {
                                // Only ErrorLevel.Others shows a popup, and errorEvent is handed
                                // to it. At any other level this handler calls neither callback.
                                NetworkException networkException = (NetworkException)ex;

                                if (networkException.ErrorLevel == ErrorLevel.Others)
                                {
                                    PopupWindowManager.NetworkError(networkException.Message, errorEvent);
                                }
                            } );
                }
                else
                {
                    SetData();
                    completedEvent();
                }
            }
            else
            {
                // Advances past Home4 first, so the switch below reads the progress after that
                // step.
                if (SingletonClass<TutorialModel>.Instance.CurrentProgressType == ProgressType.Home4)
                {
                    SingletonClass<TutorialModel>.Instance.Next(); // スキップ用
                }

                TutorialModel tutorial = SingletonClass<TutorialModel>.Instance;

                switch (tutorial.CurrentProgressType)
                {
                    case ProgressType.Gacha:
                        SingletonClass<TutorialModel>.Instance.LoadApi<TutorialGacha>(response =>
                        {
                            SetData(response.ResponseData);
                            completedEvent();
                        });
                        break;
                    // Any other tutorial step completes at once without loading, so GachaList
                    // keeps its previous value and may still be null.
                    default:
                        completedEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// レア艦ガチャのデータを取得する
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="completedEvent"></param>
        public void LoadRare(
            int gachaId, int packageId,
            ConnectCompletedDelegate completedEvent,
            Action errorEvent
        )
        {
            // The same split as LoadData, but offline there is no local result to fall back on.
            if (GameManager.IsTutorialEnd)
            {
                if (NetworkManager.Config.IsConnectServer)
                {
                    new GachaRarePlay(gachaId, packageId).OnRequestAsObservable()
                        .Subscribe(
                            response =>
                            {
                                SetData(gachaId, response.ResponseData);
                                completedEvent();
                            },
                            (Exception ex) =>
                            {
                                NetworkException networkException = (NetworkException)ex;

                                if (networkException.ErrorLevel == ErrorLevel.Others)
                                {
                                    PopupWindowManager.NetworkError(networkException.Message, new Action(
                                        ()=> { errorEvent(); }
                                    ));
                                }
                            }
                        );
                }
                else
                {
                    // Completion is reported without a result, so GetShipList and BonusList keep
                    // the previous draw's values.
                    completedEvent();
                }
            }
            else
            {
                var tutorial = SingletonClass<TutorialModel>.Instance;
                if (tutorial.CurrentProgressType == ProgressType.Gacha)
                {
                    // Progress is advanced before the tutorial play API is called, not after its
                    // response.
                    SingletonClass<TutorialModel>.Instance.Next();
                    SingletonClass<TutorialModel>.Instance.LoadApi<TutorialGachaPlay>(response =>
                    {
                        SetData(gachaId, response.ResponseData);
                        completedEvent();
                    });
                }
                else
                {
                    // Outside the Gacha step only an error is logged, and neither completedEvent
                    // nor errorEvent is called.
                    UnityEngine.Debug.LogError("Error");
                }
            }
        }

        /// <summary>
        /// Event艦ガチャのデータを取得する
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="completedEvent"></param>
        public void LoadEvent(
            int gachaId, int packageId,
            ConnectCompletedDelegate completedEvent,
            Action errorEvent
        )
        {
            // Unlike LoadRare, there is no tutorial check. LoadPoint and LoadTicket share this
            // request and error handling with their own request types.
            if (NetworkManager.Config.IsConnectServer)
            {
                new GachaEventPlay(gachaId, packageId).OnRequestAsObservable()
                    .Subscribe(
                        response =>
                        {
                            SetData(gachaId, response.ResponseData);
                            completedEvent();
                        },
                        (Exception ex) =>
                        {
                            NetworkException networkException = (NetworkException)ex;

                            if (networkException.ErrorLevel == ErrorLevel.Others)
                            {
                                PopupWindowManager.NetworkError(networkException.Message, new Action(
                                    ()=> { errorEvent(); }
                                ));
                            }
                        }
                    );
            }
            else
            {
                // Reports completion without touching GetShipList, which keeps the previous draw's
                // ships.
                completedEvent();
            }
        }

        /// <summary>
        /// 友情ポイントガチャのデータを取得する
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="completedEvent"></param>
        public void LoadPoint(
            int gachaId, int packageId,
            ConnectCompletedDelegate completedEvent,
            Action errorEvent
        )
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                new GachaPointPlay(gachaId, packageId).OnRequestAsObservable()
                    .Subscribe(
                        response =>
                        {
                            SetData(gachaId, response.ResponseData);
                            completedEvent();
                        },
                        (Exception ex) =>
                        {
                            NetworkException networkException = (NetworkException)ex;

                            if (networkException.ErrorLevel == ErrorLevel.Others)
                            {
                                PopupWindowManager.NetworkError(networkException.Message, new Action(
                                    ()=> { errorEvent(); }
                                ));
                            }
                        }
                    );
            }
            else
            {
                completedEvent();
            }
        }

        /// <summary>
        /// チケットガチャのデータを取得する
        /// </summary>
        /// <param name="packageId"></param>
        /// <param name="completedEvent"></param>
        public void LoadTicket(
            int gachaId, int packageId,
            ConnectCompletedDelegate completedEvent,
            Action errorEvent
        )
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                new GachaTicketPlay(gachaId, packageId).OnRequestAsObservable()
                    .Subscribe(
                        response =>
                        {
                            SetData(gachaId, response.ResponseData);
                            completedEvent();
                        },
                        (Exception ex) =>
                        {
                            NetworkException networkException = (NetworkException)ex;

                            if (networkException.ErrorLevel == ErrorLevel.Others)
                            {
                                PopupWindowManager.NetworkError(networkException.Message, new Action(
                                    ()=> { errorEvent(); }
                                ));
                            }
                        }
                    );
            }
            else
            {
                completedEvent();
            }
        }

        /// <summary>
        /// 所持インゴットを設定する
        /// </summary>
        /// <param name="pay"></param>
        /// <param name="free"></param>
        public void SetIngotQuantity(int pay, int free)
        {
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, pay);
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, free);
            // The total is the plain sum; for example, pay 100 and free 300 give 400. Passing
            // zeros clears all three.
            SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, pay + free);
        }

        /// <summary>
        /// ガチャバナー画像を取得する
        /// </summary>
        /// <param name="obj"></param>
        public void LoadBannerImage(UnityEngine.GameObject obj)
        {
            // Needs GachaList loaded; each model loads its own banner for obj.
            foreach (GachaDataModel model in GachaList)
            {
                model.LoadBannerImage(obj);
            }
        }

        public void SortGetShip()
        {
            // Keys are 0 for rarity 5 and above and minus the rarity otherwise, sorted ascending
            // and stable. For example, rarities 5,1,4,6,3 give keys 0,-1,-4,0,-3 and the order
            // 4,3,1,5,6, so lower rarities come first from highest to lowest, and rarity 5 and
            // above goes last in its original order.
            GetShipList = GetShipList.OrderBy(x => x.Rarity >= 5 ? 0 : -x.Rarity).ToArray();
        }

        public int GetShipListMaxRarity()
        {
            // Enumerable.Max throws on an empty sequence, so there must be at least one ship.
            return GetShipList.Max(x => x.Rarity);
        }

        public int GetPreselectedTabIndex()
        {
            // Linear search by Id where the first match wins; when nothing matches, the result is
            // tab 0.
            for (int i = 0; i < GachaList.Length; ++ i)
            {
                if (GachaList[i].Id == PreSelectedGachaId)
                {
                    return i;
                }
            }

            return 0;
        }

        #endregion
    }
}
