/*
 * Wraps the opponent data from the PvP sally response in an immutable model. The constructor
 * copies each scalar field and converts the ship array one for one.
 */
using VELBEVEX.Network;
using UnityEngine.Assertions;

namespace Marine {
  // PVPの出撃画面で使用するためだけのクラス
  public class PvPEnemyModel {
    #region コンストラクタ
    public PvPEnemyModel (PvpSallyInfo.ResponseBody.BasicData.EnemyData data) {
      Code = data.Code;
      Name = data.Name;
      GetRankingPoint = data.GetRankingPoint;
      Capability = data.Capability;
      FormationId = data.FormationId;
      // The wrapped array has the same length and order as data.ShipList. An empty list gives an
      // empty array.
      ShipList = new EnemyShipModel[data.ShipList.Length];
      for (int i = 0; i < data.ShipList.Length; i++) {
        ShipList[i] = new EnemyShipModel(data.ShipList[i]);
      }
    }
    #endregion
    #region プロパティ
    public string Code {
      get;
      private set;
    }
    public string Name {
      get;
      private set;
    }
    public int GetRankingPoint{
      get;
      private set;
    }
    public int Capability {
      get;
      private set;
    }
    public int FormationId {
      get;
      private set;
    }
    public EnemyShipModel[] ShipList {
      get;
      private set;
    }
    #endregion
  }
}
