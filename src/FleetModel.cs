/*
 * One fleet: the ids of its ships, a formation, expedition data and a release level, plus status
 * and capability totals taken from its ships. Fleets are built from a bare index, from player,
 * tutorial or VIP server data with zero ship ids removed, or as a copy of another fleet. Refresh
 * resolves ShipIds against GameModel's ship list, sums ship, crew and parts status, totals
 * capability and looks up the formation, and can mark each ship as belonging to this fleet.
 * FleetRelease, FleetRecommendedApply and FleetFormationUpdate send a request and apply the
 * response through RefreshShipAssign or RefreshFormatioin. They retry on errors other than
 * ErrorLevel.Others, and otherwise show an error popup that ends in onReload.
 */
using System;
using System.Linq;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.Common.MasterData;
using UniRx;

namespace Marine
{
    /// <summary>
    /// 艦隊モデル。
    /// </summary>
    public class FleetModel
    {
        /// <summary>
        /// 空の艦隊ID。
        /// </summary>
        public const int EmptyFleetId = 0;

        /// <summary>
        /// 艦隊遠征データ。
        /// </summary>
        public class ExpeditionData
        {
            /// <summary>
            /// コンストラクタ。
            /// </summary>
            public ExpeditionData()
            {
            }

            /// <summary>
            /// 遠征状態。
            /// </summary>
            public bool IsExpedition { get { return 0 < Id; } }

            /// <summary>
            /// 遠征ID。
            /// </summary>
            public int Id { get; private set; }

            /// <summary>
            /// 遠征完了日時。
            /// </summary>
            public long CompleteTime { get; private set; }
            
            /// <summary>
            /// 遠征データを設定する。
            /// </summary>
            /// <param name="id">遠征データ。</param>
            /// <param name="completeTime">遠征完了日時。</param>
            public void SetExpeitionData(int id, long completeTime)
            {
                // A positive id makes IsExpedition true; passing 0 or a negative id marks the
                // fleet as not on an expedition.
                Id = id;
                CompleteTime = completeTime;
            }
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        /// <param name="id">艦隊データ。</param>
        public FleetModel(int id)
        {
            // The index is zero-based and Id is one-based, so index 0 becomes fleet 1, which
            // IsMainFleet treats as the main fleet. ReleaseLevel stays 0 here.
            Id = id + 1;
            // An empty array makes Refresh build an empty ShipList with zero capability and cost.
            ShipIds = new long[] { };

            // Takes the first key of GameModel's formation list, or 0 if it is empty. Refresh then
            // indexes MasterModel.FormationModelList with this id, so the id must exist there.
            FormationId = SingletonClass<GameModel>.Instance.FormationModelList.Keys.FirstOrDefault();

            // 遠征データ作成。
            Expedition = new ExpeditionData();
            Refresh(isOverwrite: true);
        }

        /// <summary>
        /// データでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">プレイヤー情報のデータ。</param>
        public FleetModel(Player.ResponseBody.BasicData.FleetData data)
		{
			Id = data.Id;
			// Zero ids are removed, so {5, 0, 8} becomes {5, 8} and later ships move up a slot.
			ShipIds = data.ShipIds.Where(id => id != 0).ToArray();
			FormationId = data.FormationId;

            // 遠征データ作成。
            Expedition = new ExpeditionData();

            // 艦隊等級開放レベル。
            ReleaseLevel = data.ReleaseLevel;

            // ステータスの計算前に情報を更新する。
            // 攻撃順、クルーが足りない船以外未設定。
            Refresh(isOverwrite: true);
        }

        /// <summary>
        /// Tutorialデータでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">Tutorialのデータ。</param>
        public FleetModel(VELBEVEX.Network.Tutorial.ResponseBody.BasicData.FleetData data)
        {
            // Same steps as the player-data constructor, fed by the tutorial response.
            Id = data.Id;
            ShipIds = data.ShipIds.Where(id => id != 0).ToArray();
            FormationId = data.FormationId;

            // 遠征データ作成。
            Expedition = new ExpeditionData();

            // 艦隊等級開放レベル。
            ReleaseLevel = data.ReleaseLevel;

            // ステータスの計算前に情報を更新する。
            // 攻撃順、クルーが足りない船以外未設定。
            Refresh(isOverwrite: true);
        }

        /// <summary>
        /// 特典情報。
        /// </summary>
        /// <param name="data"></param>
        public FleetModel(VELBEVEX.Network.CommonVip.VipRankupInfoData.FleetData data)
        {
            // Same steps as the player-data constructor, fed by the VIP rank-up data.
            Id = data.Id;
            ShipIds = data.ShipIds.Where(id => id != 0).ToArray();
            FormationId = data.FormationId;

            // 遠征データ作成。
            Expedition = new ExpeditionData();

            // 艦隊等級開放レベル。
            ReleaseLevel = data.ReleaseLevel;

            // ステータスの計算前に情報を更新する。
            // 攻撃順、クルーが足りない船以外未設定。
            Refresh(isOverwrite: true);
        }

