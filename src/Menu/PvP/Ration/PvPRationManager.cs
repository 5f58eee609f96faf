/*
 * Scene controller for the PvP ration screen. It forwards each load stage to PvPRationPresenter,
 * signals completion right after each call, and sets the header title.
 */
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Ration
{
    public class PvPRationManager : MenuSceneBase
    {
        [SerializeField] private PvPRationPresenter rationPresenter;

        public override string SceneName { get { return "PvPRation"; } }

        /// <summary>
        /// Completion is signalled as soon as the presenter returns, and errorEvent goes unused, so
        /// neither load stage reports an error.
        /// </summary>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            rationPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            rationPresenter.OnInitialize();
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            base.OnLoadCompleted();
            rationPresenter.OnLoadCompleted();
        }

        /// <summary>
        /// Both animation hooks only defer to the base scene behaviour.
        /// </summary>
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SallyRation), false);
        }
    }
}
