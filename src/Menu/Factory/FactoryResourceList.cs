/*
 * Shows the quantity and icon of an item model in one slot of a serialized array.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FactoryResourceList : MonoBehaviour
	{
		[System.Serializable]
		public struct Data
		{
			public Image icon;
			public Text num;
		}

		[SerializeField]
		private Data[] resources;

		/// <summary>
		/// i must be a valid index into resources.
		/// </summary>
		public void SetData( int i, ItemModel model )
		{
			resources[ i ].num.text = model.Quantity.ToString();
			resources[ i ].icon.sprite = model.Icon;
		}
	}
}
