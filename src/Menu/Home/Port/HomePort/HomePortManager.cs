/*
 * Drives the home port menu scene. It loads the home port model first, then the background
 * texture, the facility placement data and the town header, and it reports the scene as loaded
 * once the asset loader signals that loading has finished. Facility clicks go from the facility
 * presenter into the info and expansion-complete popups. Finishing an expansion refreshes the
 * header and may play the revival-release effect. When the scene moves to the background, its
 * canvas is captured through a blurred render camera into the menu manager's shared texture.
 */
using GameObjectExtension;
using VELBEVEX.AssetBundle;
using VELBEVEX.Network;
using VELBEVEX.Sound;
using VELBEVEX.Text;
using Marine.Tutorial;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Marine.Menu.Home.Port.HomePort
{
    public class HomePortManager : MenuSceneBase
    {
        public override string SceneName { get { return "HomePort"; } }

        [SerializeField] private HomePortView view;
        [SerializeField] private FacilityPresenter facilityPresenter;
        [SerializeField] private FacilityPopupPresenter popupPresenter;
        [SerializeField] private Camera renderCamera;
        [SerializeField] private RawImage renderBackground;
        [SerializeField] private TownHeaderController townHeaderController;
        [SerializeField] private RectTransform uiHolderTr;
        [SerializeField] private RevivalContentReleasedEffectController revivalContentReleasedEffectPrefab;

        /// <summary>
        /// All resource loading and header setup run inside the model's completion callback, so the
        /// image ID, facility list, total level and town list are filled before anything reads
        /// them. The scene reports completion only when the asset loader later signals that its
        /// loads have finished.
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<TownModel>.Instance.Release();

            // モデルデータロード
            SingletonClass<HomePortModel>.Instance.LoadHomePort(
                () =>
                {
                    // 背景ロード
                    HomePortResourceLoader.LoadHomeportBgTexture(HomePortModel.TownId,
                        SingletonClass<HomePortModel>.Instance.ImageId, asset => { view.BackGround.texture = asset; })
                        .AddTo(this);

                    // 施設配置ロード
                    HomePortResourceLoader.LoadHomeportPlacementDataSet(
                            (FacilityPlacementDataSet asset) =>
                            {
                                // Placement data arrives asynchronously, so facility views are
                                // built only here, from the model's facility list and the loaded
                                // placement set. The click handlers are attached right after.
                                facilityPresenter.OnInitialized(
                                    HomePortModel.TownId,
                                    SingletonClass<HomePortModel>.Instance.ImageId,
                                    SingletonClass<HomePortModel>.Instance.FacilityModelList, asset);

                                facilityPresenter.OnClickFacility = OnClickFacility;
                                facilityPresenter.OnClickFacilityCompleteExpansion = CompleteExpansion;
                            })
                        .AddTo(this);

                    // Townリストのセットアップ
                    townHeaderController.Setup(
                        SingletonClass<HomePortModel>.Instance.TotalLevel,
                        SingletonClass<HomePortModel>.Instance.ReleasedTownList,
                        HomePortModel.TownId,
                        townId =>
                        {
                            // 遷移先がHomeポート以外かを判別
                            if (townId != HomePortModel.TownId)
                            {
                                // TOWNで参照するモデルへ遷移先のIDをセット
                                SingletonClass<TownModel>.Instance.TownId = townId;
                                // Selecting the home port itself (ID 100) does nothing. Any other
                                // town ID is stored in the town model before the Town scene is
                                // loaded, because that model is where the ID is set for the Town
                                // scene.
                                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Town", null, null, false,
                                    TransitionType.Loading);
                            }
                        });

                    // アセットロード状況の監視
                    AssetLoader.LoadCompletedAsObservable.Subscribe(_ =>
                    {
                        // HomePort を最後に参照していた TownId を保存する
                        HomePortTownCommon.SaveCurrentTownId(HomePortModel.TownId);

                        // 読み込み完了を通知
                        loadCompletedEvent();
                    });
                },
                ex =>
                {
                    // Only errors of level Others are handled here. A network error popup is
                    // shown, and closing it reports the load failure to the scene base. Other
                    // error levels get no handling in this callback.
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message,
                            () =>
                            {
                                errorEvent();
                            });
                    }
                });
        }

        protected override void OnLoadCompleted()
        {
            // Checks for revival-released content as soon as the scene finishes loading, so
            // content unlocked by the load response is announced on entry.
            ShowRevivalContentReleasedEffect();
        }

        //Canvas初期化
        public override void OnForeground()
        {
            // The base call runs first, then the canvas returns to the Default sorting layer that
            // OnBackground replaced.
            base.OnForeground();
            view.Canvas.sortingLayerName = "Default";
        }

        public override void OnBackground()
        {
            // Before the base call, the canvas is pointed at the render camera and moved to the
            // RenderTextureUI layer and the Background sorting layer, so that OnRenderPhase can
            // capture it into a texture.
            view.Canvas.worldCamera = renderCamera;
            view.Canvas.SetLayer("RenderTextureUI", true);
            view.Canvas.sortingLayerName = "Background";

            base.OnBackground();
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.HomePort), false);
        }

        private void OnClickFacility(FacilityModel model)
        {
            popupPresenter.OpenInfomationPopup(model);
        }

        private void CompleteExpansion(FacilityModel model)
        {
            // The server call runs first. The popup, header refresh and book check happen only
            // after the model holds the new total level and town list.
            SingletonClass<HomePortModel>.Instance.FacilityRebuildCompleted(model.Id,
                () =>
                {
                    // The revival effect waits until the player closes the completion popup, so it
                    // appears after the popup rather than over it.
                    popupPresenter.OpenExpansionCompletePopup(model, () =>
                    {
                        // 更新された総レベルによって、リバイバル解放されたコンテンツがあるか判定し、演出
                        ShowRevivalContentReleasedEffect();
                    });

                    // Reads TotalLevel and ReleasedTownList after FacilityRebuildCompleted has
                    // overwritten them, so the header shows the values after the expansion.
                    townHeaderController.UpdateHeaderInfo(
                        SingletonClass<HomePortModel>.Instance.TotalLevel,
                        SingletonClass<HomePortModel>.Instance.ReleasedTownList);

                    facilityPresenter.CheckBookDisp(model);
                },
                ex =>
                {
                    // As with loading, only errors of level Others show a popup. Closing it backs
                    // out of this menu instead of reporting a scene error.
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message,
                            () =>
                            {
                                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                            });
                    }
                });
        }

        private void ShowRevivalContentReleasedEffect()
        {
            // Only the first entry of the list is shown, and an empty list creates nothing. The
            // list is replaced on each load and on each completed rebuild, so either one can bring
            // a new entry.
            if (SingletonClass<HomePortModel>.Instance.RevivalReleasedContentList.Count > 0)
            {
                var revivalReleasedEffect = Instantiate(revivalContentReleasedEffectPrefab, uiHolderTr, false);
                // The completion callback is empty because the effect controller destroys its own
                // object when its animation ends.
                revivalReleasedEffect.Setup(SingletonClass<HomePortModel>.Instance.RevivalReleasedContentList[0], () =>
                {
                });
            }
        }

        /// <summary>
        /// The order matters. The blur is enabled and the camera target is set to the shared
        /// texture before Render. The texture is then handed to the menu manager. Finally the
        /// target is cleared and the camera disabled, so the camera stops drawing into that
        /// texture.
        /// </summary>
        public override void OnRenderPhase()
        {
            renderBackground.gameObject.SetActive(true);
            renderBackground.texture = SingletonMonoBehaviour<MenuManager>.Instance.UniqueTexture;

            renderCamera.targetTexture = SingletonMonoBehaviour<MenuManager>.Instance.UniqueTexture;
            renderCamera.gameObject.GetComponent<BlurOptimized>().enabled = true;

            renderCamera.Render();

            SingletonMonoBehaviour<MenuManager>.Instance.SetRenderTexture(
                SingletonMonoBehaviour<MenuManager>.Instance.UniqueTexture);

            renderCamera.targetTexture = null;
            renderCamera.gameObject.SetActive(false);
        }

        protected override void OnProcessTutorial()
        {
            // Resumes the tutorial at whatever step the tutorial model currently holds.
            TutorialManager.Instance.StartTutorial(SingletonClass<TutorialModel>.Instance.CurrentProgressType);
        }
    }
}
