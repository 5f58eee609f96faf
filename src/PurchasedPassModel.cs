/*
 * Holds one purchased pass: its id, claimable ingots, remaining days and counts, and its maximum
 * count. It can be built with placeholder values, from the home response, or from the pass
 * purchase response. ReceiveIngot clears the claimable amount.
 */
using VELBEVEX.Network;

namespace Marine {
  public class PurchasedPassModel {
    #region プロパティ
    public int Id {
      get;
      private set;
    }
    public int GetIngot {
      get;
      private set;
    }
    public int RestDate {
      get;
      private set;
    }
    public int RestCount {
      get;
      private set;
    }
    public int MaxCount {
      get;
      private set;
    }
    #endregion
    #region コンストラクタ
    public PurchasedPassModel() {
      Id = 1;
      GetIngot = 100;
      RestDate = 10;
      RestCount = 15;
      MaxCount = 25;
    }

    public PurchasedPassModel(Home.ResponseBody.BasicData.PurchasedPassData data) {
      Id = data.Id;
      GetIngot = data.GetIngot;
      RestDate = data.RestDate;
      RestCount = data.RestCount;
      MaxCount = data.MaxCount;
    }

    /// <summary>
    /// A pass that has just been bought starts with GetIngot at 0, while the other fields are
    /// copied from the response.
    /// </summary>
    public PurchasedPassModel(PurchasePassBuy.ResponseBody.BasicData.PlayerData.PurchasedPassData data) {
      Id = data.Id;
      GetIngot = 0;
      RestDate = data.RestDate;
      RestCount = data.RestCount;
      MaxCount = data.MaxCount;
    }
    #endregion
    #region メソッド
    /// <summary>
    /// Zeroes the claimable ingots. Nothing else on the model changes.
    /// </summary>
    public void ReceiveIngot() {
      GetIngot = 0;
    }
    #endregion
  }
}
