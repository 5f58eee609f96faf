/*
 * Holds timing values for the two result screens that can be set in the Unity Inspector, plus the
 * largest number of level-up effects on the second screen. The fields are serialized, so values
 * set on a scene or prefab replace the defaults written here. Each value is exposed through a
 * read-only property, so other components can read the timings but cannot change them.
 */
using UnityEngine;

namespace Marine.Battle.Result
{
    /// <summary>
    /// バトルリザルトがアニメーションするタイミング用
    /// </summary>
    public class BattleResultAnimationConfig : MonoBehaviour
    {
        // リザルト01 周りのアニメーションタイミング

        /// <summary>
        /// プレイヤー艦アイコンRoot
        /// </summary>
        [SerializeField]
        [Header("Result01 開始からプレイヤー艦アイコンアニメーション再生までの待機時間")]
        private float result01PlayerIconWait = 0.28f;

        /// <summary>
        /// 対戦相手艦アイコンRoot
        /// </summary>
        [SerializeField]
        [Header("Result01 開始からエネミー艦アイコンアニメーション再生までの待機時間")]
        private float result01EnemyIconWait = 0.28f;


        /// <summary>
        /// Delay between icon animations on the first result screen.
        /// </summary>
        [SerializeField]
        [Header("Result01 アイコンアニメーションのディレイ")]
        private float result01IconDelay = 0.03f;

        /// <summary>
        /// プレイヤー艦アイコン 死亡/GIVE UP アイコン表示
        /// </summary>
        [SerializeField]
        [Header("Result01 アニメーション終了から状態アイコンを出すまでのディレイ")]
        private float deadIconDelay = 0.34f;

        /// <summary>
        /// プレイヤー艦アイコン MVP アイコン表示
        /// </summary>
        [SerializeField]
        [Header("Result01 アニメーション終了からMVPアイコンを出すまでのディレイ")]
        private float mvpIconDelay = 1.08f;

        // リザルト02 周りのアニメーションタイミング

        /// <summary>
        ///  敵味方アイコンのタイムライン再生
        /// </summary>
        [SerializeField]
        [Header("Result02 開始からアイコンアニメーション再生までの待機時間")]
        private float result02Wait = 0.73f;

        /// <summary>
        /// Delay between one icon's animation and the next on the second result screen.
        /// </summary>
        [SerializeField]
        [Header("Result02 アイコン間のアニメーションディレイ")]
        private float result02IconDelay = 0.04f;

        /// <summary>
        /// Wait from the start of the second result screen until the level-up icon is shown.
        /// </summary>
        [SerializeField]
        [Header("Result02 開始からレベルアップアイコンを出すまでの待機時間")]
        private float result02CrewLevelUpWait = 1.35f;

        /// <summary>
        /// Delay used when showing the level-up icons.
        /// </summary>
        [SerializeField]
        [Header("Result02 レベルアップアイコンを出すディレイ")]
        private float result02CrewLevelUpDelay = 0.5f;

        /// <summary>
        /// EXPの表示
        /// </summary>
        [SerializeField]
        [Header("Result02 開始からEXP表示を出すまでの待機時間")]
        private float expWait = 0.6f;

        /// <summary>
        /// EXPの表示
        /// </summary>
        [SerializeField]
        [Header("Result02 EXP表示してからロールダウン開始までの待機時間")]
        private float result02ExpRollDownWait = 0.9f;

        // EXPの表示が0になるまでの時間
        [SerializeField]
        [Header("Result02 EXPロールダウンの時間")]
        private float result02ExpRollDownDuration = 2.5f;

        // 同時に再生されるレベルアップ演出の最大値
        [SerializeField]
        [Header("Result02 レベルアップ演出の最大の再生回数")]
        private int result02MaxLevelUpCount = 5;






        /// <summary>
        /// These getters only return the serialized fields; changing a value in the Inspector
        /// changes what callers read, with no check on its range.
        /// </summary>
        public float Result01PlayerIconWait
		{
			get
			{
				return result01PlayerIconWait;
			}
		}

		public float Result01EnemyIconWait
		{
			get
			{
				return result01EnemyIconWait;
			}
		}

		public float Result01IconDelay
		{
			get
			{
				return result01IconDelay;
			}
		}

		/// <summary>
		/// Wait from the start of the second screen until the EXP display appears.
		/// </summary>
		public float ExpWait
		{
			get
			{
				return expWait;
			}
		}

		public float DeadIconDelay
		{
			get
			{
				return deadIconDelay;
			}
		}

		public float MvpIconDelay
		{
			get
			{
				return mvpIconDelay;
			}
		}

		public float Result02Wait
		{
			get
			{
				return result02Wait;
			}
		}

		public float Result02IconDelay
		{
			get
			{
				return result02IconDelay;
			}
		}

		public float Result02CrewLevelUpWait
		{
			get
			{
				return result02CrewLevelUpWait;
			}
		}

		public float Result02CrewLevelUpDelay
		{
			get
			{
				return result02CrewLevelUpDelay;
			}
		}

		public float Result02ExpRollDownWait
		{
			get
			{
				return result02ExpRollDownWait;
			}
		}

		/// <summary>
		/// Length of the roll-down of the EXP display.
		/// </summary>
		public float Result02ExpRollDownDuration
		{
			get
			{
				return result02ExpRollDownDuration;
			}
		}

		/// <summary>
		/// The only integer setting here; it caps how many level-up effects play, and its default
		/// is 5.
		/// </summary>
		public int Result02MaxLevelUpCount
		{
			get
			{
				return result02MaxLevelUpCount;
			}
		}
    }
}
