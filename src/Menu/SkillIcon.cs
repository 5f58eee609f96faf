/*
 * Shows a skill's icon, treats a null model as empty by hiding the Image, and resizes it through
 * its RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class SkillIcon : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private RectTransform rect;

		public void Init( SkillModel model, bool isFade = true )
		{
			SetEmpty( model == null );

			if( model != null )
			{
				// Id 0 counts as no skill, so the icon stays hidden and nothing is loaded.
				SetEmpty( model.Id == 0 );

				if( model.Id != 0 )
				{
					model.LoadIcon( this.gameObject, sp => { if( isFade ) IconUtility.FadeInIcon( icon ); icon.sprite = sp; } );
				}
			}
		}

		public void SetEmpty( bool empty )
		{
			icon.gameObject.SetActive( !(empty) );
		}

		public void SetSize( int w, int h )
		{
			rect.sizeDelta = new Vector2( w, h );
		}
	}
}
