/*
 * Material icon for the over-limit screen. SetData runs the base setup, then creates a ship mini
 * icon under Layer for the ship with the material's id.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{

    /// <summary>限界突破素材用アイコン</summary>
    public class ShipOverLimitMaterial : EnhanceOverLimitMaterial
    {
        #region SerializeField
        [SerializeField]
        private ShipIconMini iconPrefab;
        #endregion
        #region プロパティ
        /// <summary>
        /// icon is assigned only in SetData, so Icon is usable only after SetData has run.
        /// </summary>
        public override Transform Icon{ get{ return this.icon.transform;}}
        #endregion

        private ShipIconMini icon;

        public override void SetData( OverlimitMaterialModel model )
        {
            base.SetData( model );
            ShipModel shipModel = SingletonClass<GameModel>.Instance.ShipModelList[model.Id];
            this.icon = Instantiate<ShipIconMini>( this.iconPrefab, this.Layer, false );
            this.icon.Init( shipModel );
        }
    }
}
