/*
 * Asset holding display data for parts: a name and icon per category, a name per type, and
 * background, frame and blank sprites per rarity, each looked up by array index. It is created
 * from the asset menu and filled in the inspector.
 */
using UnityEngine;

namespace Marine
{
    [CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/PartsResource")]
    public class PartsResource : ScriptableObject, IResourceCreater
    {
        [SerializeField]
        private int categoryNum;
        [SerializeField]
        private int typeNum;
        [SerializeField]
        private int rarityNum;

        /// <summary>
        /// These counts are serialized separately; nothing here ties them to the lengths of the
        /// arrays below.
        /// </summary>
        public int CategoryNum { get { return categoryNum; } }
        public int TypeNum { get { return typeNum; } }
        public int RarityNum { get { return rarityNum; } }

        [SerializeField]
        public Category[] categories;
        [SerializeField]
        public Type[] types;
        [SerializeField]
        private Rarity[] rarities;

        /// <summary>
        /// The argument is used directly as an array index, so a value outside 0 to length - 1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Category GetCategory(int category)
        {
            return categories[category];
        }

        /// <summary>
        /// An overload by parameter, not a replacement of object.GetType(); it returns the nested
        /// Type struct.
        /// </summary>
        public Type GetType(int type)
        {
            return types[type];
        }

        public Rarity GetRarity(int rarity)
        {
            return rarities[rarity];
        }

        [System.Serializable]
        public struct Category
        {
            public string Name;
            public Sprite Icon;
        }

        [System.Serializable]
        public struct Rarity
        {
            public Sprite IconSmallBg;
            public Sprite IconMiddleBg;
            public Sprite IconMiddleFrame;
            public Sprite IconMiddleBlank;
        }

        [System.Serializable]
        public struct Type
        {
            public string Name;
        }
    }
}
