/*
 * Presenter for the ship over-limit screen. It supplies the ship material prefab and animation
 * name to the base class and checks chosen materials against a rarity threshold.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
    /// <summary>インスタンスの限界突破画面にてMVPのPresenterにあたる処理</summary>
    public class ShipOverLimit : EnhanceOverLimitBase
    {
        #region SerializeField
        [SerializeField]
        private ShipOverLimitMaterial materialPrefab;
        #endregion

        #region プロパティ
        public override EnhanceType MyEnhanceType{get{ return EnhanceType.ShipOverLimit;}}
        protected override EnhanceOverLimitMaterial MaterialPrefab{get{ return this.materialPrefab;}}
        protected override string EnhanceAnimeName{get{ return "AnimeShipOverlimit";}}
        #endregion

        #region Override
        /// <summary>限界突破素材に指定のレアリティが存在するかチェック</summary>
        protected override bool CheckHighRarityMaterial(int high,long[] materialList)
        {
            ShipModel model = null;
            foreach(var modelId in materialList)
            {
                // Returns true at the first material id found in GameModel with Rarity at or above
                // high. Unknown ids are skipped and an empty array gives false. For example, with
                // high 5 and rarities 3 then 5, it returns true on the second.
                if(SingletonClass<GameModel>.Instance.ShipModelList.TryGetValue(modelId , out model) && model.Rarity >= high)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
