/*
 * Builds numbered placeholder materials from a static counter that all instances share.
 */
namespace Marine {
  public class SecondaryMaterialModel {
    #region デバッグ用
    private static int debugId = 0;
    #endregion
    #region コンストラクタ
    public SecondaryMaterialModel() {
      ++SecondaryMaterialModel.debugId;
      int iconCount = GameManager.Instance.BasicAssets.ItemIconCount - 1;
      // Type cycles through 1 to ItemIconCount−1, so ItemIconCount must be at least 2. For
      // example, with ItemIconCount 5 the third instance gets Type 4 and the fourth gets Type 1.
      Type = SecondaryMaterialModel.debugId % iconCount + 1;
      Id = SecondaryMaterialModel.debugId;
      Name = "Item" + SecondaryMaterialModel.debugId;
      Quantity = 10;
    }
    #endregion
    #region プロパティ
    public int Type {
      get;
      private set;
    }
    public int Id {
      get;
      private set;
    }
    public string Name {
      get;
      private set;
    }
    public int Quantity {
      get;
      private set;
    }
    #endregion
  }
}
