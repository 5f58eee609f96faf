/*
 * Runs the facility expansion scene. It takes the facility selected on the home port screen when
 * that screen is active, or on the town screen otherwise. It fills the view, material board and
 * result list from that facility, then drives expansion and shortcut from two buttons.
 * OnLoadCompleted and every handler read facilityModel, which OnInitialize sets. While the
 * facility is expanding and the tutorial has ended, a per-frame stream updates the countdown and
 * gauge, and it returns to the previous menu once time runs out.
 */
using UnityEngine;

namespace Marine.Menu.Home.Port.Expansion
{
    using UniRx;
    using UniRx.Triggers;

    public class ExpansionManager : MenuSceneBase
    {
        public const int NeedTicketNum = 1;

        public override string SceneName { get { return "TownExpansion"; } }

        [SerializeField]
        ExpansionView view = null;

        [SerializeField]
        MaterialBoard materialBoard = null;

        [SerializeField]
        ExpansionResultPresenter resultParameter = null;

        [SerializeField]
        ExpansionPopupPresenter expansionPopupPresenter = null;

        /// <summary>
        /// Set once in OnInitialize and shared by the icon load callback, the button handlers and
        /// the countdown stream.
        /// </summary>
        FacilityModel facilityModel = null;

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            var playerModel = SingletonClass<GameModel>.Instance.PlayerModel;

            if (SingletonClass<HomePortModel>.Instance.IsActive)
            {
                //拠点画面のエリア選択情報を使用して、施設を取得する
                facilityModel = SingletonClass<HomePortModel>.Instance.SelectedFacilityModel;
            }
            else
            {
                //町画面のエリア選択情報を使用して、拠点を取得する
                facilityModel = SingletonClass<TownModel>.Instance.SelectedFacilityModel;
            }

            //対象施設のデータを反映
            HomePortResourceLoader.LoadTownFacilityIcon(facilityModel, true, asset =>
            {
                // The popup presenter is initialized only in this load callback, so it may still
                // be uninitialized when loadCompletedEvent fires below; AddTo(this) disposes the
                // load subscription when this component's GameObject is destroyed.
                view.FacilityIconImage.sprite = asset;
                view.FacilityIconImage.SetNativeSize();
                expansionPopupPresenter.Initialize(facilityModel);
            })
            .AddTo(this);
            view.FacilityNameText.text = facilityModel.Name;
            view.SetVipIconEnable(SingletonClass<HomePortModel>.Instance.IsVipShortcut);

            // 未拡張
            if (facilityModel.State == FacilityModel.FacilityState.Normal)
            {
                // A facility that is not yet expanding shows the full build time from
                // CompleteSeconds with a full gauge; 3600 seconds becomes a one-hour span before
                // formatting.
                var ts = System.TimeSpan.FromSeconds(facilityModel.Rebuild.CompleteSeconds);
                view.ExpandingGuageImage.fillAmount = 1.0f;
                view.CompleteTimerText.text = FacilityModel.GetExpantionTime(ts);
            }
            // 拡張中
            else
            {
                // An expanding facility shows its remaining time, and the gauge is left to the
                // countdown stream, which only runs after the tutorial.
                var ts = facilityModel.Rebuild.GetCompleteTimeSpan();
                view.CompleteTimerText.text = FacilityModel.GetExpantionTime(ts);
            }

            //拡張素材
            UpdateMaterial();

            // The result list is built once here from the facility's release contents and is not
            // rebuilt elsewhere in this class.
            resultParameter.InstantiateParameter(facilityModel);

            // Signals completion synchronously, without waiting for the icon load above.
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            // Both buttons first check materials; when any are missing, the lack popup opens with
            // the missing list, and on close the material board is rebuilt to show current
            // amounts.
            view.ShortcutButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                if (facilityModel.HasMaterialsToExpand() == false)
                {
                    var items = facilityModel.GetLackMaterialList();
                    expansionPopupPresenter.OpenLackMaterialPopup(items, () => UpdateMaterial());
                }
                else
                {
                    // With enough materials, the shortcut path opens two popups in sequence:
                    // confirming the material use, then the shortcut popup, whose completion
                    // returns to the previous menu.
                    expansionPopupPresenter.OpenConfirmConsumeMaterialPopupForShortcut(
                       () =>
                       {
                           expansionPopupPresenter.OpenShortcutPopup(() =>
                           {
                               //メニューを戻すだけだとタイミング的にホーム画面が見えてしまうのでそちらも再構築してから戻す。
                               SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                           });
                       });
                }
            });

            view.ExpansionButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                if (facilityModel.HasMaterialsToExpand() == false)
                {
                    var items = facilityModel.GetLackMaterialList();
                    expansionPopupPresenter.OpenLackMaterialPopup(items, () => UpdateMaterial());
                }
                else
                {
                    // The expansion path needs only the confirmation, whose completion returns to
                    // the previous menu directly.
                    expansionPopupPresenter.OpenConfirmConsumeMaterialPopupForExpansion(
                        () =>
                        {
                            //メニューを戻すだけだとタイミング的にホーム画面が見えてしまうのでそちらも再構築してから戻す。
                            SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                        });
                }
            });
            // The on-expansion marker is set once from the state at load time; the countdown below
            // does not update it.
            view.OnExpansionImage.gameObject.SetActive(facilityModel.IsOnExpansion());

            if (GameManager.IsTutorialEnd)
            {
                // The stream ticks every frame but passes only while the state is Expanding, and
                // ThrottleFirst lets at most one tick per second through.
                this.UpdateAsObservable().Where(_ => facilityModel.State == FacilityModel.FacilityState.Expanding)
                .ThrottleFirst(System.TimeSpan.FromSeconds(1.0))
                .Select(_ => facilityModel.Rebuild.GetCompleteTimeSpan()).Subscribe(timer =>
                {
                    view.CompleteTimerText.text = timer.ToString();
                    // The gauge is elapsed seconds over total seconds, so 300 seconds into a
                    // 1200-second rebuild gives 0.25; the countdown text here uses TimeSpan's
                    // default format, not GetExpantionTime as in OnInitialize.
                    float fillAmount = (float)facilityModel.Rebuild.GetSecondsFromRebuildStarted() / (float)facilityModel.Rebuild.CompleteSeconds;
                    view.ExpandingGuageImage.fillAmount = fillAmount;

                    // At zero or less remaining, the scene backs out; the throttle limits this to
                    // one call per second while the state stays Expanding.
                    if (timer.TotalSeconds <= 0)
                    {
                        // 拡張完了したら画面を閉じる 
                        // (拡張ボタン/短縮ボタンがバグに繋がっていたのでサーバ負担軽減も兼ねて閉じるように)
                        SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                    }
                });
            }
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(
                VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.TownExpansin), false);
        }

        /// <summary>
        /// Rebuilds the board from the primary material list; it runs at init and after each lack
        /// popup closes, so amounts reflect anything that changed meanwhile.
        /// </summary>
        void UpdateMaterial()
        {
            materialBoard.Setup(facilityModel.Rebuild.PrimaryMaterialList);
        }

        public override void OnForeground()
        {
            base.OnForeground();
        }

        public override void OnBackground()
        {
            base.OnBackground();
        }
    }
}
