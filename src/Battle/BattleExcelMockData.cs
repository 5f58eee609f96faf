/*
 * Bundles eight data sets into one ScriptableObject asset created from the Assets menu: stage
 * basics, both fleets' ship lists, the turn script, the result, rewards, and the crew-skill,
 * ship-skill and crew masters. Each private field is filled in through the Inspector and exposed
 * by a read-only property that returns that same reference.
 */
using UnityEngine;

namespace Marine.Battle
{
    //-------------------
    /// <summary>
    /// バトルシーン用Excelのモック用のAssetFile
    /// </summary>
    //-------------------
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleExcelMockData", fileName = "BattleExcelMockData", order = 9999)]
    public class BattleExcelMockData : ScriptableObject
    {
        /// <summary>
        /// Headers only label the Inspector; each property below returns the field of the matching
        /// name, one to one.
        /// </summary>
        [SerializeField, Header("基本情報")]
        private BattleStageExcelData stageExcelData;

        [SerializeField, Header("バトルに参加する自艦隊／敵艦隊の艦船データ")]
        private BattleShipListExcelData shipListExcelData;

        [SerializeField, Header("通常ターン台本情報")]
        private BattleScriptTurnListExcelData scriptTurnListExcelData;

        [SerializeField, Header("結果情報")]
        private BattleResultExcelData resultExcelData;

        [SerializeField, Header("通常報酬情報")]
        private BattleRewardListExcelData rewardListExcelData;

        [SerializeField, Header("技能マスター")]
        private BattleCrewSkillMasterData crewSkillMasterData;

        [SerializeField, Header("戦技マスター")]
        private BattleShipSkillMasterData shipSkillMasterData;

        [SerializeField, Header("クルーマスター")]
        private BattleCrewMasterData crewMasterData;

        /// <summary>
        /// The properties have no setters, so other code can read these data sets but cannot
        /// replace them on the asset.
        /// </summary>
        public BattleStageExcelData StageExcelData { get { return stageExcelData; } }

        public BattleShipListExcelData ShipListExcelData { get { return shipListExcelData; } }

        public BattleScriptTurnListExcelData ScriptTurnListExcelData { get { return scriptTurnListExcelData; } }

        public BattleResultExcelData ResultExcelData { get { return resultExcelData; } }

        public BattleRewardListExcelData RewardListExcelData { get { return rewardListExcelData; } }

        public BattleCrewSkillMasterData CrewSkillMasterData { get { return crewSkillMasterData; } }

        public BattleShipSkillMasterData ShipSkillMasterData { get { return shipSkillMasterData; } }

        public BattleCrewMasterData CrewMasterData { get { return crewMasterData; } }
    }
}
