/*
 * Scene controller for the competition top screen. Initialization loads the competition for the
 * current CompetitionId, and only then initializes the presenter and reports completion. After the
 * transition animation, the competition manual popup is shown, and the presenter's own completion
 * step runs when it closes.
 */
using UnityEngine;
using VELBEVEX;
using VELBEVEX.Sound;
using Marine.Menu.Sally;
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu.Competition {
    /// <summary>
    /// 討伐イベントのマネージャー
    /// </summary>
    public class CompetitionTopManager : MenuSceneBase {
        [SerializeField]
        private CompetitionTopPresenter topPresenter = default;

        public override string SceneName => "CompetitionTop";

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent) {
            
            // Without a server connection LoadCompetition calls neither callback, so completion is
            // never reported.
            SingletonClass<CompetitionModelManager>.Instance.LoadCompetition(
                onSuccess: () => {
                    topPresenter.Initialize(false);
                    loadCompletedEvent();
                },
                onError: (ex) => {
                    // Failure is reported to the scene loader first. Only errors of level Others
                    // then show the message and reload the event list, going to EventSelect from
                    // its first callback or Home from its second.
                    errorEvent();
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message, () => {
                            SingletonClass<EventModelManager>.Instance.LoadEvent(
                                () => {
                                    MenuManager.Instance.ChangeScene("EventSelect");
                                },
                                () => {
                                    MenuManager.Instance.ChangeScene("Home");
                                }
                            );
                        });
                    }
                });
        }

        protected override void OnLoadCompleted()
        {
            topPresenter.OnLoadCompleted();
        }

        // 遷移完了後にマニュアルを表示させる
        protected override void OnTransitionAnimeCompleted()
        {
            PopupWindowManager.Manual(ManualType.Competition, () => {
                topPresenter.OnTransitionAnimeCompleted();
            });
        }

        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.CompetitionEvent));
        }
    }
}
