/*
 * Wraps one reward entry from a quest-stage or tree-stage response, or plain item data, as an item
 * model that also records what kind of reward it is.
 */
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Sally {
    /// <summary>
    /// アイテムの報酬モデル
    /// </summary>
    public class RewardModel : ItemModel {
        public RewardType RewardType {
            get;
            private set;
        }

        public RewardModel(VELBEVEX.Network.QuestStageList.ResponseBody.BasicData.StageData.RewardData data) :base(data) {
            // The raw reward type number is cast straight to the enum; the ItemData constructor
            // leaves RewardType at the enum's default value.
            RewardType = (RewardType)data.RewardType;
        }

        /// <summary>
        /// ツリー用のコンストラクタ
        /// </summary>
        public RewardModel(VELBEVEX.Network.TreeStageList.ResponseBody.BasicData.StageData.RewardData data) : base(data) {
            RewardType = (RewardType)data.RewardType;
        }

        public RewardModel(ItemData data) : base(data) {
        }
    }
}
