/*
 * Exposes the inspector-assigned ship container, the "no ship" text and the disabling overlay
 * image of a ship group, through read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Confirm
{
	#region 座標やUI部品など自動づけするスクリプト
	public class ShipGroupView : MonoBehaviour
	{
		[SerializeField] private Transform shipBase;
		[SerializeField] private Text noShipText;
		[SerializeField] private Image disablePannel;

		public Transform ShipBase { get { return shipBase; } }
		public Text NoShipText { get { return noShipText; } }
		public Image DisablePannel { get { return disablePannel; } }


	}
	#endregion
}
