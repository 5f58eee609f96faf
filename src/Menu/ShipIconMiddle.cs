/*
 * Fills a middle-sized ship icon from a ShipModel, or shows the empty slot when the model is null,
 * then resets the per-use overlays and attaches the detail popup trigger. SetDetailButton chooses
 * between tap, long press or no trigger, and forces no trigger until the tutorial has ended. The
 * popup's close callback redraws the name and lock state and then calls OnDetailClose.
 * SetWeatherState shows the aircraft warning mark and hides the belong area while that mark is on.
 */
using UnityEngine;
using Marine.Menu.Popup;

namespace Marine.Menu
{
	public class ShipIconMiddle : IconMiddleBase
	{
		[SerializeField]	private ShipIconMiddleView	view;

		[SerializeField]	private DetailShipPopupPresenter	detailPrefab;

		protected override IconMiddleBaseView BaseView { get { return view; } }

		public void Init( ShipModel model, DetailButtonMode detailButtonMode = DetailButtonMode.LongPress )
		{
			// The override of SetEmpty also clears the aircraft warning mark.
			SetEmpty( (model == null) );
			if( model != null )
			{
				view.SetName( model.Name );
				view.SetSpecialMark( model.IsSpecialAttack );
				view.SetRarity( model.Rarity, model.MaxRarity, model.RarityResource.IconMiddleBlank );
				view.SetRarityFrame( model.RarityResource.IconMiddleFrame );
				view.SetRarityBg( model.RarityResource.IconMiddleBg );
				view.SetLock( model.IsLock );
				view.SetLevel( model.Level );
				view.SetTypeImage( model.CategoryIconMiddle );
				view.SetNationFlag( model.CountryFlagM );
				view.SetBelong( model.GetBelongFleetName() );
				view.SetFlagMark( model.IsFlagShip() );
				view.SetOverlimitCount( model.Overlimit );
				view.SetCost( model.Cost );
				view.SetCapability( model.Capability );
				view.SetAircraftNum( model.GetAircraftBobmer(), model.GetAircraftFighter() );
				// The lock area shows only for the player's own ships. The belong area is hidden
				// for other ships and left as it was for own ships.
				view.SetActiveLockArea( model.IsMine );
				if( !model.IsMine ) view.SetActiveBelongArea( false );
				model.LoadIconMiddle( this.gameObject, ( icon ) =>
				{
					view.FadeIn();
					view.SetIcon( icon );
				} );
			}

			// These resets also run for a null model, so a reused icon keeps no earlier warning
			// mark, disabled panel, filter data or focus.
			view.SetAircraftCantAttackMark( false );
			view.SetDisablePanel( false );
			view.ResetFilterData();
			SetFocus( false );
			SetDetailButton( model, detailButtonMode );
		}

		public void SetDetailButton( ShipModel model, DetailButtonMode mode )
		{
			// 初回チュートリアル中はとりあえず詳細を開けない
			if( !GameManager.IsTutorialEnd )
			{
				mode = DetailButtonMode.None;
			}

			// A null model attaches no observer, so an empty slot opens nothing; mode None also
			// attaches nothing.
			if( model != null )
			{
				switch( mode )
				{
				case DetailButtonMode.None:
					break;
				case DetailButtonMode.Press:
					SetObserver( () =>
					{
						Menu.Popup.DetailShipPopupPresenter.Show( detailPrefab, model, () =>
						{
							// Redrawing after close makes name or lock changes made to the model
							// while the popup was open show on the icon.
							view.SetName( model.Name );
							view.SetLock( model.IsLock );
							OnDetailClose();
						} );
					} );
					break;
				case DetailButtonMode.LongPress:
					SetLongPressObserver( () =>
					{
						Menu.Popup.DetailShipPopupPresenter.Show( detailPrefab, model, () =>
						{
							view.SetName( model.Name );
							view.SetLock( model.IsLock );
							OnDetailClose();
						} );
					} );
					break;
				}
			}
		}

		public void ChangeToFleetMode()
		{
			view.SetActiveBelongArea( false );
		}

		public void UpdateLevel( int level )
		{
			view.SetLevel( level );
		}

		public void SetWeatherState( ShipModel model, Menu.Stage.Area.StageWeatherType weather, Menu.Stage.Area.StageTimeType time )
		{
			var cant = model.CannotAircraftAttackMark( weather, time );
			view.SetAircraftCantAttackMark( cant );
			// The belong area is hidden exactly while the mark is shown, so the two never appear
			// together.
			view.SetActiveBelongArea( !(cant) );
		}

		public void SetActiveBelongArea( bool active )
		{
			view.SetActiveBelongArea( active );
		}

		public override void SetEmpty( bool isEmpty )
		{
			base.SetEmpty( isEmpty );

			view.SetAircraftCantAttackMark( false );
		}
	}
}
