/*
 * Read-only view of one ration recipe, built either from a network recipe record or, with no
 * record, from a shared static counter.
 */
using UnityEngine;

namespace Marine
{
    namespace Menu
    {
        public class RationModel
        {
            /// <summary>
            /// Shared by every parameterless construction and never reset here, so the ids keep
            /// rising across calls.
            /// </summary>
            public static int debugId = 0;
            /// <summary>
            /// Marks an empty ration slot; it is a mutable static field, not a constant.
            /// </summary>
            public static int EmptyRationId = 0;

            private int rationId;       // レシピID
            private string rationName;       // レシピ名
            private string description;			// レシピの効果詳細
            private int needFood;			// レシピの必要食料数

            private Sprite iconLarge; // ゲーム中の表示用画像

            public RationModel(VELBEVEX.Network.Common.RationRecipeData data)
            {
                this.rationId = data.Id;
                this.rationName = data.Name;
                this.description = data.Description;
                this.needFood = data.NeedFood;

                // Reads RationId, so rationId must be assigned above first; the icon is looked up
                // as a recipe item.
                this.iconLarge = ItemModel.GetIconData((int)ItemType.Recipe, this.RationId).Icon;
            }

            public RationModel()
            {
                // The first call gives id 1, name "レーション1", description "効果1" and NeedFood 1, and
                // the next call gives 2. IconLarge stays null on this path.
                debugId++;
                rationId = debugId;
                rationName = "レーション" + debugId;
                description = "効果" + debugId;
                needFood = debugId;
            }

            public int RationId { get { return rationId; } }
            public string RationName { get { return rationName; } }
            public string Description { get { return description; } }
            public int NeedFood { get { return needFood; } }
            public Sprite IconLarge { get { return iconLarge; } }
        }
    }
}
