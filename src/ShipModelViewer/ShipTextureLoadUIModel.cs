using Marine.Battle.Model;
using UnityEngine;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// テクスチャロードUIのモデル
    /// </summary>
    public class ShipTextureLoadUIModel
    {
        /// <summary>
        /// バトルで使われている艦モデルコンポーネント
        /// </summary>
        public BattleShipModel BattleShipModel { get; set; } = default;
    }
}
