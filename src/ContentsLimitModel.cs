using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.CommonVip;

namespace Marine
{
    /// <summary>
    /// 各コンテンツ上限モデル。
    /// </summary>
    public class ContentsLimitModel
	{
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ContentsLimitModel()
		{
			// Defaults used when no server data is given. The data constructor sets every one of
			// these values instead.
			FleetCount = 3;
			ShipCount = 100;
			CrewCount = 300;
			PartsCount = 300;
            AssignShipCap = 50;
            AssignCrewCap = 200;
            AssignPartsCap = 200;
			FleetCost = 3000;
            ShipLevel = 100;
			LimitShipFactoryCount = 2;
			LimitPartsFactoryCount = 4;
		}

        /// <summary>
        /// 各コンテンツ上限データでこのクラスを作成するコンストラクタ。
        /// </summary>
        /// <param name="data">各コンテンツ上限データ。</param>
        public ContentsLimitModel(ContentsLimitData data)
		{
			FleetCount = data.FleetCount;
			ShipCount = data.ShipCount;
			CrewCount = data.CrewCount;
			PartsCount = data.PartsCount;
			AssignShipCap = data.AssignShipCap;
			AssignCrewCap = data.AssignCrewCap;
			AssignPartsCap = data.AssignPartsCap;
			FleetCost = data.FleetCost;
            ShipLevel = data.ShipLevel;
			LimitShipFactoryCount = data.LimitShipFactoryCount;
			LimitPartsFactoryCount = data.LimitPartsFactoryCount;
		}

        /// <summary>
        /// 編成数。
        /// </summary>
        public int FleetCount { get; private set; }

        /// <summary>
        /// 艦隊登録可能数。
        /// </summary>
		public int ShipCount { get; private set; }

        /// <summary>
        /// クルー所有可能数。
        /// </summary>
		public int CrewCount { get; private set; }

        /// <summary>
        /// 装備所有可能数。
        /// </summary>
		public int PartsCount { get; private set; }

        /// <summary>
        /// 艦隊配属可能数。
        /// </summary>
		public int AssignShipCap { get; private set; }

        /// <summary>
        /// クルー配属可能数。
        /// </summary>
		public int AssignCrewCap { get; private set; }

        /// <summary>
        /// 装備配属可能数。
        /// </summary>
		public int AssignPartsCap { get; private set; }

        /// <summary>
        /// 編成社会コスト上限。
        /// </summary>
		public int FleetCost { get; private set; }

        /// <summary>
        /// レベルキャップ開放レベル。
        /// </summary>
		public int ShipLevel { get; private set; }

        /// <summary>
        /// 艦船生産可能数。
        /// </summary>
		public int LimitShipFactoryCount { get; private set; }

        /// <summary>
        /// 装備生産可能数。
        /// </summary>
		public int LimitPartsFactoryCount { get; private set; }

        /// <summary>
        /// VIP情報を更新する。
        /// </summary>
        /// <param name="data">VIP情報データ。</param>
        public void UpdateVipInfo(VipRankupInfoData data)
        {
			// A VIP rank-up changes only these four counts. Assign caps, fleet cost, ship level
			// and factory limits keep their current values.
			FleetCount = data.FleetCount;
			ShipCount = data.ShipCount;
			CrewCount = data.CrewCount;
			PartsCount = data.PartsCount;
        }

        /// <summary>
        /// 編成数を設定する。
        /// </summary>
        /// <param name="fleetCount">編成数。</param>
        public void SetFleetCount(int fleetCount)
        {
			// Unlike the other setters, this one also passes the new value to GameModel. The field
			// is assigned first because the field is what gets sent.
			FleetCount = fleetCount;
            SingletonClass<GameModel>.Instance.UpdateFleetCount(FleetCount);
        }

        /// <summary>
        /// 艦隊登録可能数を設定する。
        /// </summary>
        /// <param name="shipCount">艦隊登録可能数。</param>
        public void SetShipCount(int shipCount)
        {
			ShipCount = shipCount;
        }

        /// <summary>
        /// クルー所有可能数を設定する。
        /// </summary>
        /// <param name="crewCount">クルー所有可能数。</param>
        public void SetCrewCount(int crewCount)
        {
			CrewCount = crewCount;
        }

        /// <summary>
        /// 装備所有可能数を設定する。
        /// </summary>
        /// <param name="partsCount">装備所有可能数。</param>
        public void SetPartsCount(int partsCount)
        {
			PartsCount = partsCount;
        }

        /// <summary>
        /// 艦隊配属可能数を設定する。
        /// </summary>
        /// <param name="assignShipCap">艦隊配属可能数。</param>
        public void SetAssignShipCap(int assignShipCap)
        {
			AssignShipCap = assignShipCap;
	    }

        /// <summary>
        /// クルー配属可能数を設定する。
        /// </summary>
        /// <param name="assignCrewCap">クルー配属可能数。</param>
        public void SetAssignCrewCap(int assignCrewCap)
        {
			AssignCrewCap = assignCrewCap;
	    }

        /// <summary>
        /// 装備配属可能数を設定する。
        /// </summary>
        /// <param name="assignPartsCap">装備配属可能数。</param>
        public void SetAssignPartsCap(int assignPartsCap)
        {
			AssignPartsCap = assignPartsCap;
	    }

        /// <summary>
        /// 編成社会コスト上限を設定する。
        /// </summary>
        /// <param name="fleetCost">編成社会コスト上限。</param>
        public void SetFleetCost(int fleetCost)
        {
			FleetCost = fleetCost;
        }

        /// <summary>
        /// レベルキャップ開放レベルを設定する。
        /// </summary>
        /// <param name="shipLevel">レベルキャップ開放レベル。</param>
        public void SetShipLevel(int shipLevel)
        {
			ShipLevel = shipLevel;
        }

        /// <summary>
        /// 艦船生産可能数を設定する。
        /// </summary>
        /// <param name="limitShipFactoryCount">艦船生産可能数。</param>
        public void SetLimitShipFactoryCount(int limitShipFactoryCount)
        {
			LimitShipFactoryCount = limitShipFactoryCount;
        }

        /// <summary>
        /// 装備生産可能数を設定する。
        /// </summary>
        /// <param name="limitPartsFactoryCount">装備生産可能数。</param>
        public void SetLimitPartsFactoryCount(int limitPartsFactoryCount)
        {
			LimitPartsFactoryCount = limitPartsFactoryCount;
        }
	}
}
