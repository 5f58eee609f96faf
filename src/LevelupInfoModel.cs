/*
 * Holds the before and after values of a player level-up from the server and, when the level
 * actually rose, pushes the response into the player model. The previous fleet cost and story
 * stamina maximum are read from the player model first, so they keep the values it had before that
 * update.
 */
using UnityEngine;

namespace Marine
{
    /// <summary>
    /// レベルアップ情報のモデルクラス.
    /// </summary>
    public class LevelupInfoModel
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public LevelupInfoModel(VELBEVEX.Network.Common.LevelupInfoData data)
        {
            BeforeLevel = data.BeforeLevel;
            AfterLevel = data.AfterLevel;
            MaxFleetCost = data.MaxFleetCost;
            BeforeStamina = new StaminaModel(data.BeforeStamina, false);
            AfterStamina = new StaminaModel(data.AfterStamina, true);
            UpdateGrade = data.UpdateGrade;
            // Read before the Update call below so they reflect the player model as it was when
            // this object was built.
            PreviousFleetCost = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost;
            PreviousMaxStamina = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story).MaxValue;

            // Only a real level increase updates the player model; an equal or lower AfterLevel
            // leaves it untouched.
            if (IsOpenPopup) {
                SingletonClass<GameModel>.Instance.PlayerModel.Update(data);
            }
        }

        /// <summary>
        /// 変更前レベル.
        /// </summary>
        public int BeforeLevel { get; private set; }

        /// <summary>
        /// 変更後レベル.
        /// </summary>
        public int AfterLevel { get; private set; }

        /// <summary>
        /// 最大艦隊コスト.
        /// </summary>
        public int MaxFleetCost { get; private set; }

        /// <summary>
        /// 変更前スタミナ.
        /// </summary>
        public StaminaModel BeforeStamina { get; private set; }

        /// <summary>
        /// 変更後スタミナ.
        /// </summary>
        public StaminaModel AfterStamina { get; private set; }

        /// <summary>
        /// グレードキャップ解放up値.
        /// </summary>
        public int UpdateGrade { get; private set; }

        /// <summary>
        /// プレイヤーの、前の艦隊コスト.
        /// </summary>
        public int PreviousFleetCost { get; private set; }

        /// <summary>
        /// プレイヤーの、前の最大スタミナ値.
        /// </summary>
        public int PreviousMaxStamina { get; private set; }

        /// <summary>
        /// ポップアップを表示する必要があるか.
        /// </summary>
        /// <returns><c>true</c>, 表示する場合, <c>false</c>表示しない場合.</returns>
        public bool IsOpenPopup { get { return AfterLevel > BeforeLevel; } }
    }
}
