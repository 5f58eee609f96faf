/*
 * Keeps the player's home port state in a singleton: total level, background image ID, unlocked
 * towns, facility models, VIP flags and content unlocked by revival. Once the tutorial has ended,
 * LoadHomePort fills this state from the Homeport API; at the Home5 tutorial step it uses a
 * tutorial API instead. The load also pushes ingot, ticket and material counts into the item
 * manager. Rebuild start and rebuild completion send the facility to the server, update the
 * matching FacilityModel, reschedule its completion with the game model's time keeper, and then
 * run the caller's callback. While the tutorial is running, each of these calls goes to a tutorial
 * API that first advances the tutorial step.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;
using Marine.Tutorial;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public class HomePortModel : SingletonClass<HomePortModel>
    {
        /// <summary>
        /// Set only by the tutorial rebuild completion. The regular API paths update TotalLevel
        /// instead.
        /// </summary>
        public int Level { get; private set; } //全体の建造レベル
        public int TotalLevel { get; private set; } //全体の建造レベル
        public int ImageId { get; private set; } //背景画像ID
        public List<ReleasedTownInfo> ReleasedTownList { get; private set; } //解放済みのTOWNリスト
        public List<FacilityModel> FacilityModelList { get; private set; } //Homeportの施設モデルリスト
        public FacilityModel SelectedFacilityModel { get; set; } //選択した施設モデル
        /// <summary>
        /// Set to true when loading starts and to false by Release.
        /// </summary>
        public bool IsActive { get; set; } //生存状態
        /// <summary>
        /// Replaced, not appended to, by each load and each completed rebuild, so it holds only the
        /// entries of the latest response.
        /// </summary>
        public List<FacilityModel.ReleaseContent> RevivalReleasedContentList { get; private set; } //リバイバルによって解放されたコンテンツリスト
        public bool IsVipShortcut { get; private set; }
        public bool IsVipShipLimitup { get; private set; }
        public bool IsVipFleetLimitup { get; private set; }
        public bool IsVipPartsLimitup { get; private set; }
        public bool IsVipCrewLimitup { get; private set; }

        //townと共通のID
        public const int TownId = 100;

        /// <summary>
        /// The lists are created here, so Clear and Add in the load methods never meet null. The
        /// instances held by ReleasedTownList and FacilityModelList are then reused for the
        /// object's lifetime.
        /// </summary>
        public HomePortModel()
        {
            ReleasedTownList = new List<ReleasedTownInfo>();
            FacilityModelList = new List<FacilityModel>();
            RevivalReleasedContentList = new List<FacilityModel.ReleaseContent>();
        }

        /// <summary>
        /// Resets only the active flag, Level, ImageId, the facility list and the selection.
        /// TotalLevel, the town and revival lists and the VIP flags keep their values until the
        /// next load replaces them.
        /// </summary>
        public void Release()
        {
            IsActive = false;
            Level = 0;
            ImageId = 0;
            FacilityModelList.Clear();
            SelectedFacilityModel = null;
        }

        //HomePort情報の取得
        public void LoadHomePort(System.Action completedEvent, System.Action<NetworkException> onError)
        {
            // Set before any branch, so IsActive is true even when the tutorial path loads
            // nothing.
            IsActive = true;

            if (GameManager.IsTutorialEnd)
            {
                FacilityModelList.Clear();

                var api = new Homeport();
                // On success, the item counts go to the item manager before the model fields are
                // set, and completedEvent runs last, so callers see a fully filled model.
                api.OnRequestAsObservable<Homeport>().Subscribe(response =>
                    {
                        var basicData = response.ResponseData;

                        //パイラゲット
                        SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal,
                            basicData.Player.Ingot);
                        //建造チケット計算
                        SingletonClass<ItemManager>.Instance.SetData(basicData.Player.TicketList);
                        //必要素材の計算.
                        foreach (var item in basicData.Player.PrimaryMaterialList)
                        {
                            SingletonClass<ItemManager>.Instance.SetData(item);
                        }

                        //全体の建造レベルのセット
                        TotalLevel = basicData.TotalLevel;

                        //背景イメージIDのセット
                        ImageId = basicData.ImageId;

                        //解放済みのTOWNリストのセット
                        ReleasedTownList.Clear();
                        // Each released country entry becomes a town entry that keeps only its
                        // town ID and revival rate.
                        foreach (var data in basicData.ReleasedCountryList)
                        {
                            ReleasedTownList.Add(new ReleasedTownInfo
                            {
                                TownId = data.TownId,
                                RevivalRate = data.RevivalRate
                            });
                        }

                        //ホームポートの施設モデルリストの生成
                        CreateFacilityModel(basicData.FacilityList);

                        // VIPステータス
                        IsVipShortcut = basicData.Player.IsVipShortcut;
                        IsVipShipLimitup = basicData.Player.IsVipShipLimitup;
                        IsVipFleetLimitup = basicData.Player.IsVipFleetLimitup;
                        IsVipPartsLimitup = basicData.Player.IsVipPartsLimitup;
                        IsVipCrewLimitup = basicData.Player.IsVipCrewLimitup;

                        // Each entry is wrapped in a ReleaseContent and then applied by
                        // UnlockRevivalContent, so a PvP entry enables PvP before completedEvent
                        // runs.
                        RevivalReleasedContentList = basicData.RevivalReleasedContentList
                            .Select(x => new FacilityModel.ReleaseContent(x))
                            .ToList();
                        UnlockRevivalContent(RevivalReleasedContentList);

                        completedEvent();
                    },
                    ex =>
                    {
                        var networkExceptionEx = (NetworkException)ex;
                        onError(networkExceptionEx);
                    });
            }
            else
            {
                // During the tutorial, only the Home5 step loads data. At any other step the
                // callback runs with the model left as it is.
                if (SingletonClass<TutorialModel>.Instance.CurrentProgressType == ProgressType.Home5)
                {
                    FacilityModelList.Clear();
                    LoadTutorialHomePort(completedEvent);
                }
                else
                {
                    completedEvent();
                }
            }
        }

        //ホームポートの施設モデルリストの生成
        public void CreateFacilityModel(
            Homeport.ResponseBody.BasicData.FacilityData[] facilitysData)
        {
            // Clearing first means repeated calls rebuild the list instead of adding duplicates.
            // Every facility gets the home port town ID 100.
            FacilityModelList.Clear();

            foreach (var data in facilitysData)
            {
                var model = new FacilityModel();
                model.Setup(TownId, data);
                FacilityModelList.Add(model);
            }
        }

        //ホームポートの施設モデルリストの生成
        public void CreateFacilityModel(TutorialHomeport.ResponseBody.BasicData.FacilityData[] facilitysData)
        {
            // Same as the overload above, but for the facility type of the tutorial response.
            FacilityModelList.Clear();

            foreach (var data in facilitysData)
            {
                var model = new FacilityModel();
                model.Setup(TownId, data);
                FacilityModelList.Add(model);
            }
        }

        //施設の建造開始・強化開始
        public void FacilityRebuildStart(int facilityId,
            FacilityModel.RebuildShortcutState shortcutState,
            System.Action completedEvent,
            System.Action<NetworkException> onError)
        {
            // Looked up before the branch, so the API callback and the tutorial path both update
            // this same model instance.
            var facility = FindFacilityModel(facilityId);

            if (GameManager.IsTutorialEnd)
            {
                //リビルド開始APIの実行
                var api = new HomeportRebuildStart(facilityId, (int)shortcutState);
                api.OnRequestAsObservable<HomeportRebuildStart>().Subscribe(x =>
                    {
                        var basicData = x.ResponseData;

                        //パイラ更新
                        SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal,
                            basicData.Player.Ingot);
                        //チケットによるリビルド加速時
                        var ticket = basicData.Player.UseTicket;
                        // Ticket counts are updated only when the response carries a ticket with a
                        // Type above 0.
                        if (ticket != null && ticket.Type > 0)
                        {
                            //建造チケット計算
                            SingletonClass<ItemManager>.Instance.SetData(ticket);
                        }

                        //必要素材の計算.
                        foreach (var item in basicData.Player.UsePrimaryMaterialList)
                        {
                            SingletonClass<ItemManager>.Instance.SetData(item);
                        }

                        //施設の更新
                        facility.OnRebuildStart(basicData.Facility);

                        //更新完了予約処理
                        SingletonClass<GameModel>.Instance.CompleteTimeKeeper
                            .UpdateTownRebuild(TownId, facility);

                        // Runs after both the facility model and its completion schedule are
                        // updated.
                        completedEvent();
                    },
                    ex =>
                    {
                        onError(ex as NetworkException);
                    });
            }
            else
            {
                // The tutorial path takes no error callback; the tutorial API is called with only
                // a success handler.
                TutorialFacilityRebuildStart(facilityId, shortcutState, completedEvent);
            }
        }

        //施設の建造完了・強化完了
        public void FacilityRebuildCompleted(int facilityId,
            System.Action completedEvent,
            System.Action<NetworkException> onError)
        {
            var facility = FindFacilityModel(facilityId);

            if (GameManager.IsTutorialEnd)
            {
                //リビルド完了APIの実行
                var api = new HomeportRebuildCompleted(facilityId, facility.Level);
                // The request carries the facility's current Level, read before OnRebuildCompleted
                // replaces it with the data from the response.
                api.OnRequestAsObservable<HomeportRebuildCompleted>().Subscribe(response =>
                    {
                        var basicData = response.ResponseData;

                        //全体の建造レベル更新
                        TotalLevel = basicData.UpdateTotalLevel;

                        //背景イメージID更新
                        ImageId = basicData.UpdateImageId;

                        //施設の更新
                        facility.OnRebuildCompleted(basicData.UpdateFacility, basicData.RebuildReleasedContentList);

                        //更新完了予約処理
                        SingletonClass<GameModel>.Instance.CompleteTimeKeeper
                            .UpdateTownRebuild(TownId, facility);

                        //解放済みのTOWNリストのセット
                        ReleasedTownList.Clear();
                        // The town list is rebuilt from the response, so the caller's header
                        // refresh reads the values as they stand after this rebuild.
                        foreach (var data in basicData.ReleasedCountryList)
                        {
                            ReleasedTownList.Add(new ReleasedTownInfo
                            {
                                TownId = data.TownId,
                                RevivalRate = data.RevivalRate
                            });
                        }

                        //リバイバル解放リストの更新
                        RevivalReleasedContentList = basicData.RevivalReleasedContentList
                            .Select(x => new FacilityModel.ReleaseContent(x))
                            .ToList();
                        // Unlocks are applied here, so a PvP release takes effect before
                        // completedEvent opens the completion popup.
                        UnlockRevivalContent(RevivalReleasedContentList);

                        completedEvent();
                    },
                    ex =>
                    {
                        var networkExceptionEx = (NetworkException)ex;
                        onError(networkExceptionEx);
                    });
            }
            else
            {
                TutorialFacilityRebuildCompleted(facilityId, completedEvent);
            }
        }

        //施設モデルの検索
        public FacilityModel FindFacilityModel(int facilityId)
        {
            // Returns the first facility with a matching ID, or null when none matches.
            return FacilityModelList.Where(o => o.Id == facilityId).FirstOrDefault();
        }

        //チュートリアル専用API
        public void LoadTutorialHomePort(System.Action completedEvent)
        {
            // Next advances the tutorial step before the tutorial API is called. The two tutorial
            // rebuild methods below do the same.
            TutorialModel.Instance.Next();
            TutorialModel.Instance.LoadApi<TutorialHomeport>(x =>
            {
                // Ingots are set to 0, and TotalLevel and ImageId to 1, whatever the response
                // holds. Only the town list and the facilities come from the response, and every
                // revival rate is 0.
                var basicData = x.ResponseData;

                //仮のインゴットを突っ込んでおく.
                SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, 0);

                //全体の建造レベルのセット
                TotalLevel = 1;

                //背景イメージIDのセット
                ImageId = 1;

                //解放済みのTOWNリストのセット
                ReleasedTownList.Clear();
                foreach (var data in basicData.ReleasedCountryList)
                {
                    ReleasedTownList.Add(new ReleasedTownInfo
                    {
                        TownId = data.TownId,
                        RevivalRate = 0
                    });
                }

                CreateFacilityModel(basicData.FacilityList);

                completedEvent();
            });
        }

        //開始(チュートリアル専用API)
        public void TutorialFacilityRebuildStart(int facilityId,
            FacilityModel.RebuildShortcutState shortcutState,
            System.Action completedEvent)
        {
            var facility = FindFacilityModel(facilityId);

            TutorialModel.Instance.Next();
            TutorialModel.Instance.LoadApi<TutorialHomeportRebuildStart>(x =>
            {
                // Ingots are reset to 0 instead of being read from the response. Only material use
                // and the facility state come from the response, and no completion is scheduled
                // with the time keeper.
                var basicData = x.ResponseData;

                //パイラ更新
                //仮のインゴットを突っ込んでおく.
                SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, 0);

                //必要素材の計算.
                foreach (var item in basicData.Player.UsePrimaryMaterialList)
                {
                    SingletonClass<ItemManager>.Instance.SetData(item);
                }

                //施設の更新
                facility.OnRebuildStart(basicData.Facility);

                completedEvent();
            });
        }

        //完了(チュートリアル専用API)
        public void TutorialFacilityRebuildCompleted(int facilityId,
            System.Action completedEvent)
        {
            var facility = FindFacilityModel(facilityId);

            TutorialModel.Instance.Next();
            TutorialModel.Instance.LoadApi<TutorialHomeportRebuildCompleted>(x =>
            {
                // Only Level, ImageId and the facility are updated. TotalLevel, the town list and
                // the revival content stay as they were.
                var basicData = x.ResponseData;

                //全体の建造レベル更新
                Level = basicData.UpdateLevel;

                //背景イメージID更新
                ImageId = basicData.UpdateImageId;

                //施設の更新
                facility.OnRebuildCompleted(basicData.UpdateFacility, basicData.RebuildReleasedContentList);

                completedEvent();
            });
        }

        // リバイバルコンテンツ解放
        private void UnlockRevivalContent(List<FacilityModel.ReleaseContent> dataList)
        {
            foreach (var data in dataList)
            {
                // The numeric ID is cast to the enum. Only PvP has an action, so any other ID is
                // skipped.
                FacilityModel.ReleaseContentId contentIdEnum = (FacilityModel.ReleaseContentId)data.Id;
                switch (contentIdEnum)
                {
                    case FacilityModel.ReleaseContentId.PvP:
                        SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.SetPvpAvailable();
                        break;
                }
            }
        }
    }
}
