using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Small icon button view.
	/// </summary>
	public class IconSmallButtonView : MonoBehaviour
	{
		/// <summary>
		/// Gets the Button.
		/// </summary>
		public Button Button { get { return button; } }

		/// <summary>
		/// Gets the Layer.
		/// </summary>
		public RectTransform Layer { get { return layer; } }

		/// <summary>
		/// Both fields must be assigned in the prefab; Create parents new items under layer.
		/// </summary>
		[SerializeField]
		private Button button;

		[SerializeField]
		private RectTransform layer;
	}
}
