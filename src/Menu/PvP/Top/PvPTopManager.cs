/*
 * Drives the PvP top menu scene through the MenuSceneBase steps and hands each step to
 * PvPTopPresenter. On initialization it decides whether cached PvP data can be reused, or fetches
 * it, then signals completion or error through the delegates it received. After the transition
 * animation it shows the PvP manual popup and lets the presenter continue from that popup's
 * callback.
 */
using UnityEngine;

namespace Marine.Menu.PvP.Top
{
    public class PvPTopManager : MenuSceneBase
    {
        [SerializeField]
        private PvPTopPresenter pvpTopPresenter = null;

        //操作されたScneの名前
        private string lastSceneName;

        public override string SceneName
        { get { return "PvPTop"; } }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            pvpTopPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            if (MenuManager.PreviousMenu != null)
            {
                lastSceneName = MenuManager.PreviousMenu.SceneName;
            }
            // Cached PvP data is cleared unless the previous scene was PvPRanking, PvPReward or
            // PvPConfirm. When PreviousMenu is null, lastSceneName keeps whatever an earlier
            // initialization left.
            if (!(lastSceneName == "PvPRanking" || lastSceneName == "PvPReward" || lastSceneName == "PvPConfirm"))
            {
                SingletonClass<PvPModelManager>.Instance.Clear();//初期化
            }
            if (!SingletonClass<PvPModelManager>.Instance.HasPvPInfo)
            {
                // On the fetch path the presenter gets true, so reward popups are checked after
                // the transition, and the enemy entries animate in. The cached path shows them
                // without animating.
                SingletonClass<PvPModelManager>.Instance.PvP(
                () =>
                {
                    pvpTopPresenter.OnInitialize(true);
                    pvpTopPresenter.ReloadAnime();
                    loadCompletedEvent();
                },
                () =>
                {
                    errorEvent();
                } );
            }
            else
            {
                pvpTopPresenter.OnInitialize();
                pvpTopPresenter.ShowEnemy();
                loadCompletedEvent();
            }
        }

        protected override void OnLoadCompleted()
        {
            pvpTopPresenter.OnLoadCompleted();
        }

        protected override void OnTransitionAnimeCompleted()
        {
            base.OnTransitionAnimeCompleted();

            PopupWindowManager.Manual(ManualType.PVP, () => 
            {
                pvpTopPresenter.OnTransitionAnimeCompleted();
            });
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.LocalWar), false);
        }
    }
}
