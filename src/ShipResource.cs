/*
 * Asset holding display data for ships: a name and small, middle and large icons per category, and
 * frame, background and blank sprites per rarity. Values are set in the inspector and read by
 * index through GetCategory and GetRarity.
 */
using UnityEngine;

namespace Marine
{
    [CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/ShipResource")]
    public class ShipResource : ScriptableObject, IResourceCreater
    {
        [SerializeField]
        private int categoryNum;
        /// <summary>
        /// Serialized on its own and not checked against the length of categories.
        /// </summary>
        public int CategoryNum { get { return categoryNum; } }

        [SerializeField]
        private int rarityNum;
        public int RarityNum { get { return rarityNum; } }

        [SerializeField]
        private Category[] categories;
        [SerializeField]
        private Rarity[] rarities;

        /// <summary>
        /// The index goes straight into the array, so a value outside 0 to length - 1 throws
        /// IndexOutOfRangeException; GetRarity behaves the same way.
        /// </summary>
        public Category GetCategory(int category)
        {
            return categories[category];
        }

        public Rarity GetRarity(int rarity)
        {
            return rarities[rarity];
        }

        [System.Serializable]
        public struct Category
        {
            [SerializeField]
            public string Name;
            [SerializeField]
            public Sprite IconSmall;
            [SerializeField]
            public Sprite IconMiddle;
            [SerializeField]
            public Sprite IconLarge;
        }

        [System.Serializable]
        public struct Rarity
        {
            public Sprite IconSmallFrame;
            public Sprite IconMiddleBg;
            public Sprite IconMiddleFrame;
            public Sprite IconLargeBg;
            public Sprite IconLargeFrame;
            public Sprite IconMiddleBlank;
            public Sprite IconLargeBlank;
        }
    }
}
