/*
 * Tracks pending completion times for town facilities, expedition fleets, and ship and parts
 * factory docks. It reports whether anything tracked has finished. The model is built from server
 * data or empty, then kept current through upsert methods: each finds an entry by id and either
 * updates it or appends a new one. Every keeper derives from CompleteTimeKeeper, which compares
 * its stored time with TimeManager's current time and treats 0 as nothing pending. The town keeper
 * ignores its own time and reports done when any of its rebuild or production facilities is done;
 * a rebuild facility also counts as done once its state is Expanded.
 */
using Marine.Menu.Factory;
using Marine.Menu.Home.Port;
using System.Collections.Generic;
using System.Linq;

namespace Marine
{
    /// <summary>
    /// 時間によって発生する更新をスケジューリングするモデル
    /// </summary>
    public class CompleteTimeKeeperModel
    {
        
        /// <summary>
        /// 街一覧
        /// </summary>
        public List<TownCompleteTimeKeeper> TownList { get; private set; }

        /// <summary>
        /// 遠征艦隊一覧
        /// </summary>
        public List<ExpeditionCompleteTimeKeeper> ExpeditionList { get; private set; }

        /// <summary>
        /// ドック一覧（艦船）
        /// </summary>
        public List<FactoryCompleteTimeKeeper> FactoryShipList { get; private set; }

        /// <summary>
        /// ドック一覧（装備）
        /// </summary>
        public List<FactoryCompleteTimeKeeper> FactoryPartsList { get; private set; }



        /// <summary>
        /// 街がアクティブになっているか
        /// </summary>
        public bool IsTownCompleted => this.TownList != null && this.TownList.Any(x => x.IsCompleted);

        /// <summary>
        /// 遠征艦隊がアクティブになっているか
        /// </summary>
        public bool IsExpeditionCompleted => this.ExpeditionList != null && this.ExpeditionList.Any(x => x.IsCompleted);

        /// <summary>
        /// ドックがアクティブになっているか
        /// </summary>
        public bool IsFactoryCompleted => this.IsFactoryShipCompleted || this.IsFactoryPartsCompleted;

        /// <summary>
        /// ドック（艦船）がアクティブになっているか
        /// </summary>
        public bool IsFactoryShipCompleted => this.FactoryShipList != null && this.FactoryShipList.Any(x => x.IsCompleted);

        /// <summary>
        /// ドック（装備）がアクティブになっているか
        /// </summary>
        public bool IsFactoryPartsCompleted => this.FactoryPartsList != null && this.FactoryPartsList.Any(x => x.IsCompleted);



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CompleteTimeKeeperModel()
        {
            // Lists start empty rather than null, so the upsert methods below can append to them
            // without null checks.
            this.TownList = new List<TownCompleteTimeKeeper>();
            this.ExpeditionList = new List<ExpeditionCompleteTimeKeeper>();
            this.FactoryShipList = new List<FactoryCompleteTimeKeeper>();
            this.FactoryPartsList = new List<FactoryCompleteTimeKeeper>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CompleteTimeKeeperModel(VELBEVEX.Network.Common.CompleteTimeInfoData data)
        {
            // The facility and expedition lists are projected without null checks, so the data and
            // both lists must be non-null. The two factory lists fall back to empty lists when
            // null.
            this.TownList = data.FacilityList.Select(x => new TownCompleteTimeKeeper(x)).ToList();
            this.ExpeditionList = data.ExpeditionFleetList.Select(x => new ExpeditionCompleteTimeKeeper(x)).ToList();
            this.FactoryShipList = data.FactoryShipList != null ? data.FactoryShipList.Select(x => new FactoryCompleteTimeKeeper(x)).ToList() : new List<FactoryCompleteTimeKeeper>();
            this.FactoryPartsList = data.FactoryPartsList != null ? data.FactoryPartsList.Select(x => new FactoryCompleteTimeKeeper(x)).ToList() : new List<FactoryCompleteTimeKeeper>();
        }



        #region 街

        /// <summary>
        /// 拠点再開発の更新
        /// </summary>
        public void UpdateTownRebuild(int townId, FacilityModel model)
        {
            // An unknown town id gets a new empty keeper added first, so a rebuild update for a
            // town not yet seen is still tracked. If ids repeat, FirstOrDefault takes the first
            // match.
            var target = this.TownList.FirstOrDefault(x => x.TownId == townId);
            if (target == null)
            {
                target = new TownCompleteTimeKeeper(townId);
                this.TownList.Add(target);
            }
            target.UpdateRebuildData(model);
        }

        /// <summary>
        /// 生産施設の更新
        /// </summary>
        public void UpdateTownProcution(int townId, FacilityModel model)
        {
            // This is the same find-or-create step as the rebuild update, then the facility's
            // production time is recorded.
            var target = this.TownList.FirstOrDefault(x => x.TownId == townId);
            if (target == null)
            {
                target = new TownCompleteTimeKeeper(townId);
                this.TownList.Add(target);
            }
            target.UpdateProductionData(model);
        }

        #endregion

        #region 遠征

        /// <summary>
        /// 艦隊の追加
        /// </summary>
        public void AddExpedition(int fleetId, long completeTime)
        {
            // Adding a fleet that is already listed only replaces its completion time, so each
            // fleet id keeps a single entry.
            var target = this.ExpeditionList.FirstOrDefault(x => x.FleetId == fleetId);
            if (target == null)
            {
                this.ExpeditionList.Add(new ExpeditionCompleteTimeKeeper(fleetId, completeTime));
            }
            else
            {
                target.UpdateCompleteTime(completeTime);
            }
        }

        /// <summary>
        /// 艦隊の削除
        /// </summary>
        public void RemoveExpedition(int fleetId)
        {
            var target = this.ExpeditionList.FirstOrDefault(x => x.FleetId == fleetId);
            // If no fleet matches, target is null, and List.Remove finds no null entry, so the
            // list is left unchanged.
            this.ExpeditionList.Remove(target);
        }

        #endregion

        #region 工廠

        /// <summary>
        /// ドックの更新（艦船）
        /// </summary>
        public void UpdateShipDock(FactoryDockModel data)
        {
            // Upsert by dock Id. data must be non-null because its Id is read in the search.
            var list = this.FactoryShipList;
            var target = list.FirstOrDefault(x => x.Id == data.Id);
            if (target != null)
            {
                target.UpdateData(data);
            }
            else
            {
                list.Add(new FactoryCompleteTimeKeeper(data));
            }

        }

        /// <summary>
        /// ドックの更新（装備）
        /// </summary>
        public void UpdatePartsDock(FactoryDockModel data)
        {
            // Uses the same upsert as the ship docks, but on the parts list.
            var list = this.FactoryPartsList;
            var target = list.FirstOrDefault(x => x.Id == data.Id);
            if (target != null)
            {
                target.UpdateData(data);
            }
            else
            {
                list.Add(new FactoryCompleteTimeKeeper(data));
            }
        }

        #endregion
    }

