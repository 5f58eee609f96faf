/*
 * Fills the reward screen header's text fields from a display type and a number. It picks
 * localized format strings by whether the type is the first enum value (point rewards) or the
 * other value (ranking rewards), and it can blank the detail line.
 */
namespace Marine.Menu.PvP.Reward
{
	using UnityEngine;
	using UnityEngine.UI;
	using VELBEVEX.Text;

	/// <summary>
	/// PVPmvpヘッダー情報ビュー
	/// </summary>
	public class PvPRewardHeaderInfoView : MonoBehaviour
	{
		[SerializeField]
		private Text grade = null;

		[SerializeField]
		private Text title = null;

		[SerializeField]
		private Text detailInfo = null;

		[SerializeField]
		private GameObject yourInfoArea = null;

		/// <summary>
		/// 次のランクのための条件を設定する
		/// </summary>
		/// <param name="displayType">Display type.</param>
		/// <param name="nextCondition">Next condition.</param>
		public void SetNextCondition(PvPRewardPresenter.DisplayType displayType, int nextCondition)
		{
			// Comparing the enum to 0 selects its first member, Point; any other value, such as
			// Ranking, gets the current-ranking text instead. In both cases the number is inserted
			// into the chosen format.
			detailInfo.text = displayType == 0 ?
				string.Format(TextManager.Get(PvP.NextRewardCondition), nextCondition) : string.Format(TextManager.Get(PvP.CurrentRanking), nextCondition);
		}

		/// <summary>
		/// 情報を設定する
		/// </summary>
		/// <param name="displayType">Display type.</param> 
		/// <param name="no">No.</param>
		public void SetInfo(PvPRewardPresenter.DisplayType displayType, int no)
		{
			this.title.text = displayType == 0 ? TextManager.Get(PvP.ArchivementReward) : TextManager.Get(PvP.RankingReward);
			this.grade.text = string.Format(TextManager.Get(PvP.GradeInTabIs), no);
		}

		public void HideDetailInfo()
		{
			// Clears only the detail line; the title and grade keep their text.
			this.detailInfo.text = string.Empty;
		}
	}
}
