/*
 * Sends a debug purchase request for a product id. On success it passes the returned player data
 * to the shop, item, game and pass models, then calls onCompleted. On any error onCompleted is not
 * called, and a popup appears only for ErrorLevel.Others.
 */
using System;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.CommonVip;
using UniRx;

namespace Marine.Menu
{
    /// <summary>
    /// デバッグ支払いクラス。
    /// </summary>
    public class DebugModel : SingletonClass<DebugModel>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public DebugModel()
        {
        }

        /// <summary>
        /// デバッグ支払いの通信。
        /// </summary>
        /// <param name="productId">アイテムID</param>
        /// <param name="onCompleted">完了処理</param>
        public void SendDebugPurchaseRequest(string productId, ConnectCompletedDelegate onCompleted)
        {
            VELBEVEX.Network.DebugPurchase dispatcher = new VELBEVEX.Network.DebugPurchase(productId);
            dispatcher.OnRequestAsObservable()
                .Subscribe(x =>
                {
                    VELBEVEX.Network.DebugPurchase.ResponseBody.BasicData data = x.ResponseData;

                    // ゲームモデルの情報を更新。
                    SingletonClass<Shop.ShopModel>.Instance.UpdateVip(data.Player);
                    // The total is the paid ingot count plus the free one: 300 paid and 50 free
                    // record 350.
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.ChargeIngot + data.Player.FreeIngot);
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.Player.ChargeIngot);
                    SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.Player.FreeIngot);
                    SingletonClass<Shop.ShopModel>.Instance.UpdatePurchaseLimit(data);
                    SingletonClass<GameModel>.Instance.UpdateVipInfo(data);

                    // The pass model is updated only once it has a Player; otherwise the pass data
                    // in the response is ignored.
                    if (SingletonClass<Marine.Menu.PurchasePass.PassModel>.Instance.Player != null)
                    {
                        SingletonClass<Marine.Menu.PurchasePass.PassModel>.Instance.Player.Update(data);
                        SingletonClass<Marine.Menu.PurchasePass.PassModel>.Instance.SetPurchasedGetIngot(data.Player.PurchasedPass.GetIngot);
                    }

                    // Runs only after every model above has taken the new data.
                    onCompleted();
                }, ex =>
                {
                    var e = (NetworkException)ex;
                    // Errors at any other level end silently here.
                    if (e.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(e.Message);
                    }
                });
        }
    }
}
