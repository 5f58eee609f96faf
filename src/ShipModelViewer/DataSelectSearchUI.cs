/*
 * Exposes the inspector-assigned search InputField that DataSelectWindowPresenter uses to filter
 * its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
	/// <summary>
	///  検索UI.
	/// </summary>
	public class DataSelectSearchUI : MonoBehaviour
	{
		/// <summary>
		/// 検索用の入力フィールド.
		/// </summary>
		[SerializeField]
		private InputField inputField;

		public InputField InputField
		{
			get
			{
				return inputField;
			}
		}
	}
}