        /// <summary>
        /// コピーコンストラクタ。
        /// </summary>
        /// <param name="source">コピー元の艦隊。</param>
        public FleetModel(FleetModel source)
        {
            Id = source.Id;

            // The copy gets its own array, so writing into one fleet's ShipIds does not show in
            // the other.
            ShipIds = new long[source.ShipIds.Length];
            for (int i = 0; i < ShipIds.Length; ++i)
            {
                ShipIds[i] = source.ShipIds[i];
            }

            FormationId = source.FormationId;
            // The ExpeditionData object is shared, not copied, so SetExpeitionData on either fleet
            // is seen by both.
            Expedition = source.Expedition;
            // The copy's ShipList starts null, so its Refresh resets no ship. With isOverwrite
            // false it links no ship either, and the ships keep their links to the source fleet.
            ReleaseLevel = source.ReleaseLevel;

            // ステータスの計算前に情報を更新する。
            // confirmの場合は攻撃順の情報を上書きしない。
            Refresh(isOverwrite: false);
        }

		/// <summary>
		/// 艦隊固有ID。
		/// </summary>
		public int Id { get; private set; }

        /// <summary>
        /// 艦船の識別ID。
        /// </summary>
        public long[] ShipIds { get; private set; }

		/// <summary>
		/// 陣形ID。
		/// </summary>
		public int FormationId { get; private set; }

		/// <summary>
		/// 艦船。
		/// </summary>
        public ShipModel[] ShipList { get; private set; }

		/// <summary>
		/// 艦船の配属可能数。
		/// </summary>
		public int ShipSlotCount { get { return SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.AssignShipCap; } }

		/// <summary>
		/// 艦隊に編成された艦船の戦闘力。
		/// </summary>
		public int TotalCapability { get; private set; }

		/// <summary>
		/// 艦船ステータスデータ。
		/// </summary>
		public StatusModel ShipStatus { get; private set; }

		/// <summary>
		/// クルーステータスデータ。
		/// </summary>
		public StatusModel CrewStatus { get; private set; }

		/// <summary>
		/// 装備ステータスデータ。
		/// </summary>
		public StatusModel PartsStatus { get; private set; }

		/// <summary>
		/// ステータスの合計。
		/// </summary>
		public StatusModel SumStatus { get; private set; }

		/// <summary>
		/// 陣形。
		/// </summary>
		public FormationModel Formation { get; private set; }

		/// <summary>
		/// 艦隊名。
		/// </summary>
		public string GetName
		{
			// Inserts the one-based fleet Id into the localized fleet-name pattern.
			get { return string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Common.BelongFleet), Id); }
		}

        /// <summary>
        /// 遠征データ。
        /// </summary>
        public ExpeditionData Expedition { get; private set; }

        /// <summary>
        /// メイン艦隊かどうか。
        /// </summary>
        public bool IsMainFleet { get { return Id == 1; } }

        /// <summary>
        /// 艦船が存在するか。
        /// </summary>
        public bool IsExistShip { get { return ShipIds.Any(l => (int)l != 0); } }

        /// <summary>
        /// 艦隊等級開放レベル。
        /// </summary>
        public int ReleaseLevel { get; private set; }

        /// <summary>
		/// 艦隊情報の更新。
		/// </summary>
		/// <param name="isOverwrite">艦隊のフラグを上書きするか。</param>
		public void Refresh(bool isOverwrite = true)
		{
            // 更新前の艦隊への所属を消して居る。
            if (ShipList != null)
            {
                // Ships held before this refresh lose their fleet link first, so ships dropped
                // from ShipIds end up unlinked. With isOverwrite false, no ship is linked again
                // afterwards.
                foreach (ShipModel ship in ShipList)
                {
                    if (ship != null) ship.ResetFleetInfo();
                }
            }

			// New accumulators keep repeated refreshes from stacking totals.
			ShipStatus = new StatusModel();
			CrewStatus = new StatusModel();
			PartsStatus = new StatusModel();
			if (ShipIds != null)
			{
				ShipList = new ShipModel[ShipIds.Length];
				for (int i = 0; i < ShipList.Length; ++i)
				{
					// A missing id is logged and leaves a null slot. GetTotalCapability and
					// GetCost skip null slots, so such a ship counts for nothing.
					if (SingletonClass<GameModel>.Instance.ShipModelList.ContainsKey(ShipIds[i]))
					{
						ShipList[i] = SingletonClass<GameModel>.Instance.ShipModelList[ShipIds[i]];
						ShipStatus += ShipList[i].Status;
						CrewStatus += ShipList[i].CrewStatus;
						PartsStatus += ShipList[i].PartsStatus;

						if (isOverwrite)
						{
							ShipList[i].SetFleetInfo(this);
						}
					}
					else
					{
						UnityEngine.Debug.LogErrorFormat("Not found ShipID: {0}", ShipIds[i]);
					}
				}
			}
			else
			{
				ShipList = null;
			}
			SumStatus = ShipStatus + CrewStatus + PartsStatus;
			TotalCapability = GetTotalCapability();
			// Looked up in MasterModel's list, which must hold FormationId, or the lookup fails.
			Formation = SingletonClass<GameModel>.Instance.MasterModel.FormationModelList[FormationId];
		}

