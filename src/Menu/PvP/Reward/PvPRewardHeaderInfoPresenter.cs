namespace Marine.Menu.PvP.Reward
{
	using UnityEngine;

	/// <summary>
	/// PVPmvpヘッダー情報プレゼンター
	/// </summary>
	public class PvPRewardHeaderInfoPresenter : MonoBehaviour
	{
		[SerializeField]
		private PvPRewardHeaderInfoView view = null;

		/// <summary>
		/// 次条件設定
		/// </summary>
		/// <param name="displayType">Display type.</param>
		/// <param name="no">No.</param>
		public void SetNextCondition(PvPRewardPresenter.DisplayType displayType, int no)
		{
			this.view.SetNextCondition(displayType, no);
		}

		/// <summary>
		/// 情報を設定する
		/// </summary>
		/// <param name="displayType">Display type.</param> 
		/// <param name="rank">No.</param>
		public void SetInfo(PvPRewardPresenter.DisplayType displayType, int rank)
		{
			this.view.SetInfo(displayType, rank);
			// The detail line is cleared for any grade that is not the player's own, so only the
			// player's grade keeps its next-condition or ranking text.
			if (SingletonClass<PvPModelManager>.Instance.PvPModel.RankId != rank) { this.view.HideDetailInfo(); }
		}
	}
}
