/*
 * Builds the ship and parts blueprint arrays for the factory menu. The parameterless constructor
 * fills both arrays with ten blank blueprints. Each network constructor fills only its own array
 * from the response, in response order, and leaves the other array null.
 */
namespace Marine.Menu.Factory
{
  public class FactoryMasterModel
  {
    public FactoryBlueprintModel[] ShipBlueprintList { get; private set; }

    public FactoryBlueprintModel[] PartsBlueprintList { get; private set; }

    public FactoryMasterModel()
    {
      ShipBlueprintList = new FactoryBlueprintModel[10];
      for (int i = 0; i < ShipBlueprintList.Length; i++)
      {
        ShipBlueprintList[i] = new FactoryBlueprintModel();
      }
      PartsBlueprintList = new FactoryBlueprintModel[10];
      for (int i = 0; i < PartsBlueprintList.Length; i++)
      {
        PartsBlueprintList[i] = new FactoryBlueprintModel();
      }
    }

    /// <summary>
    /// The array length equals data.BlueprintList.Length, so an empty response gives an empty
    /// array, not null.
    /// </summary>
    public FactoryMasterModel(VELBEVEX.Network.FactoryShipList.ResponseBody.BasicData.MasterData data)
    {
      ShipBlueprintList = new FactoryBlueprintModel[data.BlueprintList.Length];
      for (int i = 0; i < ShipBlueprintList.Length; i++)
      {
        ShipBlueprintList[i] = new FactoryBlueprintModel(data.BlueprintList[i]);
      }
    }

    public FactoryMasterModel(VELBEVEX.Network.FactoryPartsList.ResponseBody.BasicData.MasterData data)
    {
      PartsBlueprintList = new FactoryBlueprintModel[data.BlueprintList.Length];
      for (int i = 0; i < PartsBlueprintList.Length; i++)
      {
        PartsBlueprintList[i] = new FactoryBlueprintModel(data.BlueprintList[i]);
      }
    }
  }
}
