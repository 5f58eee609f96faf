/*
 * Scene entry for the pass purchase menu. Awake finishes at once after waking the presenter.
 * Initialization waits for the pass-info request, so the presenter only builds its UI once the
 * model holds player and pass data; only then is the scene reported as loaded.
 */
using UnityEngine;
using UniRx;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassManager : MenuSceneBase
    {
        [SerializeField] private PurchasePassPresenter presenter;
        public override string SceneName { get { return "PurchasePass"; } }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            //Presenter・ModelのAwake
            presenter.OnAwake();

            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<PassModel>.Instance.LoadPassInfo(() =>
            {
                presenter.OnInitialize();
                loadCompletedEvent();
            }, (ex) =>
            {
                // Errors other than level Others report the scene error immediately. Level Others
                // first shows a network-error popup and reports only after it is dismissed.
                if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                {
                    //クリティカル判定なので、シーンも遷移させる
                    errorEvent();
                }
                else
                {
                    PopupWindowManager.NetworkError(ex.Message, () =>
                    {
                        errorEvent();
                    });
                }
            });
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.VipPurchase), false);
        }
    }

}
