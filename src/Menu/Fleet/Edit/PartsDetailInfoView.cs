/*
 * Exposes the transform under which the parts slot icons are created.
 */
using UnityEngine;

namespace Marine.Menu.Fleet.Edit {
	public class PartsDetailInfoView : MonoBehaviour {
		#region SerializeField
		[SerializeField] RectTransform partsBase;
		#endregion

		#region Properties
		public RectTransform PartsBase {
			get {
				return partsBase;
			}
		}
		#endregion
	}
}
