using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Ration
{
	/// <summary>
	/// A row of the ration list: the recipe's icon, name, effect and food cost.
	/// </summary>
	public class RationItemDetailButton : ScrollItemBase
	{
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Text rationName;
		[SerializeField]
		private Text description;
		[SerializeField]
		private Text needFood;

		private int rationId;

		/// <summary>
		/// The recipe id of the row, set by SetData.
		/// </summary>
		public int RationId { get { return rationId; } }

		public void SetData(RationModel model)
		{
			rationId = model.RationId;
			icon.sprite = model.IconLarge;
			rationName.text = model.RationName;
			description.text = model.Description;
			needFood.text = model.NeedFood.ToString();
		}

		public override void SetEnable(bool bEnable)
		{
			Button.interactable = bEnable;
		}
	}
}
