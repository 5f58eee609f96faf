/*
 * Inspector references for the copy/paste panel: both buttons, a panel-wide grey-out image and a
 * separate grey-out for the paste button. NullObjectCopyPasteUIPresenter reads them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectCopyPasteUIView : MonoBehaviour
	{
		[SerializeField, Header("コピーボタン")]
		private Button copyButton;
		[SerializeField, Header("ペーストボタン")]
		private Button pasteButton;
		/// <summary>
		/// SetFieldActive(false) enables this image to grey out the whole panel.
		/// </summary>
		[SerializeField, Header("グレーアウトイメージ")]
		private Image grayoutImage;
		[SerializeField, Header("ペーストボタンのグレーアウトイメージ")]
		private  Image pasteButtonGrayoutImage;

		public Button CopyButton
		{
			get
			{
				return this.copyButton;
			}
		}

		public Button PasteButton
		{
			get
			{
				return this.pasteButton;
			}
		}

		public Image GrayoutImage
		{
			get
			{
				return this.grayoutImage;
			}
		}

		public Image PasteButtonGrayoutImage
		{
			get
			{
				return this.pasteButtonGrayoutImage;
			}
		}
	}
}
