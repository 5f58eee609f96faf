/*
 * Runs the home menu scene. It loads the environment and the flagship model, sets up the orbit
 * camera, and reports loading done only once both the model callback and the environment have
 * finished. The environment is loaded again only when the game's Spec differs from the one
 * recorded at the last completed load. After the tutorial, OnStart runs a coroutine that shows
 * login popups one at a time. Before that sequence it restores any pending in-app purchases and
 * validates them per product type, retrying on network errors. OnRenderPhase bakes one blurred
 * frame of the 3D view into a shared texture and then turns the live camera off. OnInitialize
 * turns it back on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Marine.Tutorial;
using Marine.Weather;
using Marine.Purchase;
using System.Linq;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using VELBEVEX.Text;
using Marine.Environment;
using Marine.Battle.Model;
using UniRx;
using UnityStandardAssets.ImageEffects;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ホーム画面のシーン遷移やコールバック処理を管理する.
    /// </summary>
    public class HomeManager : MenuSceneBase
    {
        [SerializeField]
        private Camera camera3d;
        [SerializeField]
        private HomeShipModel shipModel;
        [SerializeField]
        private FooterPresenter footer;
        [SerializeField]
        private EnvironmentManager environmentManager;
        [SerializeField]
        private HomeCamera homeCamera;
        [SerializeField]
        private RawImage renderBackground;
        [SerializeField]
        private HomePopupManager popupManager;
        /// <summary>
        /// Set only by OnLoadEnvironmentCompleted and reset only on a Spec change, so a
        /// re-initialized scene skips reloading an environment it already has.
        /// </summary>
        private bool isEnvioronmentLoadCompleted = false;

        /// <summary>
        /// シーン名.
        /// </summary>
        public override string SceneName
        {
            get
            {
                return "Home";
            }
        }

        /// <summary>
        /// ホーム画面初期化処理.
        /// </summary>
        /// <param name="loadCompletedEvent">読み込み完了時処理.</param>
        /// <param name="errorEvent">読み込みエラー時処理.</param>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // レンダリング背景を非表示.
            this.renderBackground.gameObject.SetActive(false);

            // メイン3Dカメラは表示する
            this.camera3d.gameObject.SetActive(true);

            // レンダリング用ぼかしは非表示にしておく
            this.camera3d.gameObject.GetComponent<BlurOptimized>().enabled = false;

            // A mismatch means the loaded environment is stale, so the flag is cleared to force a
            // reload.
            if (HomeModel.CurrentLoadedSpec != SingletonMonoBehaviour<GameManager>.Instance.Spec)
            {
                this.isEnvioronmentLoadCompleted = false;
            }

            if (!this.isEnvioronmentLoadCompleted)
            {
                // 環境読み込み完了時処理登録.
                this.environmentManager.LoadCompletedEvent += this.OnLoadEnvironmentCompleted;

                // 環境情報初期化.
                this.environmentManager.Setup(SingletonClass<HomeModel>.Instance.TimeType, WeatherKind.Sunny, Marine.Environment.Field.FieldType.HomeIslands);
            }

            // ヘッダー表示更新
            MenuCommon.Instance.Header.UpdateData();

            // フラグシップの3Dモデルを設定
            this.shipModel.SetModel(SingletonClass<GameModel>.Instance.FlagShipModel.ImageId, (shipModelObject) => {
                // ホームカメラの初期化
                this.homeCamera.OnInitialize(shipModelObject);

                // 環境の読込みが終了するまで待つ.
                Observable.EveryUpdate()
                    .Where(_ => this.isEnvioronmentLoadCompleted)
                    .Take(1)
                    .Subscribe(_ => {
                        // The Spec is recorded only after the environment has finished, so an
                        // interrupted load is retried on the next initialization.
                        HomeModel.CurrentLoadedSpec = SingletonMonoBehaviour<GameManager>.Instance.Spec;

                        // 読み込み完了通知イベント通知.
                        loadCompletedEvent();
                    })
                    .AddTo(this);
            });

            // Initialization and OnStart register the same handler with the footer, which calls it
            // with a model image ID.
            this.footer.OnInitialized(OnUpdateHomeShip);
        }

        /// <summary>
        /// ホーム画面開始処理.
        /// </summary>
        protected override void OnStart()
        {
            // 戦艦入れ替え完了時処理登録.
            this.footer.OnStart(OnUpdateHomeShip);

            // The login popup sequence is skipped while the tutorial is still running.
            if (GameManager.IsTutorialEnd) {
                this.StartCoroutine(CheckLoginPopup());
            }
        }

        /// <summary>
        /// ホーム画面艦船モデルの更新
        /// </summary>
        /// <param name="imageId">モデルイメージID</param>
        private void OnUpdateHomeShip(int imageId) {
            this.shipModel.SetModel(imageId, (shipModelObject) => {
                // Unlike initialization, a null model leaves the camera unchanged here.
                if (null != shipModelObject) {
                    // ホームカメラの更新
                    this.homeCamera.UpdateShip(shipModelObject);
                }
            });
        }

        /// <summary>
        /// 環境読み込み完了イベント.
        /// </summary>
        private void OnLoadEnvironmentCompleted()
        {
            // 環境情報に追跡するオブジェクトを指定
            this.environmentManager.SetFocus(this.shipModel.transform, true);

            // フラグを立てる.
            this.isEnvioronmentLoadCompleted = true;
        }

        protected override void OnProcessTutorial()
        {
            Marine.Tutorial.TutorialManager.Instance.StartTutorial(SingletonClass<TutorialModel>.Instance.CurrentProgressType);
        }

        /// <summary>
        /// ヘッダーの初期化
        /// </summary>
        protected override void OnChangeHeader()
        {
            // The home screen shows an empty header title.
            MenuCommon.Instance.Header.ChangeTitle(String.Empty, false);
        }

        /// <summary>
        /// 開始アニメーション処理.
        /// </summary>
        /// <param name="completedEvent">再生完了時処理.</param>
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            base.OnStartAnimation(completedEvent);
        }

        /// <summary>
        /// バックグラウンド処理.
        /// </summary>
        public override void OnBackground()
        {
            // ドラッグ検知有効
            TapEffectManager.IsDragActive = true;

            // 環境読み込み完了時処理登録解除
            this.environmentManager.LoadCompletedEvent -= this.OnLoadEnvironmentCompleted;

            // ホームモデルを解放(特殊背景解除)
            HomeModel.Instance.Release();

            base.OnBackground();
        }

        /// <summary>
        /// 破棄処理.
        /// </summary>
        protected override void OnRelease()
        {

        }

        public override void OnRenderPhase()
        {
            // レンダリング背景を表示.
            this.renderBackground.gameObject.SetActive(true);
            // The X scale is (16/9) divided by the screen's aspect ratio. 1920x1080 gives 1. A
            // wider 2436x1125 screen gives about 0.821, which keeps the texture at 16:9
            // proportions.
            this.renderBackground.transform.localScale = new Vector3(16.0f / 9.0f / Screen.width * Screen.height, 1, 1);

            // 背景テクスチャ設定
            this.renderBackground.texture = MenuManager.Instance.HomeTexture;

            // レンダリング用カメラ初期化
            this.camera3d.targetTexture = MenuManager.Instance.HomeTexture;

            // レンダリング用ぼかし
            this.camera3d.gameObject.GetComponent<BlurOptimized>().enabled = true;

            // レンダリング実行
            this.camera3d.Render();

            // レンダリングテクスチャ設定
            MenuManager.Instance.SetRenderTexture(MenuManager.Instance.HomeTexture);

            // レンダリング
            this.camera3d.targetTexture = null;

            // メイン3Dカメラは非表示にしておく
            this.camera3d.gameObject.SetActive(false);
        }

        /// <summary>
        /// 保留中の課金処理トランザクションを復旧する操作を行なう.
        /// </summary>
        /// <param name="onCompleted">復旧完了時に呼び出すイベントハンドラ.</param>
        private void RestorePendingIAPTransaction(System.Action onCompleted)
        {
            // In debug mode, no IAP callbacks are registered and no initialization runs;
            // onCompleted is still called.
            if (!VELBEVEX.BasicConfig.Instance.IsDebugMode) {
                // IAPManagerコールバック登録準備
                IAPManager.GetProductDelegate getProduct = (UnityEngine.Purchasing.Product[] items) => {
                    return;
                };
                // Each pending receipt first shows a resume popup, and it is validated only when
                // that popup's callback fires.
                IAPManager.SendReceiptDelegate sendReceipt = (UnityEngine.Purchasing.Product item, string payload, Action succeeded, Action failed) => {
                    PopupWindowManager.Open(
                        TextManager.Get(VELBEVEX.Text.Purchase.ResumeStoreTransactionTitle),
                        TextManager.Get(VELBEVEX.Text.Purchase.ResumeStoreTransaction),
                        () => {
                            ValidateIAPReceipt(item, payload, succeeded, failed);
                        });
                };
                IAPManager.ErrorDelegate error = (ErrorType errorType) => {
                    // エラー表示
                    PopupWindowManager.Error(IAPManager.Instance.GetErrorMessage(errorType), null);
                };

                // 課金プロダクトIDリストを取得
                string[] productIdList = SingletonClass<GameModel>.Instance.MasterModel.ShopPurchaseProductModelList.Select(x => x.ProductId).ToArray();

                // 初期化実行
                IAPManager.Instance.SetEvent(sendReceipt, getProduct, error);
                // The product IDs come from the master data's purchase product list.
                IAPManager.Instance.Initialize(productIdList);
            }

            // Called at once, without waiting for the IAP initialization started above.
            onCompleted.Invoke();
        }

        /// <summary>
        /// 課金商品のレシート情報の検証を行う.
        /// </summary>
        /// <param name="item">処理対象の商品情報.</param>
        /// <param name="payload">処理対象レシート情報.</param>
        /// <param name="succeeded">検証に成功した時に呼び出すイベントハンドラ.</param>
        /// <param name="failed">検証に失敗した時に呼び出すイベントハンドラ.</param>
        private void ValidateIAPReceipt(UnityEngine.Purchasing.Product item, string payload, Action succeeded, Action failed)
        {
            var productId = item.definition.id;

            // Passかどうか判定
            var shopPonchaseProductModel = SingletonClass<GameModel>.Instance.MasterModel.ShopPurchaseProductModelList.FirstOrDefault(x => x.ProductId == productId);
            // A product counts as a pass only if the master data has a matching entry with a
            // positive PassId; anything else goes through the regular purchase request.
            if (shopPonchaseProductModel != null && shopPonchaseProductModel.PassId > 0)
            {
                // Pass購入の場合

                // レシート検証
                SingletonClass<PurchaseModel>.Instance.SendPurchasePassBuyRequest(
                    productId,
                    payload,
                    () =>
                    {
                        // The caller is told of success before the result popup appears. Header
                        // and VIP pass refreshes happen only after that popup closes.
                        succeeded();

                        // 購入成功VIPポイントポップアップ
                        ShopPopupManager.ShowPurchasePassResult(
                            () => {
                                // ヘッダー表示更新
                                MenuCommon.Instance.Header.UpdateData();

                                this.footer.UpdateVipPassInfo(SingletonClass<HomeModel>.Instance.PurchasedPassModel);
                            });
                    },
                    (ex) => {
                        // 通信に失敗した場合
                        if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                        {
                            // エラー表示
                            PopupWindowManager.NetworkError(
                                ex.Message,
                                () => {
                                    ValidateIAPReceipt(item, payload, succeeded, failed);
                                });
                        } else
                        {
                            // エラー表示
                            PopupWindowManager.Error(
                                ex.Message,
                                () => {
                                    failed();
                                });
                        }
                    });
            } else {
                // レシート検証
                SingletonClass<PurchaseModel>.Instance.SendPurchaseBuyRequest(
                    item.definition.id,
                    payload,
                    (productName) => {
                        // The product name returned by the server fills the completion message.
                        succeeded();

                        // 購入成功
                        PopupWindowManager.Open(
                            TextManager.Get(VELBEVEX.Text.Purchase.PurchaseCompleted),
                            string.Format(TextManager.Get(VELBEVEX.Text.Purchase.PurchaseCompletedMessage), productName),
                            () => {
                                PlayerModel playerModel = SingletonClass<GameModel>.Instance.PlayerModel;
                                // The VIP rank-up popup appears only when the player model marks a
                                // rank-up, after the completion popup closes.
                                if (playerModel.IsVipRankup) {
                                    // VIPランクアップ
                                    this.popupManager.ShowVipRankup(playerModel.VipRank, playerModel.IconId);
                                }

                                // ヘッダー表示更新
                                MenuCommon.Instance.Header.UpdateData();
                            });
                    },
                    (ex) => {
                        // 通信に失敗した場合
                        if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others) {
                            // エラー表示
                            PopupWindowManager.NetworkError(
                                ex.Message,
                                () => {
                                    ValidateIAPReceipt(item, payload, succeeded, failed);
                                });
                        } else {
                            // エラー表示
                            PopupWindowManager.Error(
                                ex.Message,
                                () => {
                                    failed();
                                });
                        }
                    });
            }
        }

        /// <summary>
        /// ログイン時のポップアップを順番に表示する
        /// </summary>
        private IEnumerator CheckLoginPopup() {

            // One shared flag sequences the popups: each step sets it false, hands a callback that
            // sets it true, and waits for it.
            bool next = false;

            // 課金復旧
            RestorePendingIAPTransaction(() => {
                next = true;
            });
            next = true;

            yield return new WaitUntil(() => next);

            // VIPポイント発行
            if (SingletonClass<HomeModel>.Instance.PurchasedPassModel != null && SingletonClass<HomeModel>.Instance.PurchasedPassModel.GetIngot > 0) {
                next = false;
                ShopPopupManager.ShowReceivePassReward(() => {
                    next = true;
                });
                yield return new WaitUntil(() => next);
            }

            // PvPKPIコンプリートチェック
            next = false;
            // Each popup manager check is given a callback that sets the flag, and the coroutine
            // waits on it before the next popup.
            popupManager.CheckPvPPopup(() =>
            {
                next = true;
            });
            yield return new WaitUntil(() => next);

            // コンペ終了ポップアップ
            next = false;
            popupManager.CheckCompetitionPopup(() =>
            {
                next = true;
            });
            yield return new WaitUntil(() => next);

            // フレンドポイントショップオープンポップアップ
            next = false;
            popupManager.CheckFriendPointPopup(() =>
            {
                next = true;
            });
            yield return new WaitUntil(() => next);

            // トロフィー解放
            next = false;
            // The achievement manual popup is always requested at this point, without a condition
            // check here.
            PopupWindowManager.Manual(ManualType.Achievement, () =>
            {
                next = true;
            });
            yield return new WaitUntil(() => next);

            // ニュースポップアップ
            next = false;
            // News comes last, so it shows only after every earlier popup has reported back.
            popupManager.CheckNewsPopup(() =>
            {
                next = true;
            });
            yield return new WaitUntil(() => next);
        }
    }
}
