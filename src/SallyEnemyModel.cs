/*
 * Turns a stage's enemy data into a formation id and a list of ship categories for display. Four
 * constructors take the enemy record of the quest, tree, daily and competition stage lists and map
 * each one identically. Each nested Ship resolves its category resource once from the game's basic
 * assets and exposes that resource's name.
 */
namespace Marine
{
    namespace Menu
    {
        namespace Sally
        {
            public class SallyEnemyModel
            {
                public int FormationId { get; private set; }
                public Ship[] ShipList { get; private set; }

                public SallyEnemyModel(
                    VELBEVEX.Network.QuestStageList.ResponseBody.BasicData.StageData.EnemyData data)
                {
                    FormationId = data.FormationId;
                    // Makes one Ship per entry, in the same order; an empty enemy list yields an
                    // empty array.
                    ShipList = new Ship[data.ShipList.Length];
                    for(int i = 0; i < data.ShipList.Length; ++i)
                    {
                        ShipList[i] = new Ship(data.ShipList[i].Category);
                    }
                }

                public SallyEnemyModel(
                    VELBEVEX.Network.TreeStageList.ResponseBody.BasicData.StageData.EnemyData data)
                {
                    FormationId = data.FormationId;
                    ShipList = new Ship[data.ShipList.Length];
                    for (int i = 0; i < data.ShipList.Length; ++i)
                    {
                        ShipList[i] = new Ship(data.ShipList[i].Category);
                    }
                }

                public SallyEnemyModel(
                    VELBEVEX.Network.DailyStageList.ResponseBody.BasicData.StageData.EnemyData data)
                {
                    FormationId = data.FormationId;
                    ShipList = new Ship[data.ShipList.Length];
                    for (int i = 0; i < data.ShipList.Length; ++i)
                    {
                        ShipList[i] = new Ship(data.ShipList[i].Category);
                    }
                }

                public SallyEnemyModel(
                    VELBEVEX.Network.CompetitionStageList.ResponseBody.BasicData.StageData.EnemyData data)
                {
                    FormationId = data.FormationId;
                    ShipList = new Ship[data.ShipList.Length];
                    for (int i = 0; i < data.ShipList.Length; ++i)
                    {
                        ShipList[i] = new Ship(data.ShipList[i].Category);
                    }
                }


                public class Ship
                {
                    private ShipResource.Category categoryResource;

                    public Ship(int category)
                    {
                        // Looked up once here; CategoryName later just reads the resource's Name.
                        categoryResource = GameManager.Instance.BasicAssets.Ship.GetCategory(category);
                    }

                    public string CategoryName
                    {
                        get
                        {
                            return categoryResource.Name;
                        }
                    }
                }
            }
        }
    }
}
