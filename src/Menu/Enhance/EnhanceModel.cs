/*
 * Holds the enhance menu's shared state as a singleton: the target ship id, the chosen material
 * ship ids, the enhance type and a pending ship-edit id. Ids resolve to ShipModel objects through
 * GameModel.Instance.ShipModelList on every access. Release drops the lazily built sub-models, so
 * the next access creates fresh ones.
 */
using System.Collections.Generic;
using Marine.Menu.Enhance.Ship;

namespace Marine.Menu.Enhance
{
    public class EnhanceModel : SingletonClass<EnhanceModel>
    {
        public long EnhanceTargetId;
        private ShipEvolutionModel shipEvolutionModel;
        private ShipOverLimitModel shipOverLimitModel;

        public EnhanceModel()
        {
            MaterialList = new List<long>();
            shipEditTargetId = 0;
        }

        public EnhanceType EnhanceType { get; set; }

        /// <summary>
        /// Looked up on each access with no caching, so it follows the current contents of
        /// ShipModelList.
        /// </summary>
        public ShipModel SelectedShipModel { get { return GameModel.Instance.ShipModelList[EnhanceTargetId]; } }

        public ShipEvolutionModel ShipEvolutionModel
        {
            // Created on first access and kept until Release sets it back to null.
            get { return shipEvolutionModel = shipEvolutionModel ?? new ShipEvolutionModel(); }
        }

        public ShipOverLimitModel ShipOverLimitModel
        {
            get { return shipOverLimitModel = shipOverLimitModel ?? new ShipOverLimitModel(); }
        }

        public List<long> MaterialList { get; set; }

        public long shipEditTargetId { get; private set; }

        public void Release()
        {
            shipEvolutionModel = null;
            shipOverLimitModel = null;
            MaterialList.Clear();
        }

        /// <summary>
        /// Acts only while no target is set (0); it then takes the first key that ShipModelList
        /// yields. An empty list leaves the id at 0.
        /// </summary>
        public void SetTargetIdDummy()
        {
            if (EnhanceTargetId != 0)
                return;
            foreach (var id in GameModel.Instance.ShipModelList)
            {
                EnhanceTargetId = id.Key;
                break;
            }
        }

        public void ClearBeforeShipSelect()
        {
            EnhanceTargetId = 0;
            MaterialList.Clear();
        }

        public void ClearBeforeEnhance()
        {
            MaterialList.Clear();
        }

        public ShipModel GetMaterialShip(int index)
        {
            var id = MaterialList[index];
            return GameModel.Instance.ShipModelList[id];
        }

        public void SetShipEditId(long id)
        {
            shipEditTargetId = id;
        }

        /// <summary>
        /// Returns the pending id and resets it to 0, so a second call returns 0 until
        /// SetShipEditId runs again.
        /// </summary>
        public long GetAndClearSetShipEditId()
        {
            var value = shipEditTargetId;
            shipEditTargetId = 0;
            return value;
        }


    }
}
