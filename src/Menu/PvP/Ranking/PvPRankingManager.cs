/*
 * Loads the ranking scene. On awake it drops cached ranking data, fetches the around-me ranking
 * for the player's current rank, and only then initializes the presenter and reports loading as
 * complete. A failed fetch sends the player back to the PvPTop scene.
 */
using UnityEngine;

namespace Marine.Menu.PvP.Ranking
{
    public class PvPRankingManager : MenuSceneBase
	{
		[SerializeField] private PvPRankingPresenter pvpRankingPresenter = null;

		public override string SceneName
		{
			get { return "PvPRanking"; }
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			SingletonClass<PvPModelManager>.Instance.ClearRankingInfo();

			// PvPModelManager.PvPModel must already be loaded here, because its RankId selects
			// which ranking to fetch.
			int rankId = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId;
			SingletonClass<PvPModelManager>.Instance.PvPRankingInfo(rankId, PvPRankingInfoModel.DisplayType.AroundMe, () =>
			{
				pvpRankingPresenter.OnAwake();
				loadCompletedEvent();
			}, () =>
			 {
				 SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null,null, false, TransitionType.Loading);
			 });
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			loadCompletedEvent();
		}

		protected override void OnLoadCompleted()
		{
			pvpRankingPresenter.OnLoadCompleted();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.LocalWarRanking), false);
		}
	}
}
