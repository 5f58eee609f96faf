/*
 * Fills a large ship icon's view from a ShipModel, wires its detail button to the ship detail
 * popup and starts loading the large icon texture, which is applied in a callback and can arrive
 * after Init returns. ChangeToFactoryMode hides the own-name, lock and belong areas and the
 * flagship mark, overriding the name-area and flagship state that Init set from the model.
 */
using UnityEngine;
using Marine.Menu.Popup;

namespace Marine.Menu
{
	public class ShipIconLarge : IconLargeBase
	{
		[SerializeField]	private ShipIconLargeView		view;

		[SerializeField]	private DetailShipPopupPresenter	detailPrefab;

		protected override IconLargeBaseView BaseView { get { return view; } }

		public void Init( ShipModel model )
		{
			view.SetName( model.Name );
			view.SetRarity( model.Rarity, model.MaxRarity, model.RarityResource.IconLargeBlank );
			view.SetRarityBackground( model.RarityResource.IconLargeBg );
			view.SetRarityFrame( model.RarityResource.IconLargeFrame );
			view.SetOverlimitCount( model.Overlimit );
			view.SetLock( model.IsLock );
			view.SetLevel( model.Level );
			view.SetNationFlag( model.CountryFlagL );
			view.SetCost( model.Cost );
			view.SetIsFlagShip( model.IsFlagShip() );
			view.SetIsScpecialAttack( model.IsSpecialAttack );
			view.SetBelongName( model.GetBelongFleetName() );
			view.SetShipTypeName( model.CategoryIconLarge );
			view.SetActiveOwnNameArea( model.IsOwnWork );
			view.SetAircraftNum( model.GetAircraftBobmer(), model.GetAircraftFighter() );

			SetDetailButtonEvent( () =>
			{
				// The popup gets a null close callback, so nothing on this icon is refreshed when
				// it closes.
				Menu.Popup.DetailShipPopupPresenter.Show( detailPrefab, model, null );
			} );

			model.LoadIconLarge( this.gameObject, tex => view.SetIcon( tex ) );

			// The lock button stays non-interactive whatever model.IsLock is; IsLock only drives
			// the displayed lock state.
			view.LockButton.interactable = false;
		}

		public void SetLockEvent( ShipModel model ) { }
		public void SetRenameEvent( ShipModel model ) { }

		public void ChangeToFactoryMode()
		{
			view.SetActiveOwnNameArea( false );
			view.SetActiveLockArea( false );
			view.SetIsFlagShip( false );
			view.SetActiveBelongArea( false );
		}
	}
}
