/*
 * Holds the current player's profile, grade, VIP state and stamina entries, built from a server
 * player response, a tutorial response or placeholder values. Currency and ingot amounts are not
 * stored on the object. Every constructor registers them in the shared ItemManager, and the
 * Currency and Ingot properties read them back from there, so building a PlayerModel overwrites
 * those global quantities. The stamina list is filled and refreshed through the Update overloads.
 * LoadStaminaRecovery sends a recovery request and sends its response through SetStaminaRecovery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using VELBEVEX.Network;
using Marine.Menu;

namespace Marine {
  public class PlayerModel {
    #region コンストラクタ
    /// <summary>
    /// Placeholder player for use without a server. PurchaseRank keeps its default of 0.
    /// </summary>
    public PlayerModel() {
      // 適当に初期化しときます
      Name = "テストユーザー様";
      Code = "12345678901";

      IconId = 0;
      VipRank = 3;
      Grade = 2;
      Level = 10;
      CurrentExp = 10000;
      MaxExp = 9999999;

      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, 300000);
      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, 3000);

      ContentsLimit = new ContentsLimitModel();
      ContentsLock = new ContentsLockModel();

      // gradeResource must be looked up after Grade is set, because GradeName and GradeIcon read
      // it.
      gradeResource = GameManager.Instance.BasicAssets.GetGrade(Grade);

      IsPublish = false;
      IsVipRankup = false;
    }

    public PlayerModel(Player.ResponseBody.BasicData.PlayerData data) {
      Name = data.Name;
      Code = data.Code;
      IconId = data.IconId;
      VipRank = data.VipRank;
      PurchaseRank = data.PurchaseRank;
      Level = data.Level;
      Grade = data.Grade;
      CurrentExp = data.CurrentExp;
      MaxExp = data.MaxExp;

      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Currency);
      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Ingot);
      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyExchange, data.ExchangePoint);

      ContentsLimit = new ContentsLimitModel(data.ContentsLimit);
      ContentsLock = new ContentsLockModel(data.ContentsLock);

      gradeResource = GameManager.Instance.BasicAssets.GetGrade(Grade);

      IsPublish = false;
      IsVipRankup = false;
    }

    /// <summary>
    /// Tutorial players have no code, VIP rank, purchase rank or experience, and no exchange point
    /// quantity is registered.
    /// </summary>
    public PlayerModel(VELBEVEX.Network.Tutorial.ResponseBody.BasicData.PlayerData data) {
      Name = data.Name;
      Code = string.Empty;
      IconId = data.IconId;
      VipRank = 0;
      PurchaseRank = 0;
      Level = data.Level;
      Grade = data.Grade;
      CurrentExp = 0;
      MaxExp = 0;

      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Currency);
      SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Ingot);

      ContentsLimit = new ContentsLimitModel(data.ContentsLimit);
      ContentsLock = new ContentsLockModel(data.ContentsLock);

      gradeResource = GameManager.Instance.BasicAssets.GetGrade(Grade);

      IsPublish = false;
      IsVipRankup = false;
    }
    #endregion
    #region プロパティ
    public GradeResource gradeResource;

    public string Name {
      get;
      private set;
    }
    public string Code {
      get;
      private set;
    }
    public int IconId {
      get;
      private set;
    }
    public int VipRank {
      get;
      private set;
    }
    public int PurchaseRank {
      get;
      private set;
    }
    public int Grade {
      get;
      private set;
    }
    public int Level {
      get;
      private set;
    }
    public int CurrentExp {
      get;
      private set;
    }
    public int MaxExp {
      get;
      private set;
    }
    public int Currency {
      get {
        return SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyMoney);
      }
    }
    public int Ingot {
      get {
        return SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotTotal);
      }
    }
    public ContentsLimitModel ContentsLimit {
      get;
      private set;
    }
    public ContentsLockModel ContentsLock {
      get;
      private set;
    }

    private List<StaminaModel> staminaList = new List<StaminaModel>();
    private List<StaminaModel> StaminaList {
      get { return staminaList; }
    }

    public string GradeName {
      get { return gradeResource.Name; }
    }
    public Sprite GradeIcon {
      get { return gradeResource.icon; }
    }

    // プッシュ通知
    public bool IsPublish {
      get;
      set;
    }

    public bool IsVipRankup {
      get;
      private set;
    }
    #endregion
    #region メソッド
    /// <summary>
    /// Replaces the whole stamina list with new models built from datas, in the same order. An
    /// empty array leaves the list empty.
    /// </summary>
    public void Update (Common.StaminaData[] datas) {
      staminaList.Clear();
      for (int i = 0; i < datas.Length; i++) {
        staminaList.Add(new StaminaModel(datas[i], true));
      }
    }

    /// <summary>
    /// If a model with the same Id exists, it is updated in place and its update observer is
    /// restarted. Otherwise a new model is appended. Either way, the model that now holds the data
    /// is returned.
    /// </summary>
    public StaminaModel Update (Common.StaminaData data) {
      var targetStamina = GetStaminaModel(data.Id);

      if (targetStamina != null) {
        targetStamina.UpdateData(data);
        targetStamina.SetUpdateObserver();
      } else {
        targetStamina = new StaminaModel(data, true);
        staminaList.Add(targetStamina);
      }

      return targetStamina;
    }

    /// <summary>
    /// Applies a level-up: fleet cost, stamina, level and grade. It then reloads gradeResource so
    /// that GradeName and GradeIcon follow the new grade.
    /// </summary>
    public void Update(Common.LevelupInfoData data) {
      ContentsLimit.SetFleetCost(data.MaxFleetCost);

      Update(data.AfterStamina);

      Level = data.AfterLevel;
      Grade = data.UpdateGrade;

      gradeResource = GameManager.Instance.BasicAssets.GetGrade(Grade);
    }

    public void UpdatePurchaseRank (PurchaseConfirm.ResponseBody.BasicData.PlayerData data) {
      PurchaseRank = data.PurchaseRank;
    }

    /// <summary>
    /// The three UpdateVipRankInfo overloads apply identical fields from the purchase, pass
    /// purchase and debug purchase responses.
    /// </summary>
    public void UpdateVipRankInfo (PurchaseBuy.ResponseBody.BasicData data) {
      IsVipRankup = data.IsVipRankup;
      VipRank = data.Player.VipRank;
      IconId = data.Player.IconId;

      ContentsLimit.UpdateVipInfo(data.VipRankupInfo);
    }

    public void UpdateVipRankInfo (PurchasePassBuy.ResponseBody.BasicData data) {
      IsVipRankup = data.IsVipRankup;
      VipRank = data.Player.VipRank;
      IconId = data.Player.IconId;

      ContentsLimit.UpdateVipInfo(data.VipRankupInfo);
    }

    public void UpdateVipRankInfo (DebugPurchase.ResponseBody.BasicData data) {
      IsVipRankup = data.IsVipRankup;
      VipRank = data.Player.VipRank;
      IconId = data.Player.IconId;

      ContentsLimit.UpdateVipInfo(data.VipRankupInfo);
    }

    public void ChangeName (string name) {
      Name = name;
    }

    public void UpdateIcon (int iconId) {
      IconId = iconId;
    }

    /// <summary>
    /// Entries are matched by comparing each Id with type.GetHashCode(), the same key that
    /// LoadStaminaRecovery sends. The method returns null when no entry matches.
    /// </summary>
    public StaminaModel GetStaminaModel(StaminaType type) {
      return staminaList.FirstOrDefault(l => l.Id == type.GetHashCode());
    }

    public StaminaModel GetStaminaModel(int staminaId) {
      return staminaList.FirstOrDefault(l => l.Id == staminaId);
    }

    public void LoadStaminaRecovery (StaminaType type, ItemModel item, Action<StaminaModel> completedEvent) {
      if (NetworkManager.Config.IsConnectServer) {
        // An item whose Type is 2 is sent as 0. Any other item is sent by its Id.
        int itemType = item.Type == 2
          ? 0 : item.Id;

        var network = new PlayerStaminaRecovery(type.GetHashCode(), itemType);

        network.OnRequestAsObservable<PlayerStaminaRecovery>()
            .Subscribe(response => {
              StaminaModel targetStaminaModel = SetStaminaRecovery(response.ResponseData);
              completedEvent(targetStaminaModel);
            }, ex => {
              var networkException = (NetworkException)ex;
              // A failure at any level other than Others resends the same request by calling this
              // method again with the same arguments. An Others failure shows a popup, and
              // completedEvent is not called.
              if (networkException.ErrorLevel != ErrorLevel.Others) {
                LoadStaminaRecovery(type, item, completedEvent);
              } else {
                PopupWindowManager.NetworkError(networkException.Message, null);
              }
            });
      } else {
        // フリー実装
        item.Consume(1);
        completedEvent(null);
      }
    }

    // 共通化
    public StaminaModel SetStaminaRecovery(PlayerStaminaRecovery.ResponseBody.BasicData data) {
      // The ticket is registered only when it is present and its Id is non-zero. The ingot total
      // is always overwritten, and the returned model comes from the single-entry stamina Update.
      if (data.Player.Ticket != null && data.Player.Ticket.Id != 0) {
        SingletonClass<ItemManager>.Instance.SetData(data.Player.Ticket);
      }
      SingletonClass<ItemManager>.Instance.RegistItemQuantity(
          ImportantItem.IngotTotal, data.Player.Ingot);

      return Update(data.Player.Stamina);
    }

    // プロフィールアイコン設定
    public void LoadProfileIcon(GameObject obj, Action<Sprite> onCompleted) {
      IconLoader.LoadProfileIcon(obj, IconId, onCompleted);
    }
    #endregion
  }
}
