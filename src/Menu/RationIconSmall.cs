using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Ration small icon.
	/// </summary>
	public class RationIconSmall : MonoBehaviour
	{
		/// <summary>
		/// Gets the ration identifier.
		/// </summary>
		public int RationId {
			get {
				return rationItemId;
			}
		}

		/// <summary>
		/// Gets the button.
		/// </summary>
		public Button Button { get { return button; } }

		[SerializeField]
		private RationIconSmallView view;

		[SerializeField]
		private Button button;

		/// <summary>
		/// Ration item identifier.
		/// </summary>
		private int rationItemId;

		/// <summary>
		/// The cost.
		/// </summary>
		private int cost;

		/// <summary>
		/// Sets the ration model data.
		/// </summary>
		/// <param name="model">Model.</param>
		public void SetData(RationModel model)
		{
			// A null model switches the slot to its empty state and resets the id to 0.
			var enable = model != null ? true : false;

			view.Icon.enabled = enable;

			if (enable) {
				view.Icon.sprite = model.IconLarge;
				rationItemId = model.RationId;
				view.Icon.gameObject.SetActive (true);
				view.RationName.text = model.RationName;
				view.Empty.gameObject.SetActive (false);
			} else {
				// Zero is what RationId reports for an empty slot.
				rationItemId = 0;
				view.Icon.gameObject.SetActive (false);
				view.RationName.text = null;
				view.Empty.gameObject.SetActive (true);
			}
		}
	}
}
