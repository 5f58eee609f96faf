/*
 * Shows a localized no-item message naming this component's item type, or clears it. The bool
 * overload of SetEnable shows the message when true. The int overload shows it only when the count
 * is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using VELBEVEX;

namespace Marine.Menu.Fleet
{
	public class NoValidItem : MonoBehaviour
	{
		public enum ItemType
		{
			Ship,
			Crew,
			Parts,
			Ration
		}

		[SerializeField]
		private Text description = null;

		[SerializeField]
		private NoValidItem.ItemType itemType;

		public void SetEnable(bool b)
		{
			this.description.text = ((!b) ? string.Empty : string.Format(TextManager.Get(VELBEVEX.Text.Fleet.NoItem), this.GetItemName()));
		}

		public void SetEnable(int no)
		{
			// For example, no = 0 shows the message and no = 3 clears it.
			this.description.text = ((no != 0) ? string.Empty : string.Format(TextManager.Get(VELBEVEX.Text.Fleet.NoItem), this.GetItemName()));
		}

		private string GetItemName()
		{
			string result = string.Empty;
			switch (this.itemType)
			{
			case NoValidItem.ItemType.Ship:
				result = TextManager.Get(VELBEVEX.Text.Fleet.Ship);
				break;
			case NoValidItem.ItemType.Crew:
				result = TextManager.Get(VELBEVEX.Text.Fleet.Crew);
				break;
			case NoValidItem.ItemType.Parts:
				result = TextManager.Get(VELBEVEX.Text.Fleet.Parts);
				break;
			case NoValidItem.ItemType.Ration:
				// Ration takes its name from the Sally text group, unlike the other three types.
				result = TextManager.Get(VELBEVEX.Text.Sally.Ration);
				break;
			}
			return result;
		}
	}
}
