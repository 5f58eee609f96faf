/*
 * Singleton model holding the server's expedition data, keyed by group id, together with the
 * selected group and area ids and a per-group cache of map assets. Load rebuilds the group
 * dictionary from the patrol-info response. That dictionary is null until Load succeeds, and
 * GetSelectedGroupModel and the fleet lookups read it. The start and completed requests update
 * item counts, the affected area, the fleet's expedition data and the game-wide completion timer,
 * and only then call their completion callbacks. Release drops the group data, map cache and ids
 * so the next Load starts over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using VELBEVEX.Network;
using Marine.Menu.Home.Port.Expedition.Reward;

namespace Marine.Menu.Home.Port.Expedition
{
    /// <summary>
    /// 遠征のMVPのMクラス
    /// </summary>
    public class ExpeditionModel : SingletonClass<ExpeditionModel>
    {
        /// <summary>
        /// 連続出撃回数
        /// </summary>
        public const int ConsecutiveCount = 5;

        /// <summary>
        /// 連続出撃可能なVIPランク
        /// </summary>
        public int ConsecutiveVipRank { get; private set; }

        /// <summary>
        /// 遠征エリア情報(Key= グループID,Value = ExpeditionGroupModel)
        /// </summary>
        public Dictionary<int, ExpeditionCountryModel> ExpeditionGroupModelDict { get ; private set; }

        /// <summary>
        /// 遠征エリア情報(Key= エリアID,Value = AreaMap)
        /// </summary>
        public Dictionary<int, ExpeditionAreaImageData> ExpeditionAreaMapDict { get; private set; }

        /// <summary>
        /// 選択した国エリアのID
        /// </summary>
        public int SelectedGroupId { get; private set; }

        /// <summary>
        /// 選択している海域エリアのID
        /// </summary>
        public int SelectedAreaId { get; private set; }

        /// <summary>
        /// 前の海域エリア
        /// </summary>
        public int PreSelectedAreaId { get; private set; }


        /// <summary>
        /// Group id 0 means no group has been chosen; Load replaces it with the first group.
        /// ExpeditionGroupModelDict stays null until Load runs.
        /// </summary>
        public ExpeditionModel()
        {
            ExpeditionAreaMapDict = new Dictionary<int, ExpeditionAreaImageData>();
            SelectedGroupId = 0;
            SelectedAreaId = 0;
        }

        /// <summary>
        /// リリース
        /// </summary>
        public void Release()
        {
            ExpeditionGroupModelDict = null;
            // The map cache is replaced with a new empty dictionary and the group data is dropped,
            // so Load must succeed again before GetSelectedGroupModel is used.
            ExpeditionAreaMapDict = new Dictionary<int, ExpeditionAreaImageData>();
            SelectedGroupId = 0;
            SelectedAreaId = 0;
        }

        /// <summary>
        /// 選択している海域エリア情報のIDを設定する
        /// </summary>
        /// <param name="townId"></param>
        public void SetSelectedGroupId(int townId)
        {
            SelectedGroupId = townId;
        }

        /// <summary>
        /// Requests patrol info, refreshes the ingot and ticket counts in ItemManager, and rebuilds
        /// every group model. completedEvent runs only after the dictionary and selected group are
        /// set.
        /// </summary>
        public void Load(Action completedEvent, Action<NetworkException> onError)
        {
            var request = new ExpeditionPatrolInfo();
                            
            request.OnRequestAsObservable().Subscribe(
                patrolInfo => {
                    var data = patrolInfo.ResponseData;

                    ConsecutiveVipRank = data.Player.ConsecutiveVipRank;

                    // 遠征情報を更新
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.Ingot);
                    SingletonClass<ItemManager>.Instance.SetData(data.Player.Ticket);

                    ExpeditionGroupModelDict = new Dictionary<int, ExpeditionCountryModel>();
                    foreach (var group in data.ExpeditionGroupList) {
                        var countryGroupData  = new ExpeditionCountryModel(group);
                        // Group ids in the response must be unique, because Dictionary.Add throws
                        // on a duplicate key.
                        ExpeditionGroupModelDict.Add(countryGroupData.GroupId, countryGroupData);
                    }

                    // A non-zero selection survives reloads. Only 0 falls back to the first entry,
                    // and an empty list leaves the id at 0 through the default pair's key.
                    if (SelectedGroupId == 0) {
                        var pair = ExpeditionGroupModelDict.FirstOrDefault();
                        SelectedGroupId = pair.Key;
                    }

                    completedEvent();
                },
                (Exception ex) => {
                    var exception = (NetworkException)ex;
                    onError(exception);
                }
            );
        }

        /// <summary>
        /// 海域出撃時のリクエストを送信する
        /// </summary>
        /// <param name="expeditionId"></param>
        /// <param name="fleetId"></param>
        /// <param name="isConsecutive">連続出撃か</param>
        /// <param name="shortcutState">ショートカット時の状態</param>
        public void SendPatrolStartRequest(int expeditionId, int fleetId, bool isConsecutive, ExpeditionShortcutState shortcutState, Action completedEvent, Action<NetworkException> onError )
        {
            // The bool and enum are sent as their hash codes: true becomes 1 and false becomes 0,
            // and an int-backed enum becomes its underlying value.
            var request = new ExpeditionPatrolStart(expeditionId,fleetId,isConsecutive.GetHashCode(), shortcutState.GetHashCode());
                            
            request.OnRequestAsObservable().Subscribe(
                start => {
                    var data = start.ResponseData;

                    // 遠征情報を更新
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.Ingot);
                    var ticket = data.Player.UseTicket;
                    // Ticket counts are only updated when the response carries a used ticket with
                    // a Type above 0.
                    if (ticket != null && ticket.Type > 0)
                    {
                        SingletonClass<ItemManager>.Instance.SetData(ticket);
                    }

                    // The response is written into the area selected when it arrives; the area is
                    // not looked up by expeditionId.
                    var model = GetSelectedGroupModel().GetSelectedAreaModel();
                    model.UpdateExpeditionInfo(data.Expedition);

                    // 出撃している艦隊を更新する
                    SetFleetAsOnExpedition(data.Expedition.FleetId, data.Expedition.Id, data.Expedition.CompleteTime);
                    // The fleet's expedition data and the completion timer are both set from the
                    // response's FleetId and CompleteTime.
                    SingletonClass<GameModel>.Instance.CompleteTimeKeeper.AddExpedition(
                        data.Expedition.FleetId,
                        data.Expedition.CompleteTime
                    );
                                        
                    completedEvent();
                },
                (Exception ex) => {
                    var exception = (NetworkException)ex;
                    onError(exception);
                }
            );
        }

        /// <summary>
        /// 遠征報告
        /// </summary>
        public void SendPatrolCompletedRequest(ExpeditionSeaModel model ,int isHalt, Action<ExpeditionResultModel[]> completedEvent, Action<NetworkException> onError)
        {
            // isHalt is passed through unchanged as an int.
            var request = new ExpeditionPatrolCompleted(model.ExpeditionId ,isHalt);
                            
            request.OnRequestAsObservable().Subscribe(
                patrolInfo => {
                    var data = patrolInfo.ResponseData;

                    // 遠征情報を更新
                    var  expeditionResultModel = data.Expedition.ResultList.Select(x => new ExpeditionResultModel(x)).ToArray();

                    model.UpdateExpeditionInfo(data.Expedition);

                    // 出撃している艦隊を更新する
                    SetFleetAsOnExpedition(data.Expedition.FleetId, 0 ,0);

                    // Together with the fleet's expedition id and time reset to 0 above, removing
                    // its timer entry marks the fleet as no longer on expedition.
                    SingletonClass<GameModel>.Instance.CompleteTimeKeeper.RemoveExpedition(
                        data.Expedition.FleetId
                    );
                    completedEvent(expeditionResultModel);
                },
                (Exception ex) => {
                    var exception = (NetworkException)ex;
                    onError(exception);
                }
            );
        }

        /// <summary>
        /// 現在選択した国のAreaModelを取得する
        /// </summary>
        /// <returns></returns>
        public ExpeditionCountryModel GetSelectedGroupModel()
        {
            // An unknown id falls back to the first group in the dictionary; ToList()[0] throws if
            // the dictionary is empty.
            if (!ExpeditionGroupModelDict.TryGetValue(SelectedGroupId, out ExpeditionCountryModel model)) {
                model = ExpeditionGroupModelDict.ToList()[0].Value;
            }

            return model;
        }

        /// <summary>
        /// 選択した国のIDを設定する
        /// </summary>
        /// <param name="id"></param>
        public void SetSelectGroupID(int id)
        {
            SelectedGroupId = id;
        }

        /// <summary>
        /// 選択した海域のIDを設定する
        /// </summary>
        /// <param name="id"></param>
        public void SetSelectedAreaId(int id)
        {
            SelectedAreaId = id;
        }

        /// <summary>
        /// 指定の艦隊が遠征をしてるかを取得する
        /// </summary>
        /// <param name="fleetId"></param>
        public bool IsFleetOnExpedition(int fleetId)
        {
            bool isOn = false;
            // 海域書く自のリストがあるか
            foreach(KeyValuePair<int,ExpeditionCountryModel> group in ExpeditionGroupModelDict){
                // Each group's areas are scanned for a matching FleetId, and the loop returns as
                // soon as one matches.
                isOn = group.Value.ExpeditionAreaList.Any(x => x.FleetId == fleetId);
                if (isOn) {
                    return true;
                }
            }
            return isOn;
        }

        /// <summary>
        /// 指定の艦隊の出撃海域情報が存在するか
        /// </summary>
        /// <param name="fleetId"></param>
        public ExpeditionSeaModel GetExpeditonSeaByFleetId(int fleetId)
        {
            foreach (KeyValuePair<int, ExpeditionCountryModel> group in ExpeditionGroupModelDict) {
                // Returns the first area in dictionary order whose FleetId matches, or null when
                // no area holds the fleet.
                var model = group.Value.ExpeditionAreaList.FirstOrDefault(x => x.FleetId == fleetId);
                if (model != null) {
                    return model;
                }
            }

            return null;
        }

        /// <summary>
        /// 指定のIDの遠征が含まれるグループIDを取得する
        /// </summary>
        /// <param name="expeditionAreaId"></param>
        /// <returns></returns>
        public ExpeditionCountryModel GetGroupModelByAreaId(int expeditionAreaId)
        {
            foreach (KeyValuePair<int, ExpeditionCountryModel> group in ExpeditionGroupModelDict) {
                foreach (ExpeditionSeaModel model in group.Value.ExpeditionAreaList) {
                    // Areas are matched by ExpeditionId, and the owning group of the first match
                    // is returned.
                    if (model.ExpeditionId == expeditionAreaId) {
                        return group.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 艦隊の出撃開始時の情報を作る
        /// </summary>
        /// <param name="fleetId"></param>
        /// <param name="expeditionId"></param>
        public void SetFleetAsOnExpedition(int fleetId, int expeditionId, long completeTime)
        {
            // Fleet ids are 1-based: fleet 1 is index 0 of FleetModelList. The null-conditional
            // only guards a null entry in the list.
            var fleet = SingletonClass<GameModel>.Instance.FleetModelList[fleetId - 1];
            fleet?.Expedition.SetExpeitionData(expeditionId, completeTime);
        }

        /// <summary>
        /// 表示する遠征のエリアマップデータを取得
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onCompleted"></param>
        public void ObtainAreaMapData(int groupId ,Action<ExpeditionAreaImageData> onCompleted)
        {
            // 格納されたらそれを表示
            if (ExpeditionAreaMapDict.ContainsKey(groupId))
            {
                // Maps are cached per group id, so each group's asset is downloaded only once
                // while the cache lasts.
                onCompleted(ExpeditionAreaMapDict[groupId]);
            }
            // 格納されていなかったらDL
            else
            {
                // The group id is zero-padded to two digits: group 3 gives
                // expeditions/expedition_map_03.
                var address = string.Format("expeditions/expedition_map_{0:D2}", groupId);
                // 地図のDL
                VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<ExpeditionAreaImageData>(address)
                .Subscribe(asset =>
                    {
                        // The asset is cached before the callback. On a load error an asset popup
                        // is shown and onCompleted is not called, so the map stays hidden.
                        ExpeditionAreaMapDict.Add(groupId, asset);
                        onCompleted(asset);
                    }, ex => 
                    {
                        PopupWindowManager.AssetLoadError((string)null, () => {});
                } );
            }

        }

        /// <summary>
        /// 指定した国に遠征海域を攻略したことがあるか
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool HasExpeditedArea(int groupId)
        {
            // Unknown group ids give false; a known group gives true when any of its areas is
            // Finished.
            if (ExpeditionGroupModelDict.ContainsKey(groupId))
            {
                var group = ExpeditionGroupModelDict[groupId];

                return group.ExpeditionAreaList.Any(x => x.ExpeditionState == ExpeditionState.Finished);                
            }

            return false;
        }

    }
}
