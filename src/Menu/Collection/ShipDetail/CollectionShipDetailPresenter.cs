/*
 * Drives the ship detail book with two page presenters and a swipe animation. On each swipe, one
 * page is loaded with the ship being left and the other with the ship being entered. The midpoint
 * callback switches which page is visible, and the selection in CollectionModel moves one step.
 * The tab index and max flag of the page being left carry over. After each move, PrepareNearlyPage
 * requests the neighbouring model page and then sets which swipe directions are allowed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.ShipDetail
{
    public class CollectionShipDetailPresenter : MonoBehaviour
    {
        [SerializeField]
        private CollectionShipPagePresenter currentPage = null;

        [SerializeField]
        private CollectionShipPagePresenter nextPage = null;

        [SerializeField]
        private PageSwipe pageAnim = null;

        [SerializeField]
        private CollectionShipEnlarge enlarge = null;

        /// <summary>
        /// Tab and max state copied from the page being left, so the next page opens the same way.
        /// </summary>
        private int selectTabIndex = 0;
        private bool selectIsMax = false;

        public void OnAwake()
        {
        }

        public void OnInitialize(CompletedDelegate completedEvent)
        {
            //表示データを用意
            var initialShipModel = CollectionModel.Instance.GetSelectShipModel();
            currentPage.Init(initialShipModel, false);
            currentPage.SetShipModelButton(() => 
            {
                // Captures the initial model; each finished swipe binds the button to the ship its
                // page then shows.
                this.enlarge.Initialize(initialShipModel.ImageId);
            });

            // nextPage starts empty and hidden and only gets a ship when a swipe begins.
            nextPage.Init(null, false);

            //表示調整
            currentPage.ShowGraph(true);
            nextPage.ShowGraph(false);

            //ページスワイプの初期化
            pageAnim.OnInitialize(
                //中間点でのページデータ更新用処理
                () =>
                {
                    // At the midpoint the model has already moved on, so currentPage is reloaded
                    // with the new selection, its model button bound to it, and becomes the resting
                    // page again.
                    var selectShipModel = CollectionModel.Instance.GetSelectShipModel();
                    currentPage.Init(selectShipModel, selectIsMax);
                    currentPage.SetShipModelButton(() => this.enlarge.Initialize(selectShipModel.ImageId));
                    currentPage.InvokeTabButton(selectTabIndex);
                    currentPage.ShowGraph(true);
                    nextPage.ShowGraph(false);
                });
            //ページ移動に備えてモデルを準備
            PrepareNearlyPage();

            //ページ移動のコールバック処理
            pageAnim.SetNextCallback(() =>
            {
                // No forward swipe from the final ship; the model selection is left unchanged.
                if (CollectionModel.Instance.IsLastSelectShip)
                {
                    return;
                }

                // Both models are read before NextSelectShip changes the selection, because the
                // getters work from the current page and index.
                var currentShipModel = CollectionModel.Instance.GetSelectShipModel();
                var nextShipModel = CollectionModel.Instance.GetNextShipModel();

                selectTabIndex = currentPage.TabIndex;
                selectIsMax = currentPage.IsMax;

                //次ページの土台になるページデータを用意
                currentPage.Init(currentShipModel, selectIsMax);
                currentPage.InvokeTabButton(selectTabIndex);
                currentPage.SetShipModelButton(() => 
                {
                    this.enlarge.Initialize(currentShipModel.ImageId);
                });
                currentPage.ShowGraph(true);

                //次ページのページデータを用意
                nextPage.Init(nextShipModel, selectIsMax);
                nextPage.InvokeTabButton(selectTabIndex);
                nextPage.SetShipModelButton(() =>
                {
                    this.enlarge.Initialize(nextShipModel.ImageId);
                });
                nextPage.ShowGraph(false);

                //土台から次ページへ移動するタイミングの設定
                pageAnim.SetMiddleCallback(() =>
                {
                    currentPage.ShowGraph(false);
                    nextPage.ShowGraph(true);
                });

                // The selection advances here, before the animation reaches its midpoint.
                CollectionModel.Instance.NextSelectShip();

                //次ページに備えてモデルを準備
                PrepareNearlyPage();
            });

            pageAnim.SetPreviousCallback(() =>
            {
                if (CollectionModel.Instance.IsFirstSelectShip)
                {
                    return;
                }

                // In the backward case the roles swap: nextPage keeps the ship being left visible,
                // currentPage takes the previous ship hidden, and the midpoint shows currentPage
                // again.
                var currentShipModel = CollectionModel.Instance.GetSelectShipModel();
                var previousShipModel = CollectionModel.Instance.GetPreviousShipModel();

                selectTabIndex = currentPage.TabIndex;
                selectIsMax = currentPage.IsMax;

                //次ページの土台になるページデータを用意
                nextPage.Init(currentShipModel, selectIsMax);
                nextPage.InvokeTabButton(selectTabIndex);
                nextPage.SetShipModelButton(() => 
                {
                    this.enlarge.Initialize(currentShipModel.ImageId);
                });
                nextPage.ShowGraph(true);

                //次ページのページデータを用意
                currentPage.Init(previousShipModel, selectIsMax);
                currentPage.InvokeTabButton(selectTabIndex);
                currentPage.SetShipModelButton(() =>
                {
                    this.enlarge.Initialize(previousShipModel.ImageId);
                });
                currentPage.ShowGraph(false);

                //土台から次ページへ移動するタイミングの設定
                pageAnim.SetMiddleCallback(() =>
                {
                    currentPage.ShowGraph(true);
                    nextPage.ShowGraph(false);
                });

                CollectionModel.Instance.PreviousSelectShip();

                //次ページに備えてモデルを準備
                PrepareNearlyPage();
            });

            //最後に初期化完了を通知
            completedEvent();
        }

        /// <summary>
        /// Calls OnStartPrepare, then waits for the neighbouring page (when the selection sits on a
        /// page edge) to load or fail. After that it calls OnFinishPrepare and allows forward
        /// swipes unless on the last ship, and backward swipes unless on the first.
        /// </summary>
        private void PrepareNearlyPage()
        {
            pageAnim.OnStartPrepare();
            CollectionModel.Instance.CheckNearlyShipModel(() =>
            {
                pageAnim.OnFinishPrepare();
                pageAnim.SetPageSwipe(!CollectionModel.Instance.IsLastSelectShip, !CollectionModel.Instance.IsFirstSelectShip);
            });
        }

        /// <summary>
        /// Both page presenters animate, whichever one is currently shown.
        /// </summary>
        public void StartAnimation()
        {
            currentPage.StartAnimation();
            nextPage.StartAnimation();
        }

        public void EndAnimation()
        {
            currentPage.EndAnimation();
            nextPage.EndAnimation();
        }
    }
}
