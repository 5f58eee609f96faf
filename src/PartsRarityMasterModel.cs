/*
 * Holds the sell value for one equipment rarity, set from server master data or generated from a
 * static counter.
 */
namespace Marine
{
    /// <summary>
    /// 装備のレアリティのマスタモデルクラス.
    /// </summary>
    public class PartsRarityMasterModel
    {
        private static int debugId = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsRarityMasterModel()
        {
            debugId++;
            // Generated values are 1000 times the creation order: 1000, 2000, and so on.
            SellScrew = debugId * 1000;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsRarityMasterModel(VELBEVEX.Network.Common.MasterData.PartsRarityData data)
        {
            SellScrew = data.SellScrew;
        }

        /// <summary>
		/// 装備を売却した時に入手できるボルト.
		/// </summary>
		public int SellScrew { get; private set; }
    }
}
