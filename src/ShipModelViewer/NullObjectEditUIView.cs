/*
 * Exposes the inspector-assigned Button that NullObjectEditUIPresenter enables and listens to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標編集UI.
	/// </summary>
	public class NullObjectEditUIView : MonoBehaviour
	{
		/// <summary>
		/// ボタン.
		/// </summary>
		[SerializeField]
		[Header("ボタン")]
		private Button button;

		public Button Button
		{
			get
			{
				return button;
			}
		}
	}
}
