/*
 * Holds a ship's master data: identity, classification, rarity, cost, skills, status and slot
 * counts. It is built from a server ShipMasterData record, or as numbered test data driven by a
 * static counter. IsSpecialAttack is not stored on the model. It is asked of the shared HomeModel
 * on each read.
 */
using System.Linq;
using VELBEVEX.Network;
using Marine.Menu.Home;

namespace Marine {
  public class ShipMasterModel {
    private static int debugId = 0;

    public ShipMasterModel() {
      ++debugId;
      MasterId = debugId;
      ImageId = 1011;
      // Category and Type cycle through 1 to 6, and CountryId through 1 to 3. For example, the
      // seventh instance gets Category 2, Type 2 and CountryId 2.
      Category = debugId % 6 + 1;
      Type = debugId % 6 + 1;
      Name = "Ship" + debugId;
      Rarity = 3;
      MaxRarity = 4;
      CountryId = debugId % 3 + 1;
      Cost = 100;
      FlagshipSkill = new FlagShipSkillModel(1);

      // テストデータ
      SkillList = new SkillModel[2];
      for (int i = 0, max = SkillList.Length; i < max; i++) {
        SkillList[i] = new SkillModel();
      }
      Status = new StatusModel(100);

      MaxCapability = 100000;
      CrewSlot = 1;
      PartsSlot = 1;
      Aircraft = 50;
    }
    public ShipMasterModel(Common.ShipMasterData data) {
      // A record whose MasterId is 0 leaves every property at its default: zero numbers and null
      // name, skills and status.
      if (data.MasterId == 0) {
        return;
      }

      MasterId = data.MasterId;
      ImageId = data.ImageId;
      Category = data.Category;
      Type = data.Type;
      Name = data.Name;
      Rarity = data.Rarity;
      MaxRarity = data.MaxRarity;
      CountryId = data.CountryId;
      Cost = data.Cost;
      FlagshipSkill = new FlagShipSkillModel(data.FlagshipSkillId);
      // One SkillModel is created per skill entry, in the record's order.
      SkillList = data.SkillList.Select(x => new SkillModel(x)).ToArray();
      Status = new StatusModel(data.Status);

      MaxCapability = data.MaxCapability;
      CrewSlot = data.CrewSlot;
      PartsSlot = data.PartsSlot;
      Aircraft = data.Aircraft;
    }

    #region プロパティ
    public int MasterId {
      get;
      private set;
    }
    public int ImageId {
      get;
      private set;
    }
    public int Category {
      get;
      private set;
    }
    public int Type {
      get;
      private set;
    }
    public string Name {
      get;
      private set;
    }
    public int Rarity {
      get;
      private set;
    }
    public int MaxRarity {
      get;
      private set;
    }
    public int CountryId {
      get;
      private set;
    }
    public int Cost {
      get;
      private set;
    }
    public FlagShipSkillModel FlagshipSkill {
      get;
      private set;
    }
    public SkillModel[] SkillList {
      get;
      private set;
    }
    public StatusModel Status {
      get;
      private set;
    }
    public int MaxCapability {
      get;
      private set;
    }
    public int CrewSlot {
      get;
      private set;
    }
    public int PartsSlot {
      get;
      private set;
    }
    public int Aircraft {
      get;
      private set;
    }
    /// <summary>
    /// Calls HomeModel.CheckSpecialAttack on every read, so the result follows HomeModel's current
    /// state.
    /// </summary>
    public bool IsSpecialAttack {
      get {
        return SingletonClass<HomeModel>.Instance.CheckSpecialAttack(MasterId);
      }
    }
    #endregion
  }
}