        /// <summary>
        /// 艦隊情報の更新。
        /// </summary>
        /// <param name="shipIds">艦船のID配列</param>
		/// <param name="isOverwrite">艦隊のフラグを上書きするか。</param>
        public void RefreshShipAssign(long[] shipIds, bool isOverwrite = true)
        {
            // An empty fleet counts as first ship 0. For the main fleet, {3, 7} to {7, 3} changes
            // the first ship and calls ShipModelLoader.Release, while {3, 7} to {3, 9} does not.
            long beforeFirstShipId = ShipIds.Length > 0 ? ShipIds[0] : 0L;
            // The caller's array is stored as given, so later writes to it by the caller change
            // this fleet's ids.
            ShipIds = shipIds;
            Refresh(isOverwrite);
            if (IsMainFleet)
            {
                long afterFirstShipId = ShipIds.Length > 0 ? ShipIds[0] : 0L;
                if (beforeFirstShipId != afterFirstShipId)
                {
                    Ship.ShipModelLoader.Release();
                }
            }
        }

		/// <summary>
		/// 艦隊の編成を更新する。
		/// </summary>
		/// <param name="formationId">陣形ID。</param>
		private void RefreshFormatioin(int formationId)
		{
			// Changes only the formation; the status and capability totals are left as they were.
			FormationId = formationId;
			Formation = SingletonClass<GameModel>.Instance.MasterModel.FormationModelList[FormationId];
		}

        /// <summary>
        /// 艦隊等級開放レベルを解除する。
        /// </summary>
        public void UnlockReleaseLevel()
        {
            ReleaseLevel = 0;
        }

		/// <summary>
		/// 艦隊を解放時に使用。
		/// </summary>
		/// <param name="onSuccess">成功時の処理。</param>
        /// <param name="onReload">失敗時のリロード処理。</param>
		public void FleetRelease(Action onSuccess, Action onReload)
		{
			// On success, every current ship's fleet link is cleared, then the server's ship list
			// with zeros removed is applied through RefreshShipAssign, which links those ships
			// again. Offline, only onSuccess runs and nothing changes.
			if (NetworkManager.Config.IsConnectServer)
			{
				var dispatcher = new FleetRelease(Id);
				dispatcher.OnRequestAsObservable()
					.Subscribe(x =>
					{

						// 艦船の艦隊IDを初期化する。
						for (int i = 0; i < ShipIds.Length; i++)
						{
							// ShipList was built from ShipIds with the same length, so index i
							// refers to the same ship in both arrays.
							if (ShipIds[i] != 0 && ShipList[i] != null) ShipList[i].SetFleetInfo(null);
						}

						// 艦隊情報の更新。
                        FleetRelease.ResponseBody.BasicData.UpdateFleetData data = x.ResponseData.UpdateFleet;
                        RefreshShipAssign(data.ShipIds.Where(id => id != 0).ToArray());
						onSuccess();
					}, ex =>
					{
						NetworkException apiError = (NetworkException)ex;
						if (apiError.ErrorLevel != ErrorLevel.Others)
						{
						    // Retries by calling itself again with the same callbacks.
						    FleetRelease(onSuccess, onReload);
						}
						else
						    PopupWindowManager.NetworkError(apiError.Message, completedEvent: () => { onReload(); });
					});
			}
			else	// オフライン時。
			{
				onSuccess();
			}
		}

