/*
 * Presenter for the ship evolution screen. It names its enhance type and creates the mini icon for
 * the evolved ship, which it takes from the shared evolution model's ShipAfter. The text label and
 * status hooks do nothing here.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
	public class ShipEvolution : EnhanceEvolutionBase
	{
		[SerializeField] ShipIconMini iconPrefab;

		public override EnhanceType MyEnhanceType { get { return EnhanceType.ShipEvolution; } }

		public override void SetTextLabels()
		{
		}

		public override void SetEvolutionStatus()
		{

			var before = Model.Before;
			var after = Model.After;
		}

		public override void OnCreateIcon(Transform layer, int rarity)
		{
			var item = Instantiate(iconPrefab, layer, false);
			var model = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.ShipAfter;
			item.Init(model);
		}
	}
}
