using static VELBEVEX.Network.Common;

namespace Marine
{
    /// <summary>
    /// クルーマスタモデル。
    /// </summary>
    public class CrewMasterModel
    {
        /// <summary>
        /// 開発用仮データ作成コンストラクタ。
        /// </summary>
        public CrewMasterModel()
        {
			// The counter is static and shared by all instances. It is incremented before use, so
			// the first id is 1. Position, rarity and country cycle through 1..3, e.g. id 4 gives
			// 4 % 3 + 1 = 2.
			debugId++;
			MasterId = debugId;
			ImageId = 1001;
			Name = "Crew" + debugId;
			PositionId = debugId % 3 + 1;
			Rarity = debugId % 3 + 1;
			CountryId = debugId % 3 + 1;
            SkillIds = new int[] {
                4001
            };
			Status = new StatusModel(debugId);
        }

        public CrewMasterModel(CrewMasterData data)
        {
            MasterId = data.MasterId;
            ImageId = data.ImageId;
            Name = data.Name;
            PositionId = data.PositionId;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
            // The skill id array is taken from the data as is. Status is always wrapped in a new
            // StatusModel, so Capability can read it.
            SkillIds = data.SkillIds;
            Status = new StatusModel(data.Status);
        }

		/// <summary>
		/// マスターID。
		/// </summary>
		public int MasterId { get; private set; }

		/// <summary>
		/// 画像ID。
		/// </summary>
		public int ImageId { get; private set; }

		/// <summary>
		/// クルー名。
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// 適正職種ID。
		/// </summary>
		public int PositionId { get; private set; }

		/// <summary>
		/// レアリティ。
		/// </summary>
		public int Rarity { get; private set; }

		/// <summary>
		/// 所属国家ID。
		/// </summary>
		public int CountryId { get; private set; }

		/// <summary>
		/// クルースキルIDリスト。
		/// </summary>
		public int[] SkillIds { get; private set; }

		/// <summary>
		/// クルーステータス。
		/// </summary>
		public StatusModel Status { get; private set; }

		/// <summary>
		/// 戦闘力。
		/// </summary>
		public int Capability { get { return Status.Capability; } }

		/// <summary>
		/// 開発用仮データの連番。
		/// </summary>
		private static int debugId = 0;
    }
}
