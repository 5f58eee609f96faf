/*
 * A ScriptableObject asset holding general battle settings: formation layouts, fleet start
 * positions and speeds for each encounter type, first-attack camera positions, and the delays and
 * durations that pace each battle phase. Two [Serializable] helper classes in this file,
 * ShipFormationPosition and FleetPositionAndSpeed, let Unity store nested structured data as
 * inspector-editable arrays and lists. Every value is read through a getter-only property. The
 * array and list properties hand out the asset's own collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Battle
{
    /// <summary>
    /// バトルで使用する、汎用的なパラメーター
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleParameter", fileName = "BattleParameter", order = 9999)]
    public class BattleParameter : ScriptableObject
    {
		/// <summary>
		/// Per the header, the elements follow a fixed formation order of five entries. Code that
		/// indexes this array depends on that order being kept in the asset.
		/// </summary>
		[SerializeField, Header("陣形ごとのポジション 複縦陣、単横陣、輪形陣、梯形陣、単縦陣")]
		private ShipFormationPosition[] formationPositionArray;
		/// <summary>
		/// There is one entry per encounter method, and each holds its own speeds and the enemy
		/// fleet's start pose.
		/// </summary>
		[SerializeField, Header("会敵方法ごとの両艦隊の初期位置と移動速度")]
		private List<FleetPositionAndSpeed> fleetPositionAndSpeedList;
		/// <summary>
		/// The player-side and enemy-side camera positions are kept as two parallel arrays.
		/// </summary>
		[SerializeField, Header("先制攻撃フェーズでの自艦隊を写すカメラ位置")]
		private Vector3[] firstAttackPlayerCameraPosArray;   // 先制攻撃フェーズでの自艦隊を写すカメラ位置
		[SerializeField, Header("先制攻撃フェーズでの敵艦隊を写すカメラ位置")]
		private Vector3[] firstAttackEnemyCameraPosArray;    // 先制攻撃フェーズでの敵艦隊を写すカメラ位置

		[SerializeField, Range(0, 5), Header("エントリーフェーズで旗艦スキルが表示される間隔")]
		private float delayBeforeFriendMainShipSkillUI = 0.5f; // エントリーフェーズで旗艦スキルが表示される間隔

		/// <summary>
		/// Space(45) opens the phase-timing group in the inspector. The first turn has its own,
		/// longer default wait (4.5 s) than later turns (2.0 s).
		/// </summary>
		[SerializeField, Space(45), Range(0.5f, 5), Header("バトルフェーズで次のステップに行くまでの待ち時間")]
		private float delayOfBattlePhasePlayNext = 1.5f;
		[SerializeField, Range(0, 10), Header("バトルフェーズで最初のターン切り替わり時に待つ秒数")]
		private float delayOfBattlePhaseFirstTurn = 4.5f;
		[SerializeField, Range(0, 5), Header("バトルフェーズでターン切り替わり時に待つ秒数")]
		private float delayOfBattlePhaseNextTurn = 2.0f;

		[SerializeField, Range(0.1f, 3), Header("先制攻撃フェーズでそれぞれの攻撃の間のディレイ")]
		private float delayOfFirstAttackPhaseBetweenEachAttack = 0.2f;
		[SerializeField, Range(0.1f, 5), Header("先制攻撃フェーズで攻撃と受け側の間のディレイ")]
		private float delayOfFirstAttackBetweenAttackAndReceive = 2f;
		[SerializeField, Range(0.1f, 8), Header("先制攻撃フェーズと砲雷撃戦の間のディレイ")]
		private float delayAfterFirstAttackReceive = 4f;
		/// <summary>
		/// These three values cover the move from SD battle into a cutscene: delay before the
		/// target arrow, delay before the fade, then a fade time that the header says applies to
		/// both fade out and fade in.
		/// </summary>
		[SerializeField, Range(0.05f, 3), Header("SDバトルからカットシーンに入る時、矢印を表示する前のディレイ")]
		private float delayBeforeTargetArrowCutScene = 0.5f;
		[SerializeField, Range(0.05f, 2), Header("SDバトルからカットシーンに入るときのフェードアウト前のディレイ")]
		private float delayBeforeFadeCutScene = 0.6f;
		[SerializeField, Range(0.05f, 1), Header("SDバトルからカットシーンに入る時のフェード時間(Out/In)")]
		private float durationOfFadeToCutScene = 0.3f;

		[SerializeField, Range(0.05f, 10), Header("SDバトル離脱フェーズの時間")]
		private float durationOfEscapePhase = 5f;


		/// <summary>
		/// When this is unchecked, cutscene camerawork is not meant to be driven by an Animator,
		/// per the header.
		/// </summary>
		[SerializeField, Header("カットシーンのカメラワークにAnimatorを使う場合はチェック")]
		private bool isCutSceneCameraWorkByAnimator = true;

		/// <summary>
		/// These two post-cutscene camera values have no Range attribute, so the inspector does not
		/// bound them.
		/// </summary>
		[SerializeField, Header("カットシーン後の対象艦へのカメラフォーカスDuration")]
		private float durationOfCameraFocusToTarget = 0.5f;
		[SerializeField, Header("カットシーン後もしくは沈没時のカメラフォーカスで、次ステップまでに待つ秒数")]
		private float delayAdjustmentWhenCutSceneOrSank = 3f;

		/// <summary>
		/// Fleet speeds also exist inside each FleetPositionAndSpeed entry, with a lower minimum of
		/// 0.02. These top-level values are separate fields, and nothing in this class links the
		/// two.
		/// </summary>
		[SerializeField, Space(45), Range(0.1f, 5), Header("自艦隊の移動速度")]
		private float playerShipsSpeed = 2.0f;      // 自艦隊の移動速度
        [SerializeField, Range(0.1f, 5), Header("敵艦隊の移動速度")]
		private float enemyShipsSpeed = 2.0f;       // 敵艦隊の移動速度

        /// <summary>
        /// エントリーフェーズで旗艦スキルが表示される間隔
        /// </summary>
        public float DelayBeforeFriendMainShipSkillUI
        {
            get { return delayBeforeFriendMainShipSkillUI; }
        }

        /// <summary>
        /// バトルフェーズで次のステップに行くまでの待ち時間
        /// </summary>
        public float DelayOfBattlePhasePlayNext
        {
            get { return delayOfBattlePhasePlayNext; }
        }
        /// <summary>
        /// バトルフェーズで最初のターン切り替わり時に待つ秒数
        /// </summary>
        public float DelayOfBattlePhaseFirstTurn
        {
            get { return delayOfBattlePhaseFirstTurn; }
        }
        /// <summary>
        /// バトルフェーズでターン切り替わり時に待つ秒数
        /// </summary>
        public float DelayOfBattlePhaseNextTurn
        {
            get { return delayOfBattlePhaseNextTurn; }
        }
        /// <summary>
        /// 先制攻撃フェーズでそれぞれの攻撃の間のディレイ
        /// </summary>
        public float DelayOfFirstAttackPhaseBetweenEachAttack
        {
            get { return delayOfFirstAttackPhaseBetweenEachAttack; }
        }

        /// <summary>
        /// 先制攻撃フェーズで攻撃と受け側の間のディレイ
        /// </summary>
        public float DelayOfFirstAttackBetweenAttackAndReceive
        {
            get { return delayOfFirstAttackBetweenAttackAndReceive; }
        }

        /// <summary>
        /// 先制攻撃フェーズと砲雷撃戦の間のディレイ
        /// </summary>
        public float DelayAfterFirstAttackReceive
        {
            get { return delayAfterFirstAttackReceive; }
        }


        /// <summary>
        /// SDバトルからカットシーンに入る時、矢印を表示する前のディレイ
        /// </summary>
        public float DelayBeforeTargetArrowCutScene
        {
            get { return delayBeforeTargetArrowCutScene; }
        }
        /// <summary>
        /// SDバトルからカットシーンに入るときのフェードアウト前のディレイ
        /// </summary>
        public float DelayBeforeFadeCutScene
        {
            get { return delayBeforeFadeCutScene; }
        }

        /// <summary>
        /// SDバトルからカットシーンに入る時のフェード時間(Out/In)
        /// </summary>
        public float DurationOfFadeToCutScene
        {
            get { return durationOfFadeToCutScene; }
        }

        /// <summary>
        /// SDバトル離脱フェーズの時間
        /// </summary>
        public float DurationOfEscapePhase
        {
            get { return durationOfEscapePhase; }
        }

        public bool IsCutSceneCameraWorkByAnimator
        {
            get { return isCutSceneCameraWorkByAnimator; }
        }

        public float DurationOfCameraFocusToTarget
        {
            get { return durationOfCameraFocusToTarget; }
        }

        public float DelayAdjustmentWhenCutSceneOrSank
        {
            get { return delayAdjustmentWhenCutSceneOrSank; }
        }

        /// <summary>
        /// Arrays and List are reference types, so these properties return the asset's own
        /// collections. Writing into an element changes the loaded asset for every reader.
        /// </summary>
        public ShipFormationPosition[] FormationPositionArray
        {
            get { return formationPositionArray; }
        }

        public float PlayerShipsSpeed
        {
            get { return playerShipsSpeed; }
        }
        public float EnemyShipsSpeed
        {
            get { return enemyShipsSpeed; }
        }
        public List<FleetPositionAndSpeed> FleetPositionAndSpeedList
        {
            get { return fleetPositionAndSpeedList; }
        }
        public Vector3[] FirstAttackPlayerCameraPosArray
        {
            get { return firstAttackPlayerCameraPosArray; }
        }
        public Vector3[] FirstAttackEnemyCameraPosArray
        {
            get { return firstAttackEnemyCameraPosArray; }
        }
	}

	/// <summary>
	/// 陣形ごとのポジション
	/// </summary>
	[Serializable]
	public class ShipFormationPosition
	{
		/// <summary>
		/// Per the header, this holds local positions within the fleet from the flagship through
		/// the sixth ship, one Vector3 per ship in that order.
		/// </summary>
		[SerializeField, Header("旗艦～６番艦までの、艦隊内でのLocalPosition")]
		private Vector3[] shipPositionArray;

		public Vector3[] ShipPositionArray
		{
			get { return shipPositionArray; }
		}
	}

	/// <summary>
	/// 艦隊の移動速度
	/// </summary>
	[Serializable]
	public class FleetPositionAndSpeed
	{
		/// <summary>
		/// These speeds allow a lower minimum (0.02) than the top-level fleet speeds in
		/// BattleParameter (0.1).
		/// </summary>
		[SerializeField, Range(0.02f, 5), Header("自艦隊の移動速度")]
		private float playerShipsSpeed = 2.0f;      // 自艦隊の移動速度
		[SerializeField, Range(0.02f, 5), Header("敵艦隊の移動速度")]
		private float enemyShipsSpeed = 2.0f;       // 敵艦隊の移動速度

		/// <summary>
		/// The default enemy start position is (140, 0, 35). The rotation below is stored as a
		/// Vector3 of angles, not a Quaternion, and defaults to zero.
		/// </summary>
		[SerializeField, Header("SDバトル開始時の敵艦隊の位置")]
		private Vector3 enemyShipsPositionWhenSDBattleStart = new Vector3(140f,0f,35f);       // SDバトル開始時の敵艦隊の位置
		[SerializeField, Header("SDバトル開始時の敵艦隊の角度")]
		private Vector3 enemyShipsRotationWhenSDBattleStart = new Vector3(0,0,0);       // SDバトル開始時の敵艦隊の角度

		public float PlayerShipsSpeed
		{
			get { return playerShipsSpeed; }
		}

		public float EnemyShipsSpeed
		{
			get { return enemyShipsSpeed; }
		}

		public Vector3 EnemyShipsPositionWhenSDBattleStart
		{
			get { return enemyShipsPositionWhenSDBattleStart; }
		}
		public Vector3 EnemyShipsRotationWhenSDBattleStart
		{
			get { return enemyShipsRotationWhenSDBattleStart; }
		}
	}
}
