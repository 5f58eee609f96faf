/*
 * Drives the two-tab reward list, where index 0 holds the point-reward contents and index 1 the
 * ranking-reward contents. Both receive the player's rank and the rank bounds. Switching tabs
 * records the tab index and reloads that tab's current page.
 */
namespace Marine.Menu.PvP.Reward
{
	using UnityEngine;
	using UniRx;
	using VELBEVEX.Text;

	/// <summary>
	/// PVPrewardプレゼンター
	/// </summary>
	public class PvPRewardPresenter : RankingPresenterBase<ScrollItemBase, TabButton>
	{
		/// <summary>
		/// Point is 0 and Ranking is 1, the same indices the contents array uses.
		/// </summary>
		public enum DisplayType
		{
			Point,
			Ranking,
		}

		[SerializeField]
		private RankingContents[] contents = null;

		public override void OnAwake()
		{
			contents[0].Create(0);
			contents[1].Create(1);
			var rankId = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId;
			var minRankId = SingletonClass<PvPModelManager>.Instance.PvPModel.MinRank;
			var maxRankId = SingletonClass<PvPModelManager>.Instance.PvPModel.MaxRank;
			contents[0].SetRank(rankId, minRankId, maxRankId);
			contents[1].SetRank(rankId, minRankId, maxRankId);
		}

		public override void OnInitialize()
		{
			base.OnInitialize();
			SetTabObserver(ChangeContents, currentTabIndex);
			contents[0].SetObserver();
			contents[1].SetObserver();
		}

		public void Load(System.Action onComplete)
		{
			// Only the first tab's contents are loaded up front; the other tab reloads when
			// ChangeContents is called for it.
			contents[0].Reload(() => { onComplete.Invoke(); });
		}

		private void ChangeContents(int page, System.Action completedEvent)
		{
			currentTabIndex = page;
			contents[page].Reload(() => { completedEvent.Invoke(); });
		}
	}
}
