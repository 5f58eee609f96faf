/*
 * Runs the pickup-ship carousel on the gacha screen. OnAwake wires the arrow buttons and a
 * horizontal swipe to PlayInfoAnime. OnInitialize resets to page 0, sizes the page dots to the
 * pickup list and renders the first ship. Each page turn loads the next ship into a render texture
 * and plays the slide animation. When the animation ends, it updates the dots and status and
 * restarts a one-shot timer that turns one page after AutoAnimeTime seconds. The isPlayAnime flag
 * ignores new turns until the current animation ends.
 */
using VELBEVEX.Text;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UniRx;
using UniRx.Triggers;
using Marine.Menu.Popup;

namespace Marine.Menu.Gacha
{
    public class GachaItemInfoPresenter : MonoBehaviour
    {
        private const float LongPressTime = 0.5f;

        [SerializeField]
        private GachaItemInfoView view;
        [SerializeField]
        private Animator infoAnime;
        [SerializeField]
        private DetailShipPopupPresenter shipDetailPopup;
        [SerializeField]
        private ShipModelSimulator shipModelSimulator;

        private IDisposable infoAnimeDispose;
        /// <summary>
        /// Set at the start of a page turn and cleared by the animation-end handler; while it is
        /// set, further turns are ignored.
        /// </summary>
        private bool isPlayAnime;
        private int page;
        /// <summary>
        /// OnInitialize overwrites this with the pickup list length.
        /// </summary>
        private int pageMax = 3;

        private GachaDataModel model;
        [SerializeField]
        float SwipeLength = 50f;
        [SerializeField]
        float AutoAnimeTime = 4f;
        public UnityEngine.UI.Button ToRightButton
        {
            get { return view.ToRightButton; }
        }

        public UnityEngine.UI.Button ToLeftButton
        {
            get { return view.ToLeftButton; }
        }

        /// <summary>
        /// UnityEvent.Awake
        /// </summary>
        public void OnAwake()
        {
            this.view.ToRightButton.OnClickAsObservableWithTime().Subscribe(_ => {
                this.PlayInfoAnime(false);
            });
            this.view.ToLeftButton.OnClickAsObservableWithTime().Subscribe(_ => {
                this.PlayInfoAnime(true);
            });

            SetSwipe(view.SwipeArea);
            this.view.OnAwake();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="completedEvent"></param>
        public void OnInitialize(GachaDataModel model, CompletedDelegate completedEvent)
        {
            this.model = model;
            this.view.OnInitialize(shipModelSimulator);

            this.page = 0;
            pageMax = model.PickupShipList.Length;//新しいガチャのモデルに入っているPickupShipListの数"だけ"この回数をまわして描画する
            this.view.CreatePageIcon(this.pageMax);
            this.view.SetPage(this.page);

            // Both lists are indexed at page 0, so PickupShipList and PickupShipMasterList must be
            // non-empty and in the same order.
            var ship = model.PickupShipList[page];
            var shipMaster = model.PickupShipMasterList[page];
            this.view.SetShipStatus(ship, shipMaster);

            this.view.IconRight.enabled = true;
            this.view.IconLeft.enabled = true;

            // 初期描画
            this.view.InitShipRender(ship.ImageId);

            // Schedules the first auto-turn for the freshly shown page.
            this.SetInfoAnime();

            completedEvent();
        }

        public void SetInfoAnime()
        {
            // Disposes any pending timer, so at most one auto-turn is scheduled at a time.
            if (infoAnimeDispose != null)
            {
                infoAnimeDispose.Dispose();
                infoAnimeDispose = null;
            }

            // Interval with Take(1) fires once after AutoAnimeTime. AddTo ties the subscription to
            // the view's lifetime.
            infoAnimeDispose = Observable.Interval(TimeSpan.FromSeconds(AutoAnimeTime))
                .Take(1)
                .Subscribe(_ => { this.PlayInfoAnime(false); })
                .AddTo(view);
        }

        /// <summary>
        /// 艦船のアニメーション
        /// </summary>
        public void PlayInfoAnime(bool isRight)
        {
            if (this.isPlayAnime == true)
                return;

            this.isPlayAnime = true;

            // isRight moves back a page and wraps to the last; otherwise it moves forward and
            // wraps to 0. With pageMax 3, going back from 0 gives 2 and going forward from 2 gives
            // 0.
            if (isRight == true)
            {
                this.page--;
                if (this.page < 0)
                    this.page = this.pageMax - 1;
            }
            else
            {
                this.page++;
                if (this.page >= this.pageMax)
                    this.page = 0;
            }

            // The page index changes now, but the dots and ship status only update when the
            // animation ends.
            var ship = this.model.GetShipModel(this.page);

            this.view.SetRenderTextureImageId(ship.ImageId, isRight, () =>
            {
                this.view.ShipAnime.Play(isRight ? "ToRight" : "ToLeft", 0, 0f);
                SetAnimeObserver(this.view.ShipAnime);
            });
        }

        /// <summary>
        /// アニメーション完了時のObserver接続
        /// </summary>
        /// <param name="anime"></param>
        private void SetAnimeObserver(Animator anime)
        {
            // The handler releases the turn lock, then refreshes the dots and, if the page holds a
            // ship, its status.
            anime.EndAsObservable(null, 0)
                    .Subscribe(info => {
                        this.isPlayAnime = false;
                        this.view.SetPage(this.page);

                        if (model.IsShip(page))
                        {
                            var ship = model.GetShipModel(this.page);
                            view.SetShipStatus(ship, model.GetShipMaster(page));
                        }

                        // Each finished turn schedules the next auto-turn.
                        SetInfoAnime();
                    });
        }

        /// <summary>
        /// Each pointer-down starts a new gesture that samples Input.mousePosition every frame
        /// until the left mouse button is released.
        /// </summary>
        private void SetSwipe(Graphic graphic)
        {
            float length = 0f;

            graphic.OnPointerDownAsObservable()
                .Subscribe(x =>
                {
                    var isSwipe = false;
                    length = 0;
                    var update = this.UpdateAsObservable()
                         .Select(pos => Input.mousePosition);

                    var end = this.UpdateAsObservable()
                         .Where(_ => Input.GetMouseButtonUp(0));

                    // Buffer(3) groups three frames and takes the last position minus the first as
                    // the movement, adding its x to the running length. Once the total passes the
                    // scaled threshold, one turn fires and isSwipe stops further turns for this
                    // press.
                    update.Buffer(3)
                          .TakeUntil(end)
                          .Where(_ => isSwipe == false)
                          .Select(pos => pos.Last() - pos.First())
                          .Subscribe(deltaPos =>
                         {
                             length += deltaPos.x;
                             if (Math.Abs(length) > this.SwipeLength * (Screen.width / 1334f))
                             {
                                 // A rightward drag (positive x) calls PlayInfoAnime(true), the
                                 // same call as the left arrow button.
                                 if (length > 0)
                                 {
                                     this.PlayInfoAnime(true);
                                 }
                                 else
                                 {
                                     this.PlayInfoAnime(false);
                                 }

                                 isSwipe = true;
                                 length = 0;
                             }
                         });
                });
        }
    }
}
