/*
 * Declares town ids, town-load and balloon callbacks, and a town id paired with its revival rate.
 */
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public enum TownType
    {
        UK = 1,
        Japan = 2,
        HomePort = 100,
    }

    public delegate void TownLoadDelegate();
	public delegate void BalloonAct(Vector3 pos, MaterialType materialType, int productionQuantity);

    public struct ReleasedTownInfo
    {
        public int TownId;
        public int RevivalRate;
    }
}
