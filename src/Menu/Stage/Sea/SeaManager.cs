/*
 * Runs the sea selection scene within MenuSceneBase's lifecycle. On initialize it takes
 * WorldModel's decided sea, hands it to the presenter with the area callback, and colors the view
 * for the selected difficulty. After loading it wires the back and difficulty buttons. After the
 * transition it may chain the release animations while input is blocked. Moves to an area or back
 * to the world first load their data, then change scene with a loading transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using Marine.Menu.Stage.World;
using VELBEVEX.AssetBundle;
using UnityStandardAssets.ImageEffects;

namespace Marine.Menu.Stage.Sea {
    /// <summary>
    /// 海域選択画面の統括
    /// </summary>
    public class SeaManager : MenuSceneBase {
        [SerializeField]
        private SeaPresenter seaPresenter = null;
        [SerializeField]
        private Camera renderCamera = null;
        [SerializeField]
        private RawImage renderBackground = null;

        private SeaModel currentSeaModel = null;

        #region MenuSceneBase
        public override string SceneName {
            get { return "StageSea"; }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent,
            SceneLoadErrorDelegate errorEvent) {
            // Completion is reported only when world data is already loaded; otherwise this method
            // does not call loadCompletedEvent.
            if(WorldModel.Instance.IsLoaded) {
                loadCompletedEvent();
            }
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent,
            SceneLoadErrorDelegate errorEvent) {
            
            // currentSeaModel is set only here. OnChangeHeader and every button callback read it,
            // so they rely on this having run first.
            currentSeaModel = WorldModel.Instance.DecisionSeaModel;
            seaPresenter.Initialize(ToAreaChange, currentSeaModel);
            seaPresenter.ChangeColor(currentSeaModel.SelectedDifficulty);
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted() {
            seaPresenter.OnLoadCompleted(ToWorldChange, ChangeDifficulty);
        }

        protected override void OnTransitionAnimeCompleted() {
            base.OnTransitionAnimeCompleted();
            // The release animations run in a fixed order: area, town, tree, then difficulty. Each
            // one starts in the previous one's callback. Input stays force-blocked from the start
            // until the last one finishes, and then the release info is marked finished.
            if (WorldModel.Instance.ReleaseInfoModel.IsAreaReleased) {
                UIManager.ForceBlock(true);
                seaPresenter.ReleaseAnime(() => {
                    seaPresenter.ReleaseTownAnime(() => {
                        seaPresenter.ReleaseTreeAnime(() => {
                            seaPresenter.ReleaseDifficultyAnime(() => {
                                UIManager.ForceBlock(false);
								WorldModel.Instance.ReleaseInfoModel.Finish();
                            });
                        });
                    });
                });
            }
        }

        public override void OnForeground() {
            seaPresenter.OnForeground();
            // The scene's raycaster is switched on with the presenter in the foreground, and off
            // in the background.
            SetRaycaster(true);
        }

        public override void OnBackground() {
            seaPresenter.OnBackground();
            SetRaycaster(false);
        }
        #endregion

        #region OriginalMethod
        protected override void OnChangeHeader() {
            MenuCommon.Instance.Header.ChangeTitle(currentSeaModel.SeaName, false);
        }

        private void ToAreaChange(int areaId) {
            // The id is stored before SelectedAreaModel is read, because that property looks the
            // id up.
            currentSeaModel.SelectedDifficultyModel.SetSelectedAreaId(areaId);
            var areaModel = currentSeaModel.SelectedDifficultyModel.SelectedAreaModel;

            // The scene changes only after the area's stage list has loaded; no error callback is
            // passed.
            areaModel.LoadStage(() => {
                MenuManager.Instance.ChangeScene("StageArea", null, null, false, TransitionType.Loading);
            }, null);
        }

        private void ToWorldChange() {
            WorldModel.Instance.LoadWorldData(() => {
                MenuManager.Instance.ChangeScene("StageWorld", null, null, false, TransitionType.Loading);
            });
        }

        /// <summary>
        /// 海域の難易度を変更するメソッド 難易度を変更したらviewを取り換えてもろて
        /// </summary>
        private void ChangeDifficulty() {
            // The buttons are rebuilt and recolored only when the model accepted a new difficulty.
            if (currentSeaModel.ChangeSelectedDifficulty()) {
                //難易度を変更したらviewを取り換える
                seaPresenter.CreateSeaButton(ToAreaChange, currentSeaModel, currentSeaModel.SeaData);
                seaPresenter.ChangeColor(currentSeaModel.SelectedDifficulty);
            }
        }

        #endregion
        
        /// <summary>
        /// Renders the scene once through the blurred camera into the shared texture, shows that
        /// texture as the background and hands it to MenuManager. It then detaches and disables the
        /// camera.
        /// </summary>
        public override void OnRenderPhase() {
            renderBackground.gameObject.SetActive(true);
            renderBackground.texture = MenuManager.Instance.UniqueTexture;
            renderCamera.targetTexture = MenuManager.Instance.UniqueTexture;
            renderCamera.gameObject.GetComponent<BlurOptimized>().enabled = true;
            renderCamera.Render();
            MenuManager.Instance.SetRenderTexture(MenuManager.Instance.UniqueTexture);
            // Cleared after the single Render so the disabled camera no longer targets the shared
            // texture.
            renderCamera.targetTexture = null;
            renderCamera.gameObject.SetActive(false);
        }
    }
}
