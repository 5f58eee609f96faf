/*
 * Drives the sea-area screen. It waits for the sea's map data, builds one button per area of the
 * selected difficulty, and plays the sequences that reveal a newly released area, town, tree
 * rarity or difficulty. Unlock state is read from WorldModel.Instance.ReleaseInfoModel. When
 * IsAreaReleased is true, the buttons start disabled and the last one hidden, and ReleaseAnime
 * later reveals it and re-enables input. The town, tree and difficulty sequences share one
 * ReleaseMessageView; each calls its callback either at once or after that view's animation ends,
 * so callers can chain them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using Marine.Menu.Stage.World;

namespace Marine.Menu.Stage.Sea
{
    public class SeaPresenter : MonoBehaviour
    {
        [SerializeField]
        DifficultyButton difficultyButton;
        [SerializeField]
        SeaView view;
        [SerializeField]
        List<SeaButton> seaButtons;
        [SerializeField]
        ReleaseMessageView releaseAnime;

        /// <summary>
        /// Map scale while zoomed in. MapZoomIn also multiplies the target position by it, e.g. a
        /// target of (0.5, -0.2) moves the map to (1.9, -0.76) at 3.8x scale.
        /// </summary>
        const float ZoomScale = 3.8f;
        /// <summary>
        /// Seconds for both the move and the scale tweens of the zoom methods.
        /// </summary>
        const float Duration = 0.4f;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(SeaButtonAct seaButtonPushed, SeaModel seaModel)
        {
            // データファイルの読み込み
            if (seaModel.SeaData == null)
            {
                // The callback's data argument is not used. Instead the map image is polled every
                // frame, and the buttons are built once, on the first frame it is non-null.
                seaModel.LoadAsset((SeaData data) => {
                    this
                    .UpdateAsObservable()
                    .Where(_ => seaModel.SeaData.MapImage != null)
                    .Take(1)
                    .Subscribe(_ =>
                    {
                        InitializeSeaButton(seaButtonPushed, seaModel);
                    });
                });
            }
            else
            {
                InitializeSeaButton(seaButtonPushed, seaModel);
            }
        }

        /// <summary>
        /// Needs SeaData with its MapImage already loaded, which both branches of Initialize ensure
        /// before calling here.
        /// </summary>
        void InitializeSeaButton(SeaButtonAct seaButtonPushed, SeaModel seaModel)
        {
            // マップ指定
            view.Bg.texture = seaModel.SeaData.MapImage;

            /// MARK 海域ボタンの生成
            CreateSeaButton(seaButtonPushed, seaModel, seaModel.SeaData);
            // 難易度ボタン
            difficultyButton.Initialize(seaModel.SelectedDifficulty, seaModel.DifficultyModels.Length);

            // 演出がなければボタン表示
            SetButton(WorldModel.Instance.ReleaseInfoModel.IsAreaReleased == false);

            // 解放演出後に切り替えるので該当海域は非表示
            if (WorldModel.Instance.ReleaseInfoModel.IsAreaReleased)
            {
                // Relies on at least one button having been created; the last-created button stays
                // hidden until ReleaseAnime shows it.
                seaButtons.LastOrDefault().gameObject.SetActive(false);
            }
        }

        /// <summary>セットアップ完了後に呼ぶセットアップ</summary>
        public void OnLoadCompleted(ButtonAct worldMapButtonPushed, Action difficultyButtonAct)
        {
            view.WorldMapButton.Button().OnClickAsObservableWithTime(1.0f).Subscribe(x => {
                worldMapButtonPushed();
            });
            difficultyButton.OnLoadCompleted(difficultyButtonAct);
        }

        /// <summary>レイヤーをフォアグラウンドに移動</summary>
        public void OnForeground()
        {
            // Both canvases move together so the background and the buttons stay on the same
            // layer.
            view.BgCanvas.sortingLayerName = "Default";
            view.Canvas.sortingLayerName = "Default";
        }

        /// <summary>レイヤーをバックグラウンドに移動</summary>
        public void OnBackground()
        {
            view.BgCanvas.sortingLayerName = "Background";
            view.Canvas.sortingLayerName = "Background";
        }

        public void MapZoomOut()
        {
            // Keeps the current z, so only x and y return to the origin while scale returns to 1.
            var toPos = new Vector3(0.0f, 0.0f, view.Bg.transform.position.z);
            view.Bg.transform.DOMove(toPos, Duration);
            view.Bg.transform.DOScale(Vector3.one, Duration);
        }

        public void MapZoomIn(Vector3 toPos)
        {
            var mapZoomParam = ZoomScale;
            var pos = new Vector3(toPos.x * mapZoomParam, toPos.y * mapZoomParam, view.Bg.transform.position.z);
            view.Bg.transform.DOMove(pos, Duration);
            view.Bg.transform.DOScale(mapZoomParam, Duration);
        }

        ///<summary> 海域ボタンを生成 </summary>
        public void CreateSeaButton(SeaButtonAct seaButtonPushed, SeaModel seaModel, SeaData seaData)
        {
            // 古いボタンを削除
            foreach (SeaButton oldButton in seaButtons)
            {
                // Unity destroys objects at the end of the frame; clearing the list right after
                // keeps later calls from reaching the old buttons.
                GameObject.Destroy(oldButton.gameObject);
            }
            seaButtons.Clear();

            // ボタンを作成
            for (int i = 0; i < seaModel.SelectedDifficultyModel.AreaModels.Length; i++)
            {
                // Each button is a copy of the view's template, indexed from 0 and named from 1,
                // e.g. the third area becomes SeaButton3 with index 2.
                SeaButton seaButton = GameObject.Instantiate(view.OriginSeaButton);
                seaButton.transform.SetParent(view.ButtonParent.transform);
                seaButton.name = "SeaButton" + (i + 1).ToString();
                seaButton.Initialize(i, seaModel, seaData, seaButtonPushed);
                seaButtons.Add(seaButton);
            }
        }

        public void ReleaseAnime(Action onComplete)
        {
            // アニメーションをフロントに持ってくる
            view.ReleaseAnimeBg.gameObject.SetActive(true);
            // Index is the button count minus one, e.g. 4 buttons put the overlay at sibling index
            // 3, which sets its draw order among its siblings.
            view.ReleaseAnimeBg.transform.SetSiblingIndex(seaButtons.Count - 1);
            // The steps run strictly nested: fade the overlay to half alpha, reveal and animate
            // the last button, fade the overlay back to zero, then hide it, re-enable input and
            // report completion.
            view.PlayReleaseAnimeBg(0.5f, () => {
                // ボタンを見えるようにする
                seaButtons.LastOrDefault().gameObject.SetActive(true);
                // ボタンのアニメーションを再生
                seaButtons.LastOrDefault().PlayReleaseAnime(() => {
                    // アニメーションを消す
                    view.PlayReleaseAnimeBg(0.0f, () => {
                        view.ReleaseAnimeBg.gameObject.SetActive(false);
                        // ボタンを操作できるようにする
                        SetButton(true);
                        // 完了
                        onComplete();
                    });
                });
            });
        }

        public void ReleaseTownAnime(Action onComplete)
        {
            // Zero means no town was released, and onComplete then runs synchronously.
            if (WorldModel.Instance.ReleaseInfoModel.ReleasedTownId == 0)
            {
                onComplete();
            }
            else
            {
                releaseAnime.gameObject.SetActive(true);
                releaseAnime.SetTownMessage(WorldModel.Instance.ReleaseInfoModel.ReleasedTownId);
                // The view is shown before subscribing and hidden again when its animator's end
                // stream fires, just before onComplete.
                releaseAnime.Anime.EndAsObservable().Subscribe( _ =>
                {
                    releaseAnime.gameObject.SetActive(false);
                    onComplete();
                });
            }
        }

        public void ReleaseTreeAnime(Action onComplete)
        {
            // Same flow as the town sequence, keyed on the tree rarity being non-zero.
            if (WorldModel.Instance.ReleaseInfoModel.ReleasedTreeRarity == 0)
            {
                onComplete();
            }
            else
            {
                releaseAnime.gameObject.SetActive(true);
                releaseAnime.SetTreeMessage(WorldModel.Instance.ReleaseInfoModel.ReleasedTreeRarity);
                releaseAnime.Anime.EndAsObservable().Subscribe( _ =>
                {
                    releaseAnime.gameObject.SetActive(false);
                    onComplete();
                });
            }
        }

        public void ReleaseDifficultyAnime(Action onComplete)
        {
            // Runs the sequence only when the sea id is set and present in SeaModelList and the
            // difficulty is neither None nor Normal. This leaves Hard and VeryHard, the only cases
            // SetDifficultyMessage gives a name for.
            if (WorldModel.Instance.ReleaseInfoModel.ReleasedDifficultySedId == 0 ||
                WorldModel.Instance.SeaModelList.ContainsKey(WorldModel.Instance.ReleaseInfoModel.ReleasedDifficultySedId) == false ||
                WorldModel.Instance.ReleaseInfoModel.ReleasedDifficulty == AreaDifficulty.None ||
                WorldModel.Instance.ReleaseInfoModel.ReleasedDifficulty == AreaDifficulty.Normal)
            {
                onComplete();
            }
            else
            {
                var seaName = WorldModel.Instance.SeaModelList[WorldModel.Instance.ReleaseInfoModel.ReleasedDifficultySedId].SeaName;
                releaseAnime.gameObject.SetActive(true);
                releaseAnime.SetDifficultyMessage(seaName, WorldModel.Instance.ReleaseInfoModel.ReleasedDifficulty);
                releaseAnime.Anime.EndAsObservable().Subscribe( _ =>
                {
                    releaseAnime.gameObject.SetActive(false);
                    onComplete();
                });
            }
        }

        /// <summary>ボタンをアクティブにするか指定</summary>
        public void SetButton(bool b)
        {
            // Applies the same flag to every sea button and to the world map button, so they all
            // lock and unlock together.
            foreach (SeaButton seaButton in seaButtons)
            {
                seaButton.SetEnable(b);
            }
            view.WorldMapButton.Button().interactable = b;
        }

        /// <summary> 表記変更 </summary>
        public void ChangeColor(AreaDifficulty type)
        {
            difficultyButton.ChangeColor(type);
        }
    }
}
