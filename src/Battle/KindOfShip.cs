using Marine.Battle.Model;

namespace Marine.Battle
{
    //-------------------
    /// <summary>
    /// 艦種: the ship category numbers (ShipCategoryNames) under the names the cut-scene camera
    /// test switches on. Carrier is the light cruiser, the one category left after the others.
    /// </summary>
    //-------------------
    public static class KindOfShip
    {
        public const int BattleShip = (int)ShipCategoryNames.BB;
        public const int AirCarrier = (int)ShipCategoryNames.CV;
        public const int Cruiser = (int)ShipCategoryNames.CA;
        public const int Carrier = (int)ShipCategoryNames.CL;
        public const int Destoryer = (int)ShipCategoryNames.DD;
        public const int Submarine = (int)ShipCategoryNames.SS;
    }
}
