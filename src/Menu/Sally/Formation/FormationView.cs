/*
 * Exposes the formation screen's containers and OK button. It also shows the formation name with
 * spaces between characters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Formation
{
	#region 座標やUI部品など自動づけするスクリプト
	public class FormationView : MonoBehaviour
	{
		[SerializeField]
		private Button okButton;
		[SerializeField]
		private RectTransform simpleShipBase;
		[SerializeField]
		private RectTransform descriptionBase;
		[SerializeField]
		private RectTransform shipBase;
		[SerializeField]
		private Text formationName;

		public Button OkButton { get { return okButton; } }
		public RectTransform SimpleShipBase { get { return simpleShipBase; } }
		public RectTransform DescriptionBase { get { return descriptionBase; } }
		public RectTransform ShipBase { get { return shipBase; } }

		public void SetFormationName( string str )
		{
			string space=str;
			// Inserts a space before each character except the first, from the end backwards so
			// the earlier indexes stay valid. "ABC" becomes "A B C", and an empty string is left
			// unchanged.
			for( int i=str.Length-1;i>0;i-- ) {
				space=space.Insert( i, " ");
			}
			formationName.text = space;
		}
	}
	#endregion
}
