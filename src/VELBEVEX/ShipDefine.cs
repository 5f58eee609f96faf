namespace VELBEVEX
{
    /// <summary>
    /// 艦船の定義
    /// </summary>
    public static class ShipDefine
    {
        /// <summary>
        /// 艦種. The values are the ship category numbers of the master data, as in
        /// ShipCategoryNames (submarine is 6).
        /// </summary>
        public enum ShipCategory
        {
            SUBMARINE = 6,  // 潜水艦
            SOLDIER = 7,    // 兵士
        }
    }
}
