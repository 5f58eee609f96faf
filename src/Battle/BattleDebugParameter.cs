/*
 * A ScriptableObject asset holding debug switches for battle: a mock data asset, whether battle
 * logic runs, and which cutscene camerawork to play. Each is exposed through a getter-only
 * property.
 */
using UnityEngine;

namespace Marine.Battle
{
    /// <summary>
    /// バトルで使用する、デバッグ用パラメーター
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleDebugParameter", fileName = "BattleDebugParameter", order = 11000)]
    public class BattleDebugParameter : ScriptableObject
    {
        /// <summary>
        /// This is an asset reference set in the inspector. If left unassigned, the property below
        /// returns null.
        /// </summary>
        [SerializeField, Header("台本用バトルモックExcelデータ（バトルロジックを使わない方）")]
		private BattleExcelMockData battleExcelMockData;    // 台本用バトルモックExcelデータ（バトルロジックを使わない方）
        [SerializeField, Header("バトルロジック計算を行うかどうか")]
		private bool isUseBattleLogic = true;               // バトルロジック計算を行うかどうか
        /// <summary>
        /// Per the header, 0 selects camerawork at random and any other number picks that
        /// camerawork. The default is 1, so random selection is off unless changed.
        /// </summary>
        [SerializeField, Header("バトルのカットシーンで再生するカメラワーク番号。0ならランダム")]
		private int cutSceneCameraworkNumber = 1;      // バトルのカットシーンで再生するカメラワーク番号。0ならランダム
        

        public bool IsUseBattleLogic
        {
            get { return isUseBattleLogic; }
        }

        public int CutSceneCameraworkNumber
        {
            get { return cutSceneCameraworkNumber; }
        }
        public BattleExcelMockData BattleExcelMockData
        {
            get { return battleExcelMockData; }
        }
    }
}
