/*
 * Holds player data for the sortie menus. Food is built through ItemManager.SetData, and the other
 * two values are stored as given.
 */
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Sally
{
	public class PlayerInfoModel
	{
		public PlayerInfoModel( ItemData food, int mainFleetId, int[] rationRecipeIds )
		{
			Food = SingletonClass<ItemManager>.Instance.SetData( food );
			MainFleetId = mainFleetId;
			RationRecipeIds = rationRecipeIds;
		}


		public ItemModel Food { get; private set; }
		public int MainFleetId { get; private set; }
		public int[] RationRecipeIds { get; private set; }
	}
}
