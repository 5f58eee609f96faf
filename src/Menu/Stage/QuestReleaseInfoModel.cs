/*
 * Holds what a finished quest unlocked, copied from a network response, and lets the menu ask
 * which release effects to play. The response's State and DifficultyId integers are cast straight
 * to the enums, so their numbering must match the values the server sends. SeaPresenter treats a
 * zero town id or zero tree rarity as nothing of that kind having been released.
 */
using UnityEngine;

namespace Marine.Menu.Stage
{
    /// <summary>解放情報 (クエスト報酬通知)</summary>
    public class QuestReleaseInfoModel
    {
        /// <summary>種類</summary>
        public ReleasedType ReleasedType { get; private set; }

        /// <summary>解放された国の基準のタウンID</summary>
        public int ReleasedTownId { get; private set; }

        /// <summary>解放された木のレア度</summary>
        public int ReleasedTreeRarity { get; private set; }

        /// <summary>難易度解放されたか</summary>
        public int ReleasedDifficultySedId { get; private set; }
        public Sea.AreaDifficulty ReleasedDifficulty { get; private set; }

        /// <summary>新しい海域が解放された報酬（海域マップ演出 + 海域ボタン演出 + 地方演出）</summary>
        public bool IsSeaReleased { get { return ReleasedType == ReleasedType.Sea; } }

        /// <summary>新しい地方が解放された報酬（海域ボタン演出 + 地方演出）</summary>
        public bool IsAreaReleased { get { return ReleasedType == ReleasedType.Sea || ReleasedType == ReleasedType.Area || ReleasedType == ReleasedType.Difficulty;} }

        public QuestReleaseInfoModel(VELBEVEX.Network.Quest.ResponseBody.BasicData.ReleasedInfoData data)
        {
            // Plain casts: an integer with no matching enum member is still stored as is.
            ReleasedType = (ReleasedType)data.State;
            ReleasedTownId = data.TownId;
            ReleasedTreeRarity = data.TreeRarity;
            ReleasedDifficultySedId = data.DifficultySeaId;
            ReleasedDifficulty = (Marine.Menu.Stage.Sea.AreaDifficulty)data.DifficultyId;
        }

        public QuestReleaseInfoModel()
        {
            ReleasedType = ReleasedType.None;
            ReleasedTownId = 0;
            ReleasedTreeRarity = 0;
        }

        /// <summary>
        /// Resets the type, town id and tree rarity to the values the parameterless constructor
        /// sets, so IsSeaReleased and IsAreaReleased become false.
        /// </summary>
        public void Finish()
        {
            ReleasedType = ReleasedType.None;
            ReleasedTownId = 0;
            ReleasedTreeRarity = 0;
        }
    }
}
