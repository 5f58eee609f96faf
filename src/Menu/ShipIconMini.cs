/*
 * Fills a mini ship icon from a ShipModel, an ItemModel or a GachaShipModel, and each path clears
 * the selection frame and the aircraft warning mark. A null ShipModel deactivates the whole
 * GameObject, while a null GachaShipModel only switches to the empty icon. Icon sprites arrive
 * through load callbacks, and the Image is disabled when the sprite is null. The selection frame,
 * special-attack icon, warning mark and unique image are null-checked before use, so a prefab may
 * leave them unassigned.
 */
using Marine;
using Marine.Menu.Gacha;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class ShipIconMini : MonoBehaviour
	{
		[SerializeField] private Image       icon;
		[SerializeField] private Image       typeIcon;
		[SerializeField] private Text        rarity;
		[SerializeField] private Image       specialAttackIcon;
		[SerializeField] private Image       background;
		[SerializeField] private GameObject  cantAircraftAttackMark;
		[SerializeField] private OutlineUV   selectionFrame;
		[SerializeField] private GameObject  iconLayer;
		[SerializeField] private Image       emptyIcon;
		[SerializeField] private GameObject  uniqueImage;

		public void Init( ShipModel model )
		{
			// SetEmpty runs before the null check, so the empty or filled layer matches the model
			// even when the object is then hidden.
			SetEmpty( ( model == null ) );
			Select( false );
			if( model != null )
			{
				gameObject.SetActive( true );

				model.LoadIconSmall( this.gameObject, sp => {
					IconUtility.FadeInIcon( icon );
					// A disabled Image shows nothing instead of Unity's plain rectangle for a null
					// sprite.
					icon.sprite = sp; icon.enabled = ( sp != null );
				} );
				typeIcon.sprite = model.CategoryIconSmall;
				rarity.text = model.Rarity.ToString();
				background.sprite = model.RarityResource.IconSmallFrame;
				SetSpecialAttackIcon( model.IsSpecialAttack );
			}
			else
			{
				gameObject.SetActive( false );
			}
			SetCantAircraftAttackMark( false );
		}

		// 装備も表示できるように
		public void Init( ItemModel item )
		{
			// item is used without a null check and SetEmpty is not called, so the earlier empty
			// or filled state stays as it was.
			Select( false );

			// Equipment uses the ship category and rarity assets, looked up through the
			// GameManager singleton by the item's Ex category and rarity.
			var c = item.Ex;
			item.LoadIcon( this.gameObject, sp => { icon.sprite = sp; icon.enabled = ( sp != null ); } );
			typeIcon.sprite = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory( c.Category ).IconSmall;
			rarity.text = c.Rarity.ToString();
			background.sprite = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetRarity( c.Rarity ).IconSmallFrame;

			SetSpecialAttackIcon( false );
			SetCantAircraftAttackMark( false );
		}

		public void InitShadow( GachaShipModel model )
		{
			SetEmpty( ( model == null ) );
			Select( false );

			if( model != null )
			{
				model.LoadIconSmall( this.gameObject, ( tex ) =>
				{
					IconUtility.FadeInIconGacha( icon );
					icon.sprite = tex; icon.enabled = ( tex != null );
				} );
				typeIcon.sprite = model.CategoryIconSmall;
				rarity.text = model.Rarity.ToString();
				background.sprite = model.RarityResource.IconSmallFrame;

				// The gacha path hides the special-attack icon whatever the model holds.
				SetSpecialAttackIcon( false );
			}

			SetCantAircraftAttackMark( false );
		}

		public void SetEmpty( bool isEmpty )
		{
			// The empty icon and the icon layer are toggled opposite to each other, so exactly one
			// of them is visible.
			emptyIcon.gameObject.SetActive( isEmpty == true );
			iconLayer.SetActive( !isEmpty );
			SetCantAircraftAttackMark( false );
		}

		public void Select( bool bSelect )
		{
			if( selectionFrame != null )
			{
				selectionFrame.gameObject.SetActive( bSelect );
			}
		}

		private void SetSpecialAttackIcon( bool isSpecialAttack )
		{
			if( specialAttackIcon != null )
			{
				specialAttackIcon.gameObject.SetActive( isSpecialAttack );
			}
		}

		public void SetUniqueImage( bool bSet )
		{
			if( uniqueImage != null ) uniqueImage.SetActive( bSet );
		}

		public void SetWeatherState( ShipModel model, Menu.Stage.Area.StageWeatherType weather, Menu.Stage.Area.StageTimeType time )
		{
			var cant = model.CannotAircraftAttackMark( weather, time );
			SetCantAircraftAttackMark( cant );
		}

		private void SetCantAircraftAttackMark( bool cantAircraftAttack )
		{
			if( cantAircraftAttackMark != null )
			{
				cantAircraftAttackMark.SetActive( cantAircraftAttack );
			}
		}
	}
}
