/*
 * Inspector references for the null-slot buttons and for the camera-reset and remove buttons with
 * their grey-out images. They are exposed read-only to NullObjectButtonCorePresenter.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectButtonCoreView : MonoBehaviour
	{
		[SerializeField]
		private NullObjectButton[] nullObjectButtonArray;
		[SerializeField, Header("選択解除ボタン")]
		private Button cameraResetButton;
		[SerializeField, Header("選択解除ボタンのグレーアウトイメージ")]
		private Image deselectGrayoutImage;
		[SerializeField, Header("ヌルオブジェクト削除ボタン")]
		private Button nullObjectRemoveButton;
		[SerializeField, Header("ヌルオブジェクト削除ボタンのグレーアウトイメージ")]
		private Image nullObjectRemoveButtonGrayoutImage;

		public NullObjectButton[] NullObjectButtonArray
		{
			get
			{
				return this.nullObjectButtonArray;
			}
		}

		public Button CameraResetButton
		{
			get
			{
				return cameraResetButton;
			}
		}

		/// <summary>
		/// Backed by deselectGrayoutImage. The presenter activates it whenever the camera-reset
		/// button is made non-interactable.
		/// </summary>
		public Image ResetButtonGrayoutImage
		{
			get
			{
				return deselectGrayoutImage;
			}
		}

		public Button NullObjectRemoveButton
		{
			get
			{
				return this.nullObjectRemoveButton;
			}
		}
		public Image NullObjectRemoveButtonGrayoutImage
		{
			get
			{
				return this.nullObjectRemoveButtonGrayoutImage;
			}
		}
	}
}
