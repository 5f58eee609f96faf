using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Parts type micro view.
	/// </summary>
	public class PartsIconMicroView : MonoBehaviour
	{
		/// <summary>
		/// Gets the icon.
		/// </summary>
		public Image Icon { get { return icon; } }

		/// <summary>
		/// Exposed so callers set the sprite directly.
		/// </summary>
		[SerializeField]
		private Image icon;
	}
}
