namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// 艦名右にあるnull-(number)	のこと
    /// エフェクト名は「danger」「burn」「repair」だが、null-(number)から数値は参照できないため大体の割合しか表示しない。
    /// 戦艦のnull-1とnull-2	は肉眼で見ても位置が分からないのでコード確認できず
    ///
    /// 船のnullObjectの個数
    /// CAM         8個
    /// CCAM        6個
    /// AP          4個
    /// CDE, BDE, RDE   10個
    public enum NullObjectType
    {
        CAM, // カメラ
        CCAM, // 味方カメラ
        AP, // ダメージ煙
        CDE, // 'c'の炎の黒煙(ダメージ大)
        BDE, // 戦艦、突撃艦の炎の黒煙(ダメージ大)
        RDE, // 空母、潜水艦の炎の黒煙(ダメージ大)
    }

    /// <summary>
    /// Holds the index into NullTypeInfo.NullTypeInfoArray for the selected marker type, starting
    /// at 0.
    /// </summary>
    public class NullTypeButtonModel
    {
        public int CurrentNullTypeIndex { get; set; }

        /// <summary>
        /// Pairs a marker type with its button label; both are fixed once constructed.
        /// </summary>
        public class NullTypeInfo
        {
            public NullTypeInfo(string buttonText, NullObjectType type)
            {
                NullType = type;
                ButtonText = buttonText;
            }

            public NullObjectType NullType { get; private set; }

            public string ButtonText { get; private set; }
        }
    }
}
