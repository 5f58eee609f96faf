/*
 * Fills a small ship icon view from a ShipModel, or with fixed defaults through the parameterless
 * Init, and enables the icon in both cases. The ship sprite is set later by the load callback.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class ShipIconSmall : IconSmallBase
	{
		[SerializeField]	private ShipIconSmallView	view;

		protected override IconSmallBaseView BaseView { get { return view; } }

		private bool isSuicideIcon;

		public void Init()
		{
			view.SetRarity( 6 );
			view.SetSpecialMark( false );
			SetEnable( true );
		}

		public void Init( ShipModel model )
		{
			model.LoadIconSmall( this.gameObject, sp => view.SetIcon( sp ) );
			view.SetCategoryNameIcon( model.CategoryIconSmall );
			view.SetName( model.Name );
			view.SetSpecialMark( model.IsSpecialAttack );
			view.SetRarity( model.Rarity );
			view.SetRarityBackground( model.RarityResource.IconSmallFrame );
			SetEnable( true );
		}
	}
}
