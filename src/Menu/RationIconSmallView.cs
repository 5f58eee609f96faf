using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Ration small icon view.
	/// </summary>
	public class RationIconSmallView : MonoBehaviour
	{
		/// <summary>
		/// Gets the Icon.
		/// </summary>
		public Image Icon { get { return icon; } }

		/// <summary>
		/// Gets the ration name.
		/// </summary>
		public Text RationName { get { return rationName; } }

		/// <summary>
		/// Gets the empty.
		/// </summary>
		public Image Empty { get { return empty; } }

		/// <summary>
		/// All three must be assigned; RationIconSmall uses them without null checks.
		/// </summary>
		[SerializeField]
		private Image icon;

		[SerializeField]
		private Text rationName;

		[SerializeField]
		private Image empty;
	}
}
