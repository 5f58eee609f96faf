/*
 * Sends the ship skill requests (info, slot release, level-up, learn and learn retry) for the ship
 * selected in the shared EnhanceModel and stores each response through SetData. Every loader
 * follows one pattern: with the server connection off it calls SetData() and completes at once;
 * otherwise it subscribes to the request, stores the result and calls completedEvent. On an error
 * of level Others it shows a network error popup, which for most loaders then passes the error on
 * to errorEvent; other error levels are not handled here.
 */
using MsgPack.Serialization;
using VELBEVEX.Text;
using UniRx;
using System;

namespace Marine.Menu.Enhance
{
  /// <summary>
  /// スキル強化用
  /// </summary>
  public class ShipSkillModel : EnhanceSkillModelBase
  {
    public override void LoadInfo(ConnectCompletedDelegate completedEvent, Action errorEvent)
    {
      // ネットワークオフ
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer == false)
      {
        // Offline, the parameterless SetData fills the data and the caller completes as it would
        // on success.
        SetData();
        completedEvent();
        return;
      }

      // 詳細情報の取得
      var targetId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
      // The info request needs only the ship id; its response replaces the model's data through
      // SetData.
      VELBEVEX.Network.ShipSkillInfo request = new VELBEVEX.Network.ShipSkillInfo(targetId);
      request.OnRequestAsObservable()
        .Subscribe(result =>
        {
          SetData(result.ResponseData);
          completedEvent();
        },
            (ex) =>
            {
              // The error is cast to NetworkException; only ErrorLevel.Others shows a popup here,
              // and errorEvent is given to that popup as its callback.
              VELBEVEX.Network.NetworkException nex = (VELBEVEX.Network.NetworkException)ex;
              if (nex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
              {
                PopupWindowManager.NetworkError(nex.Message, ()=> errorEvent());
              }
            });
    }

    public override void LoadRelase(int slotId, ConnectCompletedDelegate completedEvent, Action errorEvent = null)
    {
      // ネットワークオフ
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer == false)
      {
        SetData();
        completedEvent();
        return;
      }

      var targetId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
      // The request carries slotId + 1 while SetData receives the unchanged slotId, so local slot
      // 0 is sent as slot 1.
      VELBEVEX.Network.ShipSkillRelease request = new VELBEVEX.Network.ShipSkillRelease(targetId, slotId + 1);
      request.OnRequestAsObservable()
        .Subscribe(result =>
        {
          SetData(targetId, slotId, result.ResponseData);
          completedEvent();
        },
            (ex) =>
            {
              VELBEVEX.Network.NetworkException nex = (VELBEVEX.Network.NetworkException)ex;
              if (nex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
              {
                // This popup takes no callback, so errorEvent is not invoked on this path.
                PopupWindowManager.NetworkError(nex.Message);
              }
            });
    }

    public override void LoadLevelup(int slotId, int level, ConnectCompletedDelegate completedEvent, Action<VELBEVEX.Network.NetworkResultCode> errorEvent)
    {
      // ネットワークオフ
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer == false)
      {
        SetData();
        completedEvent();
        return;
      }

      var targetId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
      VELBEVEX.Network.ShipSkillLevelupPlay request = new VELBEVEX.Network.ShipSkillLevelupPlay(targetId, slotId + 1, level);
      request.OnRequestAsObservable()
        .Subscribe(result =>
        {
          SetData(targetId, slotId, result.ResponseData);
          completedEvent();
        },
            (ex) =>
            {
              VELBEVEX.Network.NetworkException nex = (VELBEVEX.Network.NetworkException)ex;
              if (nex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
              {
                // The error's ErrorId is converted to NetworkResultCode so the caller can branch
                // on the server's result.
                PopupWindowManager.NetworkError(nex.Message, () => errorEvent((VELBEVEX.Network.NetworkResultCode)nex.ErrorId));
              }
            });
    }
    public override void LoadLearnPlay(int slotId, int bookId, ConnectCompletedDelegate completedEvent, Action<VELBEVEX.Network.NetworkResultCode> errorEvent)
    {
      // ネットワークオフ
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer == false)
      {
        SetData();
        completedEvent();
        return;
      }

      var targetId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;

      VELBEVEX.Network.ShipSkillLearnPlay request = new VELBEVEX.Network.ShipSkillLearnPlay(targetId, slotId + 1, bookId);
      request.OnRequestAsObservable()
        .Subscribe(result =>
        {
          SetData(targetId, slotId, result.ResponseData);
          completedEvent();
        },
            (ex) =>
            {
              VELBEVEX.Network.NetworkException nex = (VELBEVEX.Network.NetworkException)ex;
              if (nex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
              {
                PopupWindowManager.NetworkError(nex.Message, () => errorEvent((VELBEVEX.Network.NetworkResultCode)nex.ErrorId));
              }
            });
    }
    public override void LoadLearnRetry(int slotId, int bookId, RetryCostType type, ConnectCompletedDelegate completedEvent, Action<VELBEVEX.Network.NetworkResultCode> errorEvent)
    {
      // ネットワークオフ
      if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer == false)
      {
        SetData();
        completedEvent();
        return;
      }

      var targetId = SingletonClass<EnhanceModel>.Instance.SelectedShipModel.Id;
      // The retry cost type goes out as type.GetHashCode(), alongside the same slot + 1 numbering
      // as the other requests.
      VELBEVEX.Network.ShipSkillLearnRetry request = new VELBEVEX.Network.ShipSkillLearnRetry(targetId, slotId + 1, bookId, type.GetHashCode());
      request.OnRequestAsObservable()
        .Subscribe(result =>
        {
          SetData(targetId, slotId, result.ResponseData);
          completedEvent();
        },
            (ex) =>
            {
              VELBEVEX.Network.NetworkException nex = (VELBEVEX.Network.NetworkException)ex;
              if (nex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
              {
                PopupWindowManager.NetworkError(nex.Message, () => errorEvent((VELBEVEX.Network.NetworkResultCode)nex.ErrorId));
              }
            });
    }

    /// <summary>
    /// Writes straight into the GameModel's ship, replacing the skill at the given slot index.
    /// </summary>
    public override void UpdateSkill(long id, int slot, VELBEVEX.Network.Common.ShipSkillData skill)
    {
      var model = SingletonClass<GameModel>.Instance.ShipModelList[id];

      // A null skill leaves an empty slot model in place of the old skill.
      model.SkillList[slot] = (skill != null) ? new SkillModel(skill) : SkillModel.CreateSlotModel();
    }
  }
}
