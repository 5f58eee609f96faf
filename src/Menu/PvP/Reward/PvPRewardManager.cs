/*
 * Runs the reward-list menu scene. On awake it clears the stored reward info and requests point
 * rewards for the player's current rank. It then hands each lifecycle step to the reward presenter
 * and sets the header title.
 */
namespace Marine.Menu.PvP.Reward
{
	using UnityEngine;

	/// <summary>
	/// PvPrewardマネージャー
	/// </summary>
	public class PvPRewardManager : MenuSceneBase
	{
		[SerializeField]
		private PvPRewardPresenter pvpRewardPresenter = null;

		public override string SceneName
		{
			get
			{
				return "PvPReward"; 
			}
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			SingletonClass<PvPModelManager>.Instance.ClearRewardInfo();
			var rankId = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId;
			SingletonClass<PvPModelManager>.Instance.PvPPointReward(
				rankId,
				() => {
					// The presenter builds its pages only after the request succeeds, and the
					// scene is reported loaded only after that.
					pvpRewardPresenter.OnAwake();
					loadCompletedEvent.Invoke();
				},
				() => {
					// On failure the completion callback is never invoked; the menu switches back
					// to the PvP top scene with a loading transition instead.
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null, null, false, TransitionType.Loading);
			});
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			pvpRewardPresenter.Load(() => {
				// Completion is signalled before the presenter's OnInitialize attaches the tab and
				// swipe observers.
				loadCompletedEvent.Invoke();
				pvpRewardPresenter.OnInitialize();
			});
		}

		protected override void OnLoadCompleted()
		{
			pvpRewardPresenter.OnLoadCompleted();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.RewardList), false);
		}
	}
}
