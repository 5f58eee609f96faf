/*
 * Drives the world map screen from WorldModel's sea models. It tweens the background map and the
 * cursor to positions looked up by sea id in seaPosData, and builds one scroll button and one map
 * marker per sea. On each sea change it moves the map, repositions the description box and records
 * the new selection in WorldModel. Initialize blocks UI input: with no sea release it unblocks one
 * frame later, but with a release it stays blocked until ReleaseNewSea finishes its timed
 * sequence, so ReleaseNewSea must follow Initialize in that case.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using System;
using System.Linq;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.World
{
	/// <summary>
	/// ワールドのプレゼンター
	/// </summary>
	public class WorldPresenter : MonoBehaviour
	{
		[SerializeField]
		WorldView view = null;

		[SerializeField]
		WorldSeaButton originWorldSeaButton = null;

		[SerializeField]
		SeaMarker originMarker = null;

        /// <summary>
        /// ズーム時の地図の移動先座標
        /// </summary>
		[SerializeField]
        Vector3 mapMoveToPos = Vector3.zero;

        /// <summary>
        /// 海域が移動するときに指定する移動先の座標
        /// </summary>
        [SerializeField]
		WorldSeaPosData seaPosData = null;

        /// <summary>
        /// releaseAnimeWaitTime, releaseAnimeSpacingTime and releaseAutoMoveWaitTime are the three
        /// delays ReleaseNewSea waits through, in that order.
        /// </summary>
        [SerializeField]
        float releaseAnimeWaitTime;

        [SerializeField]
        float releaseAnimeSpacingTime;

        [SerializeField]
        float releaseAutoMoveWaitTime;

        /// <summary>
        /// ZoomScale also multiplies mapMoveToPos, so the zoomed map is offset by 3.5 times the sea
        /// position.
        /// </summary>
        const float ZoomScale = 3.5f;

        const float Duration = 0.3f;

        /// <summary>
        /// scroll holds one button per sea; markers keeps the instantiated markers for
        /// ReleaseAnimation.
        /// </summary>
        ScrollAssistant<WorldSeaButton> scroll = new ScrollAssistant<WorldSeaButton>();
        List<SeaMarker> markers = new List<SeaMarker>();

        /// <summary>
        /// 初期化
        /// </summary>
		public void Initialize(SeaModel[] models)
		{
            // Input stays blocked until whichever branch below finishes its setup.
            UIManager.ForceBlock(true);
            view.OnInitialize();

			view.SeaDescription.OnLoadComleted();

			// カーソルへ移動してフォーカス
			this.UpdateAsObservable().Where(_ => view.BracketAnime.isInitialized).Take(1).Subscribe(_ =>
			{
				view.BracketAnime.Play("Focus");
			});

			var selectedModel = SingletonClass<WorldModel>.Instance.DecisionSeaModel;

			// 海域画面から戻ってきたとき
			if(MenuManager.PreviousMenu is SeaManager)
			{
				// On return from the sea screen the map starts zoomed in; for example,
				// mapMoveToPos (100, 40, 0) places it at (-350, -140, 0) at scale 3.5.
				view.Bg.transform.localScale = Vector3.one * ZoomScale;
				view.Bg.transform.localPosition = new Vector3(
                    -mapMoveToPos.x * ZoomScale, -mapMoveToPos.y * ZoomScale, mapMoveToPos.z);
			}
			view.SeaDescription.gameObject.SetActive(false);

			if(!SingletonClass<WorldModel>.Instance.ReleaseInfoModel.IsSeaReleased)
            {
			    // 演出を行わない場合はそのままマップへ移動
			    MapZoomOut();
			    // MapZoomOut tweens the scale back to 1 while MoveMap tweens the position, so a
			    // zoomed-in return animates out to the decided sea.
			    MoveMap(seaPosData.SeaPos[selectedModel.SeaId]);
			    MoveCursor(seaPosData.SeaPos[selectedModel.SeaId]);
                // The remaining setup, including the buttons and the unblocking of input, runs on
                // the next Update frame.
                Observable.TimerFrame(1, FrameCountType.Update).Subscribe((_) => {
                    OnChangedSea(SingletonClass<WorldModel>.Instance.DecisionSeaId);
                    view.SeaDescription.gameObject.SetActive(true);
                    view.SeaDescription.OnInitialized();
                    CreateSeaButtons(models);
                    UIManager.ForceBlock(false);
                });
            }
            else {
                if (selectedModel.SeaId == 1) { // 第一章の解放時は　"1-0"の後ろから始めるためのもの
                    MoveMap(seaPosData.SeaPos[selectedModel.SeaId]);
                    MoveCursor(seaPosData.SeaPos[selectedModel.SeaId]);
                }
                else {
                    // Any later sea starts from the previous sea's position (SeaId - 1), and
                    // ReleaseNewSea later moves the view to the new sea; the description stays
                    // hidden and input stays blocked.
                    MoveMap(seaPosData.SeaPos[selectedModel.SeaId - 1]);
                    MoveCursor(seaPosData.SeaPos[selectedModel.SeaId - 1]);
                }
                CreateSeaButtons(models);
            }
		}

        public void OnLoadCompleted(ButtonAct decisionButtonPushed)
        {
            view.DecisionButton.OnClickAsObservableWithTime(0.5f).Subscribe(x =>
            {
                decisionButtonPushed();
            });
        }

		/// <summary>
		/// Start the animation.
		/// </summary>
		public void StartAnimation()
		{
			view.StartAnimation();
            view.WorldSeaButtonAnime.Play("Open");
		}

		/// <summary>
		/// Ends the animation.
		/// </summary>
		public void EndAnimation()
		{
			view.EndAnimation();
            view.SeaDescription.CloseAnimation();
            view.WorldSeaButtonAnime.Play("Close");
		}

		/// <summary>
		/// 地図のズーム
		/// </summary>
		public void MapZoomIn()
		{
			// Position and scale tween together over Duration (0.3), so the map zooms toward
			// mapMoveToPos.
			view.Bg.transform.DOLocalMove(
				new Vector3(-mapMoveToPos.x * ZoomScale, -mapMoveToPos.y * ZoomScale, mapMoveToPos.z), Duration);

			view.Bg.transform.DOScale(ZoomScale, Duration);
		}

		/// <summary>
		/// 地図のズームアウト
		/// </summary>
		public void MapZoomOut()
		{
			// Only the scale returns to 1; the position is left to MoveMap.
			view.Bg.transform.DOScale(1.0f, Duration);
		}

		/// <summary>
		/// フォアグランドイベント
		/// </summary>
		public void OnForeground()
		{
			view.SeaDescription.OnForeground();
		}

		/// <summary>
		/// バックグランドイベント
		/// </summary>
		public void OnBackground()
		{
			view.SeaDescription.OnBackground();
		}

		/// <summary>
		/// カーソルの移動
		/// </summary>
		/// <param name="toPos">To position.</param>
		void MoveCursor(Vector3 toPos)
		{
			// X座標：固定 / Y座標：海域の座標
            view.Cursor.transform.DOLocalMove(new Vector3(0, toPos.y, 0), Duration);
		}

		/// <summary>
		/// 地図の移動
		/// </summary>
		/// <param name="toPos">To position.</param>
		void MoveMap(Vector3 toPos)
		{
			// X座標：海域の海に移動 / Y座標：固定
			view.Bg.transform.DOLocalMove(new Vector3(-toPos.x, 0, 0), Duration);
		}

		/// <summary>
		/// トグルボタンの作成
		/// </summary>
		/// <param name="models">Models.</param>
		void CreateSeaButtons(SeaModel[] models)
		{
            // Clear followed by Init rebuilds the scroll list on each call.
            scroll.Clear();
			scroll.Init(view.ScrollView, originWorldSeaButton, false);
			// Adding models.Length items and then looping pairs each item with models[index] by
			// position.
			scroll.Add(models.Length);
			scroll.ForLoop((item, index) => 
			{
				item.Initialize(models[index], OnChangedSea);

				// The decided sea's button starts selected and sets mapMoveToPos, which MapZoomIn
				// uses later.
				if(item.SeaId == SingletonClass<WorldModel>.Instance.DecisionSeaId)
				{
					item.IsSelect = true;
                    mapMoveToPos = seaPosData.SeaPos[models[index].SeaId];
				}
				if(item.IsSelect)
				{
                    // With a release, the selected button plays its "Hide" state; otherwise its
                    // animator is disabled and its selection frame is shown directly.
                    if (SingletonClass<WorldModel>.Instance.ReleaseInfoModel.IsSeaReleased)
                    {
                        item.PlayIdleAnimation();
				    }
                    else
                    {
                        view.SeaDescription.OnInitialized();
					    item.EnableAnime(false);
                        item.ChangeSelect(item.IsSelect);
                    }
				}
			});

			for(var i = 0; i < models.Length; i++)
			{
				// Markers are parented to the map background so they move and scale with it; their
				// names count from Marker1.
				var marker = Instantiate(originMarker);
				marker.transform.SetParent(view.Bg.transform);
				marker.gameObject.name = "Marker" + (i + 1);

				marker.Initialize(seaPosData.SeaPos[models[i].SeaId], models[i].State);
				markers.Add(marker);
			}
		}

		/// <summary>
		/// ボタン押下切替
		/// </summary>
		/// <param name="seaId">Sea identifier.</param>
		void OnChangedSea(int seaId)
		{
			// 選択中のボタンを手動で解除
            foreach (var item in scroll.Items)
            {
                // Every selected button is cleared first, so a button's click handler can mark
                // itself afterwards and end up as the only one selected.
                if (item.IsSelect)
                {
                    item.IsSelect = false;
                    item.ChangeSelect(item.IsSelect);
                }
            }

            var model = SingletonClass<WorldModel>.Instance.SeaModelList[seaId];
            // Example: position (200, -80, 0) moves the map to (-200, 0, 0) and the cursor to (0,
            // -80, 0).
            var size = seaPosData.SeaPos[seaId];
			MoveMap(size);
			MoveCursor(size);

			view.SeaDescription.OnInitialized();
			// メッセージボックスの移動
			var inverseVec = view.BgCanvas.transform.TransformPoint(new Vector3(-size.x, -size.y, 0));
			view.SeaDescription.AppearanceAnimation(model.SeaName, model.Description, -inverseVec);

			// Only the highlighted id is stored here; the decided sea changes in
			// WorldModel.LoadSeaData.
			SingletonClass<WorldModel>.Instance.SetSelectSeaId(seaId);
		}

		public void ReleaseNewSea(ButtonAct toSeaChange)
		{
            // The nested delays run in order: wait, zoom out and show the selected sea; wait, play
            // the release animation; wait, then unblock input and call toSeaChange.
            this.DelayTime(releaseAnimeWaitTime).Subscribe(_ =>
            {
                MapZoomOut();

                OnChangedSea(SingletonClass<WorldModel>.Instance.SelectedSeaId);
                view.SeaDescription.gameObject.SetActive(true);
                view.SeaDescription.OnInitialized();

                this.DelayTime(releaseAnimeSpacingTime).Subscribe(__ =>
                {
                    ReleaseAnimation(() =>
                                     {
                                         this.DelayTime(releaseAutoMoveWaitTime).Subscribe(___ =>
                                                                                           {
                                                                                               UIManager.ForceBlock(false); 
                                                                                               toSeaChange();
                                                                                           });
                                     });
                });
            });
		}

		void ReleaseAnimation(System.Action onComplete)
		{
			// マーカー解放
			foreach(var marker in markers)
			{
				marker.ReleaseNewMark();
			}

			// Every marker gets ReleaseNewMark, but only the last scroll button plays its release
			// animation; when it finishes, it shows its selection frame and calls onComplete.
			scroll.Items.LastOrDefault().PlayReleaseAnimation(item =>
			{
				// ボタン解放 ： ボタンひとつのみを想定
				item.ChangeSelect(item.IsSelect);
				onComplete();
			});
		}
	}
}
