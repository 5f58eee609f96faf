/*
 * Holds the inspector-assigned name text, quantity text and background image of a small reward
 * icon, each exposed read-only. RewardIconSmall writes the quantity through RewardNum.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// 報酬小アイコンView
		/// </summary>
		public class RewardIconSmallView : MonoBehaviour
		{
			/// <summary>
			/// 報酬の名前
			/// </summary>
			[SerializeField]
			private Text rewardName = null;
			public Text RewardName { get { return rewardName; } }

			/// <summary>
			/// 報酬の数
			/// </summary>
			[SerializeField]
			private Text rewardNum = null;
			public Text RewardNum { get { return rewardNum; } }

			/// <summary>
			/// 報酬の背景アイコン
			/// </summary>
			[SerializeField]
			private Image rewardBase = null;
			public Image RewardBase { get { return rewardBase; } }
		}
	}
}
