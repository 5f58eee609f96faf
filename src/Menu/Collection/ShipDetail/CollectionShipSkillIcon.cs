/*
 * Fills one row of the skill list: a skill icon, a flagship or normal label, the skill name or an
 * empty-skill text, and the description.
 */
namespace Marine.Menu.Collection.ShipDetail
{
	using VELBEVEX.Text;
	using UnityEngine;
	using UnityEngine.UI;
	using TextCollection = VELBEVEX.Text.Collection;

	public class CollectionShipSkillIcon : MonoBehaviour 
	{
		[SerializeField]
		private Transform iconLayer;
		[SerializeField]
		private Text skillType;
		[SerializeField]
		private Text skillName;
		[SerializeField]
		private Text description;

		// スキルアイコンのプレハブ
		[SerializeField]
		private SkillIcon iconPrefab;

		// スキルアイコン
		private SkillIcon skillIcon;

		public void Init(SkillModel model, bool isFlagShip)
		{
			// The icon is created only on the first Init and is reused when the row is initialised
			// again.
			if (this.skillIcon == null)
			{
				this.skillIcon = Instantiate(this.iconPrefab, this.iconLayer, false);
			}

			this.skillIcon.Init(model, false);
			this.skillType.text = TextManager.Get(isFlagShip ? TextCollection.FlagShipSkill : TextCollection.NormalShipSkill);
			this.skillName.text = model.IsEmpty ? TextManager.Get(TextCollection.SkillEmpty) : model.Name;
			this.description.text = model.Description;
		}
	}
}
