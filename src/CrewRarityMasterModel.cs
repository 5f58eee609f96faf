/*
 * Holds the worker amount shown in the crew sale guide for one rarity, read from server rarity
 * data or generated as debug data.
 */
using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.Common.MasterData;

namespace Marine
{
    /// <summary>
    /// クルーレアリティマスタモデル。
    /// </summary>
    public class CrewRarityMasterModel
    {
        /// <summary>
        /// 開発用仮データ作成コンストラクタ。
        /// </summary>
        public CrewRarityMasterModel()
        {
            // The shared static counter makes successive debug instances give 1000, 2000, 3000 and
            // so on.
            debugId = debugId + 1;
			SellWorker = debugId * 1000;
        }

        public CrewRarityMasterModel(CrewRarityData data)
        {
            SellWorker = data.SellWorker;
        }

		/// <summary>
		/// クルー売却ガイドに表示するワーカー。
		/// </summary>
		public int SellWorker { get; private set; }

		/// <summary>
		/// 開発用仮データの連番。
		/// </summary>
		private static int debugId = 0;
    }
}
