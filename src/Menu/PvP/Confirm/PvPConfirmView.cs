/*
 * Holds the serialized UI references for the PvP confirm screen and exposes them read-only to the
 * presenter, which wires all behavior; its only logic is the food display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPConfirmView : MonoBehaviour
	{
		[SerializeField]
		private CommonButton okButton;
		public CommonButton OkButton { get { return okButton; } }

		[SerializeField]
		private Button editButton;
		public Button EditButton { get { return editButton; } }

		[SerializeField]
		private PvPPlayerFleetInfoPresenter myFleetInfo;
		public PvPPlayerFleetInfoPresenter MyFleetInfo { get { return myFleetInfo; } }

		[SerializeField]
		private PvPFleetInfoPresenterBase enemyFleetInfo;
		public PvPFleetInfoPresenterBase EnemyFleetInfo { get { return enemyFleetInfo; } }

		[SerializeField]
		private RectTransform rationBase;
		public RectTransform RationBase { get { return rationBase; } }

		[SerializeField]
		private PvPPEnemyRankPresenter enemyRank;
		public PvPPEnemyRankPresenter EnemyRank { get { return enemyRank; } }

		[SerializeField]
		private Text maxFood;

		[SerializeField]
		private Text needFood;

		[SerializeField]
		private PvPStaminaView staminaView;
		public PvPStaminaView StaminaView { get { return staminaView; } }

		public void SetFood(int need, int quantity)
		{
			// Need turns red when it exceeds stock, and a positive need gets a minus sign. For
			// example, need 120 and stock 100 shows "-120" in red beside "100", while need 0 shows
			// "0".
			needFood.color = need > quantity ? Color.red : Color.white;
			string plus = need > 0 ? "-" : string.Empty;
			needFood.text = string.Format("{0}{1}", plus, need);
			maxFood.text = string.Format("{0}", quantity);
		}
	}
}
