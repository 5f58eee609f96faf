/*
 * Runs the world map menu scene. It builds the map from the sea models sorted by SeaId and moves
 * to the StageSea scene when a sea is picked or a new sea has been unlocked. When WorldModel's
 * movie flag is set, the movie for the highest sea id is prepared during initialization and played
 * after the transition finishes; only then does the unlock sequence run. A sea unlock plays
 * ReleaseNewSea, loads the sea's assets and changes scene, in that order.
 */
using System.Linq;
using UnityEngine;
using VELBEVEX.Network;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.World
{
    public class WorldManager : MenuSceneBase
    {
        /// <summary>
        /// Resource server address followed by the sea id zero-padded to two digits, e.g. sea id 5
        /// gives movie/sea_05.mp4 after the address and 12 gives sea_12.
        /// </summary>
        const string SeaMoviePathFormat = "{0}movie/sea_{1:D2}.mp4";

        [SerializeField]
        WorldPresenter worldPresenter;

        private int seaId;
        private string moviePath;

        public override string SceneName
        {
            get { return "StageWorld"; }
        }

        #region MenuSceneBase Methods

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Completion is reported before the presenter is set up; the rest runs synchronously
            // afterwards.
            loadCompletedEvent();
            var seaModelList = WorldModel.Instance.SeaModelList.Values.OrderBy(l => l.SeaId).ToArray();
            worldPresenter.Initialize(seaModelList);
            if (WorldModel.Instance.MovieFlag)
            {
                // After ordering, the last model has the highest SeaId.
                seaId = seaModelList.Last().SeaId;
                moviePath = string.Format(SeaMoviePathFormat, GameManager.ResourceServerAddress, seaId);
                MovieManager.Instance.StreamingPrepare(moviePath);
            }
        }

        protected override void OnLoadCompleted()
        {
            worldPresenter.OnLoadCompleted(ToSeaChange);
        }

        protected override void OnTransitionAnimeCompleted()
        {
            // Does nothing unless the release info says a new sea was released.
            var releaseAction = new System.Action(() =>
            {
                // 海域解放演出
                if (WorldModel.Instance.ReleaseInfoModel.IsSeaReleased)
                {
                    worldPresenter.ReleaseNewSea(() =>
                    {
                        WorldModel.Instance.LoadSeaAssetData(() =>
                        {
                            MenuManager.Instance.ChangeScene("StageSea", null, null, false, TransitionType.Loading);
                        });
                    });
                }
            });

            if (WorldModel.Instance.MovieFlag)
            {
                MovieManager.Instance.StreamingPlay(moviePath, () => {
                    // The flag is cleared once the movie reports completion, before the release
                    // sequence starts.
                    WorldModel.Instance.ResetMovieFlag();
                    releaseAction();
                });
            }
            else
            {
                releaseAction();
            }
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            base.OnStartAnimation(completedEvent);
            // アニメーション
            worldPresenter.StartAnimation();
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            // Zooms the map only when the next scene is StageSea, before the end animation and the
            // base call.
            if (MenuManager.Instance.NextMenu.SceneName == "StageSea")
            {
                worldPresenter.MapZoomIn();
            }

            // アニメーション
            worldPresenter.EndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        public override void OnForeground()
        {
            base.OnForeground();
            worldPresenter.OnForeground();
        }

        public override void OnBackground()
        {
            // The presenter moves to the background before the base call, mirroring OnForeground,
            // which calls the base first.
            worldPresenter.OnBackground();
            base.OnBackground();
        }

        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.StageWorld), false);
        }
        #endregion

        void ToSeaChange()
        {
            WorldModel.Instance.LoadSeaData(() =>
            {
                MenuManager.Instance.ChangeScene("StageSea", null, null, false, TransitionType.Loading);
            });
        }
    }
}
