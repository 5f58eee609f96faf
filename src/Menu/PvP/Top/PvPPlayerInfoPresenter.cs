/*
 * Fills the PvP top screen's player panel from a model. It passes the duration, rank and
 * next-point values to the view and spawns two number displays under the view's anchor transforms.
 */
namespace Marine.Menu.PvP.Top
{
	using UnityEngine;

	public class PvPPlayerInfoPresenter : MonoBehaviour
	{
		[SerializeField]
		private PvPPlayerInfoView view = null;

		[SerializeField]
		private DesignNumber designNumberWinCountPrefab = null;

		[SerializeField]
		private DesignNumber designNumberRankingPointPrefab = null;

		[SerializeField]
		private RankingSymbolPresenter rankingSymbolPrefab = null;

		private DesignNumber designNumberWinCount = null;
		private DesignNumber designNumberRankingPoint = null;

		public void SetPlayerData(PvPModel model)
		{
			// The number displays are created on the first call and reused after that, so later
			// calls only update their values.
			designNumberWinCount = designNumberWinCount ?? Instantiate(designNumberWinCountPrefab, view.WinCountBase, false);
			designNumberRankingPoint = designNumberRankingPoint ?? Instantiate(designNumberRankingPointPrefab, view.RankingPointBase, false);
			view.SetDuration(model.StartTime, model.Endtime);
			view.SetRankingPoint(model.RankId, model.Ranking);
			designNumberWinCount.SetNo(model.ConsecutiveWinCount);
			designNumberRankingPoint.SetNo(model.RankingPoint);
			view.SetNextRewardCondition(model.NextRankingPoint);
		}

		private void OnDestroy()
		{
			// The spawned number objects belong to this component and are destroyed along with it.
			if (designNumberWinCount != null) { Destroy(designNumberWinCount.gameObject); }
			if (designNumberRankingPoint != null) { Destroy(designNumberRankingPoint.gameObject); }
		}
	}
}
