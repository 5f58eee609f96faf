/*
 * Drives the pass purchase screen. OnInitialize shows the player's VIP info, wires the help and
 * legal-notice buttons, and connects both pass buttons to a purchase path. In debug mode that path
 * is a direct debug purchase request; otherwise it goes through in-app purchasing, whose product
 * list, receipt and error callbacks are registered before it is initialized. Every purchase
 * attempt first passes CheckPurchasePass. Completed purchases are confirmed with the server, then
 * a result popup appears, and after it closes the player info is redrawn from the model.
 */
using System.Linq;
using UnityEngine;
using UniRx;
using VELBEVEX.Text;
using VELBEVEX.Network;
using Marine.Menu.Shop;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassPresenter : MonoBehaviour
    {
        [SerializeField] private PurchasePassView view;
        [SerializeField] private PremiumPassInfoPresenter premiamuPassPopupPrefab;

        public void OnAwake()
        {
        }

        public void OnInitialize()
        {
            //プレイヤー情報
            view.SetPlayerInfo(SingletonClass<PassModel>.Instance.Player);

            //デバッグモード時の購入処理
            if (VELBEVEX.BasicConfig.Instance.IsDebugMode)
            {
                view.SetRegularPass(SingletonClass<PassModel>.Instance.RegularPass, () =>
                {
                    CheckPurchasePass(SingletonClass<PassModel>.Instance.RegularPass.Price, () =>
                    {
                        PurchasePremiumPassDebug(SingletonClass<PassModel>.Instance.RegularPass.ProductId);
                    });
                });
                view.SetGoldPass(SingletonClass<PassModel>.Instance.GoldPass, () =>
                {
                    CheckPurchasePass(SingletonClass<PassModel>.Instance.GoldPass.Price, () =>
                    {
                        PurchasePremiumPassDebug(SingletonClass<PassModel>.Instance.GoldPass.ProductId);
                    });
                });
            }

            //ヘルプ
            view.HelpButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // A fresh popup instance is created per click. The callback passed to Open
                // destroys it, and the instance's own close button closes the popup through Init.
                PremiumPassInfoPresenter itemInfo = GameObject.Instantiate(premiamuPassPopupPrefab);
                var popup = PopupWindowManager.Open(itemInfo, () =>
                {
                    GameObject.Destroy(itemInfo.gameObject);
                });
                itemInfo.Init(() =>
                {
                    popup.Close();
                });
            });

            //特定商取引法リンク
            view.LawButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                ShopPopupManager.ShowCommercialLaw();
            });
            // The help and legal buttons are bound in both modes; only the store setup is skipped
            // in debug mode.
            if (VELBEVEX.BasicConfig.Instance.IsDebugMode) return;

            //アプリ内課金の初期化
            Marine.Purchase.IAPManager.GetProductDelegate getProductEvent = (items) =>
            {
                view.SetRegularPass(SingletonClass<PassModel>.Instance.RegularPass, () =>
                {
                    CheckPurchasePass(SingletonClass<PassModel>.Instance.RegularPass.Price, () =>
                    {
                        var productId = SingletonClass<PassModel>.Instance.RegularPass.ProductId;
                        // Matches the store product by the pass's ProductId. FirstOrDefault gives
                        // null when none matches.
                        var targetItem = items.FirstOrDefault(x => x.definition.id.Equals(productId));
                        // Input stays blocked and screenshots stay disabled until the receipt or
                        // error callback below undoes both.
                        UIManager.ForceBlock(true);
                        //支払い中は、録画を停止する
                        SmartBeat.SmartBeat.disableScreenshot();
                        Marine.Purchase.IAPManager.Instance.ExecPurchase(targetItem);
                    });
                });
                view.SetGoldPass(SingletonClass<PassModel>.Instance.GoldPass, () =>
                {
                    CheckPurchasePass(SingletonClass<PassModel>.Instance.GoldPass.Price, () =>
                    {
                        var productId = SingletonClass<PassModel>.Instance.GoldPass.ProductId;
                        var targetItem = items.FirstOrDefault(x => x.definition.id.Equals(productId));
                        UIManager.ForceBlock(true);
                        //支払い中は、録画を停止する
                        SmartBeat.SmartBeat.disableScreenshot();
                        Marine.Purchase.IAPManager.Instance.ExecPurchase(targetItem);
                    });
                });
            };

            Marine.Purchase.IAPManager.SendReceiptDelegate sendReceiptEvent =
                (item, payload, succeeded, failed) =>
                {
                    // The purchase block is lifted and screenshots are re-enabled before
                    // validation, which sets its own block during the server request.
                    UIManager.ForceBlock(false);
                    SmartBeat.SmartBeat.enableScreenshot();
                    ValidateIAPReceipt(item, payload, succeeded, failed);
                };

            Marine.Purchase.IAPManager.ErrorDelegate errorEvent = (errorType) =>
            {
                UIManager.ForceBlock(false);
                SmartBeat.SmartBeat.enableScreenshot();
                PopupWindowManager.Error(Marine.Purchase.IAPManager.Instance.GetErrorMessage(errorType), null);
            };

            // Handlers are registered before Initialize is given the model's product ids.
            Marine.Purchase.IAPManager.Instance.SetEvent(sendReceiptEvent, getProductEvent, errorEvent);
            Marine.Purchase.IAPManager.Instance.Initialize(SingletonClass<PassModel>.Instance.ProductIds);
        }

        /// <summary>
        /// Debug path: blocks input and sends the debug purchase for the product id. It then
        /// unblocks and shows the result popup, whose close refreshes the player info.
        /// </summary>
        private void PurchasePremiumPassDebug(string productId)
        {
            UIManager.ForceBlock(true);
            SingletonClass<DebugModel>.Instance.SendDebugPurchaseRequest(productId, () =>
            {
                //UI操作制御処理を切る
                UIManager.ForceBlock(false);
                ShopPopupManager.ShowPurchasePassResult(() =>
                {
                    OnPurchaseCompleted();
                });
            });
        }

        /// <summary>
        /// Sends the store receipt payload with the product id to the server. On success the block
        /// is lifted, succeeded is called and the result popup is shown. Errors other than level
        /// Others show a network-error popup whose dismissal retries with the same arguments. Level
        /// Others shows an error popup and then calls failed.
        /// </summary>
        private void ValidateIAPReceipt(UnityEngine.Purchasing.Product item, string payload, System.Action succeeded, System.Action failed)
        {
            UIManager.ForceBlock(true);
            SingletonClass<PurchaseModel>.Instance.SendPurchasePassBuyRequest(item.definition.id, payload, () =>
            {
                UIManager.ForceBlock(false);
                succeeded();
                ShopPopupManager.ShowPurchasePassResult(() =>
                {
                    OnPurchaseCompleted();
                });
            }, (ex) =>
            {
                UIManager.ForceBlock(false);
                if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                {
                    PopupWindowManager.NetworkError(ex.Message, () =>
                    {
                        ValidateIAPReceipt(item, payload, succeeded, failed);
                    });
                }
                else
                {
                    PopupWindowManager.Error(ex.Message, () =>
                    {
                        failed();
                    });
                }
            });
        }

        /// <summary>
        /// Reads Player from the model at call time, so it picks up either a replaced or an updated
        /// instance.
        /// </summary>
        private void OnPurchaseCompleted()
        {
            //プレイヤー情報の更新
            PassModel.PlayerData player = SingletonClass<PassModel>.Instance.Player;
            view.SetPlayerInfo(player);
        }

        /// <summary>
        /// アポンドパス購入の条件チェック
        /// </summary>
        /// <param name="price">パスの値段</param>
        /// <param name="purchaseCallback">購入リクエスト処理</param>
        private void CheckPurchasePass(int price, System.Action purchaseCallback)
        {
            // A purchase goes ahead when the remaining limit covers the price (this check is
            // skipped for PurchaseRank 3) and either no pass is held (Id 0) or the held pass has
            // no receipts left. Example: MaxPurchase 10000, CurrentPurchase 8000 and price 3000
            // leave 2000, so the limit popup opens and a warning logs 2000. If the limit is fine
            // but a held pass has RestCount 2, the caution popup is shown instead.
            PassModel.PlayerData.PurchasedPassData passData = SingletonClass<PassModel>.Instance.Player.PurchasedPass;
            //購入上限が足りているか
            bool check1 = true;
            if (SingletonClass<PassModel>.Instance.Player.PurchaseRank == 3)
            {
                check1 = true;
            }
            else
            {
                check1 = (SingletonClass<ShopModel>.Instance.MaxPurchase - SingletonClass<ShopModel>.Instance.CurrentPurchase) >= price;
            }
            //受け取れる回数が残っていないか
            bool check2 = passData.RestCount <= 0;

            //購入上限を超える場合
            if (!check1)
            {
                PopupWindowManager.Open(
                    TextManager.Get(VELBEVEX.Text.Purchase.PurchaseDisabledTitle),
                    TextManager.Get(VELBEVEX.Text.Purchase.PurchaseLimitedMessage),
                    null
                    ,false);
                UnityEngine.Debug.LogWarning(string.Format(TextManager.Get(VELBEVEX.Text.Purchase.RestLimitFormat), (SingletonClass<ShopModel>.Instance.MaxPurchase - (SingletonClass<ShopModel>.Instance.CurrentPurchase))));
                return;
            }

            //購入済みのパスがない時
            if (passData.Id == 0)
            {
                //通常購入 以降は無条件で処理する
                purchaseCallback();
                return;
            }
            // Reached only with a held pass. A RestCount of 0 or less allows the purchase;
            // otherwise the caution popup opens and nothing is bought.
            if (check2)
            {
                purchaseCallback();
                return;
            }
            else
            {
                ShopPopupManager.ShowPurchaseCaution(null);
                return;
            }
        }
    }
}
