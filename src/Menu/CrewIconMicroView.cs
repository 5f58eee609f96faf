/*
 * Exposes the serialized icon Image of a micro crew icon through a read-only property.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class CrewIconMicroView : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Image icon;

		public UnityEngine.UI.Image Icon { get { return this.icon; } }
	}
}