        /// <summary>
        /// 艦隊の推奨編成を適用させる。
        /// </summary>
        /// <param name="onSuccess">成功時の処理。</param>
        /// <param name="onReload">失敗時のリロード処理。</param>
		public void FleetRecommendedApply(long[] shipIds, Action onSuccess, Action onReload)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                // Before the tutorial ends, no request is sent and the given ids are applied
                // locally.
                if (GameManager.IsTutorialEnd)
                {
                    var dispatcher = new FleetRecommendedApply(Id, shipIds);
                    dispatcher.OnRequestAsObservable()
                        .Subscribe(x =>
                        {
                            // Read before RefreshShipAssign. When CurrentFleet is this fleet,
                            // RefreshShipAssign replaces the array instead of changing it, so this
                            // reference still holds the old ids.
                            long[] beforeShipIds = SingletonClass<Menu.Fleet.FleetModelManager>.Instance.CurrentFleet.ShipIds;

                            // 返礼の取得。
                            var responseBody = x.ResponseData;

                            // 艦隊情報の更新。
                            FleetRecommendedApply.ResponseBody.BasicData.UpdateFleetData data = responseBody.UpdateFleet;
                            long[] recommend = new long[ShipSlotCount];
                            recommend = data.ShipIds.Where(id => id != 0).ToArray();
                            RefreshShipAssign(recommend);

                            // 艦隊情報から外れたのを検知。
                            long[] resShipList = data.ShipIds.Where(id => id != 0).ToArray();

                            // ローカル側に残る余地の削除。
                            for (int i = 0; i < beforeShipIds.Length; ++i)
                            {
                                // An empty response skips clearing entirely. Zero ids, ships
                                // still in the fleet and ids missing from the ship list are left alone.
                                if (resShipList.Length > 0 && !resShipList.Any(id => id == beforeShipIds[i]) && beforeShipIds[i] != 0 && SingletonClass<GameModel>.Instance.ShipModelList.ContainsKey(beforeShipIds[i]))
                                {
                                    // With old ids {4, 6, 9} and a response of {4, 9}, only ship 6
                                    // gets FleetId 0.
                                    SingletonClass<GameModel>.Instance.ShipModelList[beforeShipIds[i]].FleetId = 0;
                                }
                            }
                            onSuccess();
                        }, ex =>
                        {
                            NetworkException apiError = (NetworkException)ex;
                            if (apiError.ErrorLevel != ErrorLevel.Others)
                            {
                                FleetRecommendedApply(shipIds, onSuccess, onReload);
                            }
                            else
                                PopupWindowManager.NetworkError(apiError.Message, completedEvent: () => { onReload(); });
                        });

                }
                else
                {
                    // Applies the ids directly and links each ship to this fleet.
                    RefreshShipAssign(shipIds, isOverwrite: true);
                    onSuccess();
                }
            }
            else  // オフライン時。
            {
                onSuccess();
            }
		}
        

        /// <summary>
        /// 艦隊の編成を変更させる。
        /// </summary>
        /// <param name="formationId">陣形ID。</param>
        /// <param name="onSuccess">成功時の処理。</param>
        /// <param name="onReload">失敗時のリロード処理。</param>
        public void FleetFormationUpdate(int formationId, Action onSuccess, Action onReload)
        {
            if (NetworkManager.Config.IsConnectServer)
            {

                // The applied formation comes from the response, not from the formationId that was
                // requested.
                var dispatcher = new FleetFormationUpdate(Id, formationId);
                dispatcher.OnRequestAsObservable()
                    .Subscribe(x =>
                    {
                        // 返礼の取得。
                        var responseBody = x.ResponseData;

                        // 艦隊情報の更新。
                        FleetFormationUpdate.ResponseBody.BasicData.UpdateFleetData data = responseBody.UpdateFleet;
                        RefreshFormatioin(data.FormationId);

                        onSuccess();
                    }, ex =>
                    {
                        NetworkException apiError = (NetworkException)ex;
                        if (apiError.ErrorLevel != ErrorLevel.Others)
                        {
                            FleetFormationUpdate(formationId, onSuccess, onReload);
                        }
                        else
                            PopupWindowManager.NetworkError(apiError.Message, completedEvent: () => { onReload(); });
                    });
            }
            else  // オフライン時。
            {
                onSuccess();
            }
        }

		/// <summary>
		/// 艦隊の戦闘力（合計）を取得。
		/// </summary>
		/// <returns></returns>
		private int GetTotalCapability()
		{
			// Sums each ship's TotalCapability. A null ShipList or a fleet of only null slots
			// gives 0.
			int capability = 0;

			// 艦船の設定済みの艦船のみ加算。
			if (ShipList != null)
			{
				foreach (ShipModel ship in ShipList)
				{
					if (ship != null)
					{
						capability += ship.TotalCapability;
					}
				}
			}

			return capability;
		}

		/// <summary>
		/// 艦隊のコスト（合計）。
		/// </summary>
		/// <returns></returns>
		public int GetCost()
		{
			// Ships costing 120 and 80 with one null slot give 200; a null or empty ShipList gives
			// 0.
			int cost = 0;
		    if (ShipList != null)
		    {
		        foreach (ShipModel ship in ShipList)
		        {
		            if (ship != null)
		            {
		               cost += ship.Cost;
		            }
		        }
		    }
		    return cost;
		}
    }
}
