/*
 * Small ship marker whose Enable property shows or hides its GameObject through SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Formation
{
	#region 座標やUI部品など自動づけするスクリプト
	public class SimpleShip : MonoBehaviour
	{
		[SerializeField]
		private RectTransform rectTransform;

		public RectTransform Rect { get { return rectTransform; } }
		public bool Enable
		{
			set { gameObject.SetActive( value ); }
			get { return gameObject.activeSelf; }
		}
	}
	#endregion
}
