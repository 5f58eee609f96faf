/*
 * Scene controller for the ration list screen, named "SallyRation". Each lifecycle step forwards
 * to the presenter; awake and initialize signal completion right after, so the list is built
 * synchronously during initialize. The animation overrides only defer to the base class, and the
 * header shows the localized ration title.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine
{
    namespace Menu
    {
        namespace Sally
        {
            namespace Ration
            {
                /// <summary>
                /// 出撃前 レーション一覧画面
                /// </summary>
                public class RationManager : MenuSceneBase
                {
                    [SerializeField]
                    private RationPresenter rationPresenter;

                    public override string SceneName { get { return "SallyRation"; } }

                    // =====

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
                        // The base class runs first, then the presenter subscribes its release
                        // button.
                        rationPresenter.OnLoadCompleted();
                    }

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
                        MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SallyRation), false);
                    }
                }
            }
        }
    }
}
