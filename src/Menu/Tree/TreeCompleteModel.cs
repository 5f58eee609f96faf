/*
 * Copies a battle result's completed-tree info into a read-only model: the country id, the
 * position pair, and the reward ship wrapped as a ShipMasterModel. TreeModel builds one only when
 * the result names a country id above zero.
 */
using VELBEVEX.Network;

namespace Marine.Menu.Tree
{
    public class TreeCompleteModel
    {
        public TreeCompleteModel(BattleTreeResult.ResponseBody.BasicData.CompletedInfoData data)
        {
            CountryId = data.CountryId;
            PosX = data.PosX;
            PosY = data.PosY;
            RewardShipMaster = new ShipMasterModel(data.RewardShip);
        }

        public int CountryId { get; private set; }

        public int PosX { get; private set; }

        public int PosY { get; private set; }

        public ShipMasterModel RewardShipMaster { get; private set; }
    }
}
