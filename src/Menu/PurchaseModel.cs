/*
 * Sends the purchase-related requests for age confirmation, the product list, ingot purchases and
 * pass purchases, then copies each server response into shared singleton models. Each method
 * checks NetworkManager.Config.IsConnectServer first. When there is no server, the callback runs
 * at once with an empty or null result. When there is one, the response is handled in the
 * observable's success handler, which updates the models before the caller's callback runs.
 */
using System.Linq;
using UniRx;
using VELBEVEX.Network;
using Marine.Menu.PurchasePass;
using Marine.Menu.Shop;

namespace Marine.Menu {
  public class PurchaseModel : SingletonClass<PurchaseModel> {
    #region プロパティ
    #endregion
    #region コンストラクタ
    #endregion
    #region メソッド
    /// <summary>
    /// Only ErrorLevel.Others failures show a network popup. A failure at any other level shows
    /// nothing, and onCompleted is not called.
    /// </summary>
    public void SendPurchaseConfirmRequest(string dateOfBirth, ConnectCompletedDelegate onCompleted) {
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer) {
        // サーバーに確認をしに行く
        var network = new PurchaseConfirm(dateOfBirth);

        network.OnRequestAsObservable<PurchaseConfirm>()
            .Subscribe(response => {
              // The new purchase rank is stored on the player before onCompleted runs, so the
              // callback sees the updated value.
              SingletonClass<GameModel>.Instance.PlayerModel.UpdatePurchaseRank(response.ResponseData.Player);
              onCompleted();
            }, ex => {
              NetworkException networkException = (NetworkException)ex;
              if (networkException.ErrorLevel == ErrorLevel.Others) {
                PopupWindowManager.NetworkError(networkException.Message, null);
              }
            });
      } else {
        // フリー実装
        onCompleted();
      }
    }

    /// <summary>
    /// The callback receives only the product ids, in the server's order. Without a server it
    /// receives null rather than an empty array, so callers must handle null.
    /// </summary>
    public void SendPurchaseProductListRequest(System.Action<string[]> onCompleted) {
      if (NetworkManager.Config.IsConnectServer) {
        // 課金商品一覧を取得
        var network = new PurchaseProductList();

        network.OnRequestAsObservable<PurchaseProductList>()
            .Subscribe(response => {
              PurchaseProductList.ResponseBody.BasicData data = response.ResponseData;
              // Each product entry becomes its ProductId string, so the result has exactly as many
              // entries as data.ProductList.
              string[] couponList = data.ProductList.Select(x => x.ProductId).ToArray();
              onCompleted(couponList);
            }, ex => {
              var networkException = (NetworkException)ex;
              if (networkException.ErrorLevel == ErrorLevel.Others) {
                PopupWindowManager.NetworkError(networkException.Message, null);
              }
            });
      } else {
        onCompleted(null);
      }
    }

    /// <summary>
    /// Every failure goes to onError whatever its level, and no popup is shown here. Without a
    /// server, onCompleted gets string.Empty in place of a product name.
    /// </summary>
    public void SendPurchaseBuyRequest(string productId, string receipt, System.Action<string> onCompleted, System.Action<NetworkException> onError) {
      if (NetworkManager.Config.IsConnectServer) {
        // 受領証を送信
        var request = new PurchaseBuy(productId, receipt);

        request.OnRequestAsObservable<PurchaseBuy>()
            .Subscribe(response => {
              // The total ingot count is the sum of the two balances; for example, ChargeIngot 120
              // and FreeIngot 30 register IngotTotal as 150. All three ingot quantities are
              // written, so that Ingot readers and per-type readers agree.
              var data = response.ResponseData;

              // アイテム情報更新
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(
                  ImportantItem.IngotTotal, data.Player.ChargeIngot + data.Player.FreeIngot);
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(
                  ImportantItem.IngotPay, data.Player.ChargeIngot);
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(
                  ImportantItem.IngotFree, data.Player.FreeIngot);

              SingletonClass<ShopModel>.Instance.UpdateVip(data.Player);
              SingletonClass<ShopModel>.Instance.UpdatePurchaseLimit(data);
              SingletonClass<GameModel>.Instance.UpdateVipInfo(data);

              // The purchase is reported to tracking with the product price only after all model
              // updates have been made.
              AdjustManager.Instance.TrackPurchaseIngotEvent(data.ProductPrice);

              onCompleted(data.ProductName);
            }, ex => {
              NetworkException networkException = (NetworkException)ex;
              onError(networkException);
            });
      } else {
        onCompleted(string.Empty);
      }
    }

    /// <summary>
    /// This follows the same flow as SendPurchaseBuyRequest but for a pass, and it completes
    /// without a product name.
    /// </summary>
    public void SendPurchasePassBuyRequest(string productId, string receipt, ConnectCompletedDelegate onCompleted, System.Action<NetworkException> onError) {
      if (NetworkManager.Config.IsConnectServer) {
        // 受領証を送信
        var request = new PurchasePassBuy(productId, receipt);

        request.OnRequestAsObservable<PurchasePassBuy>()
            .Subscribe(response => {
              var data = response.ResponseData;

              // アイテム情報更新
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(
                  ImportantItem.IngotTotal, data.Player.ChargeIngot + data.Player.FreeIngot);
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.Player.ChargeIngot);
              SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.Player.FreeIngot);
              // The pass's ingot amount comes from the response's PurchasedPass and is stored
              // before the pass player data is refreshed.
              SingletonClass<PassModel>.Instance.SetPurchasedGetIngot(data.Player.PurchasedPass.GetIngot);
              // PassModel's player data is updated in place if it exists and created from this
              // response otherwise.
              if (SingletonClass<PassModel>.Instance.Player != null) {
                SingletonClass<PassModel>.Instance.Player.Update(data);
              } else {
                SingletonClass<PassModel>.Instance.SetPlayerData(data);
              }
              SingletonClass<Home.HomeModel>.Instance.UpdatePassModel(data.Player.PurchasedPass);

              SingletonClass<ShopModel>.Instance.UpdatePurchaseLimit(data);

              SingletonClass<GameModel>.Instance.UpdateVipInfo(data);

              AdjustManager.Instance.TrackPurchasePassEvent(data.ProductPrice);
              onCompleted();
            }, ex => {
              NetworkException networkException = (NetworkException)ex;
              onError(networkException);
            });
      } else {
        onCompleted();
      }
    }
    #endregion
  }
}