    /// <summary>
    /// 完了時間キープの基底クラス
    /// </summary>
    public class CompleteTimeKeeper
    {
        /// <summary>
        /// 完了時間
        /// </summary>
        public long CompleteTime { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CompleteTimeKeeper(long completeTime)
        {
            // The raw time is stored as given. IsCompleted treats 0 as no pending completion.
            this.CompleteTime = completeTime;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void UpdateCompleteTime(long completeTime)
        {
            this.CompleteTime = completeTime;
        }

        /// <summary>
        /// 処理が完了しているかチェック
        /// </summary>
        public virtual bool IsCompleted
        {
            get
            {
                // Done when a time is set and it has been reached. With a current time of 1000,
                // CompleteTime 1000 is done, 1001 is not, and 0 never is.
                return this.CompleteTime != 0 && this.CompleteTime <= TimeManager.Instance.GetCurrentTime();
            }
        }

        public void Dump()
        {
        }
    }

    /// <summary>
    /// 街の完了時間キープクラス
    /// </summary>
    public class TownCompleteTimeKeeper : CompleteTimeKeeper
    {
        /// <summary>
        /// 街ID
        /// </summary>
        public int TownId { get; private set; }

        /// <summary>
        /// 再開発待ちリスト
        /// </summary>
        public List<RebuildFacilityCompleteTimeKeeper> RebuildFacilityList { get; private set; }

        /// <summary>
        /// 生産待ちリスト
        /// </summary>
        public List<ProductionFacilityCompleteTimeKeeper> ProductionFacilityList { get; private set; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TownCompleteTimeKeeper(VELBEVEX.Network.Common.CompleteTimeInfoData.FacilityData data)
            : base(0) // ここでは処理不要
        {
            // The base time is fixed at 0 and never used, because the override derives completion
            // from the two facility lists.
            this.TownId = data.TownId;
            // Both facility lists in the server data are projected without null checks.
            this.RebuildFacilityList = data.RebuildFacilityList.Select(x => new RebuildFacilityCompleteTimeKeeper(x)).ToList();
            this.ProductionFacilityList = data.ProductionFacilityList.Select(x => new ProductionFacilityCompleteTimeKeeper(x)).ToList();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TownCompleteTimeKeeper(int townId)
            : base(0) // ここでは処理不要
        {
            this.TownId = townId;
            // Lists start empty so UpdateRebuildData and UpdateProductionData can append to them.
            this.RebuildFacilityList = new List<RebuildFacilityCompleteTimeKeeper>();
            this.ProductionFacilityList = new List<ProductionFacilityCompleteTimeKeeper>();
        }

        /// <summary>
        /// 処理が完了しているかチェック
        /// </summary>
        public override bool IsCompleted => this.IsRebuildFacilityCompleted || this.IsProductionFacilityCompleted;

        /// <summary>
        /// 再開発待ちがアクティブかチェック
        /// </summary>
        bool IsRebuildFacilityCompleted => this.RebuildFacilityList.Any(x => x.IsCompleted);

        /// <summary>
        /// 生産待ちがアクティブかチェック
        /// </summary>
        bool IsProductionFacilityCompleted => this.ProductionFacilityList.Any(x => x.IsCompleted);



        /// <summary>
        /// 拠点再開発情報更新
        /// </summary>
        public void UpdateRebuildData(FacilityModel data)
        {
            // Upsert by facility Id. A new keeper reads both state and time from the model; an
            // existing one has both refreshed.
            var target = this.RebuildFacilityList.FirstOrDefault(x => x.Id == data.Id);
            if (target == null)
            {
                target = new RebuildFacilityCompleteTimeKeeper(data);
                this.RebuildFacilityList.Add(target);
            }
            else
            {
                target.UpdateData(data);
            }
        }

        /// <summary>
        /// 生産施設情報更新
        /// </summary>
        public void UpdateProductionData(FacilityModel data)
        {
            // An existing production entry only gets its time refreshed, and data.Production must
            // be non-null on either path.
            var target = this.ProductionFacilityList.FirstOrDefault(x => x.Id == data.Id);
            if (target == null)
            {
                target = new ProductionFacilityCompleteTimeKeeper(data);
                this.ProductionFacilityList.Add(target);
            }
            else
            {
                target.UpdateCompleteTime(data.Production.CompleteTime);
            }
        }
    }

    /// <summary>
    /// 拠点再開発の完了時間キープクラス
    /// </summary>
    public class RebuildFacilityCompleteTimeKeeper : CompleteTimeKeeper
    {
        /// <summary>
        /// 施設ID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 状態
        /// </summary>
        public FacilityModel.FacilityState State { get; private set; }



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RebuildFacilityCompleteTimeKeeper(VELBEVEX.Network.Common.CompleteTimeInfoData.FacilityData.RebuildFacilityData data)
            : base(data.CompleteTime)
        {
            this.Id = data.Id;
            // The raw server number is cast straight to FacilityState.
            this.State = (FacilityModel.FacilityState)data.State;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RebuildFacilityCompleteTimeKeeper(FacilityModel data)
            : base(data.Rebuild.CompleteTime)
        {
            this.Id = data.Id;
            // The base constructor has already stored the time, but this call is still needed to
            // set State.
            this.UpdateData(data);
        }

        /// <summary>
        /// 処理が完了しているかチェック
        /// </summary>
        public override bool IsCompleted => base.IsCompleted || this.State == FacilityModel.FacilityState.Expanded;



        /// <summary>
        /// 情報更新
        /// </summary>
        public void UpdateData(FacilityModel data)
        {
            // When State is Expanded, the IsCompleted override reports done whatever the stored
            // time is.
            this.State = data.State;
            this.UpdateCompleteTime(data.Rebuild.CompleteTime);
        }
    }

    /// <summary>
    /// 生産施設の完了時間キープクラス
    /// </summary>
    public class ProductionFacilityCompleteTimeKeeper : CompleteTimeKeeper
    {
        /// <summary>
        /// 施設ID
        /// </summary>
        public int Id { get; private set; }



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProductionFacilityCompleteTimeKeeper(VELBEVEX.Network.Common.CompleteTimeInfoData.FacilityData.ProductionFacilityData data)
            :base(data.CompleteTime)
        {
            this.Id = data.Id;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProductionFacilityCompleteTimeKeeper(FacilityModel data)
        : base(data.Production.CompleteTime)
        {
            // Only the id and the production time from data.Production are kept; no state is
            // tracked for production facilities.
            this.Id = data.Id;
        }
    }

    /// <summary>
    /// 遠征艦隊の完了時間キープクラス
    /// </summary>
    public class ExpeditionCompleteTimeKeeper : CompleteTimeKeeper
    {
        /// <summary>
        /// 艦隊ID
        /// </summary>
        public int FleetId { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExpeditionCompleteTimeKeeper(VELBEVEX.Network.Common.CompleteTimeInfoData.ExpeditionFleetData data)
            : base(data.CompleteTime)
        {
            this.FleetId = data.FleetId;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExpeditionCompleteTimeKeeper(int fleetId, long completeTime)
            : base(completeTime)
        {
            // AddExpedition uses this constructor when a fleet id is not yet listed.
            this.FleetId = fleetId;
        }

        /// <summary>
        /// 処理が完了しているかチェック
        /// </summary>
        public override bool IsCompleted => base.IsCompleted;
    }
}
