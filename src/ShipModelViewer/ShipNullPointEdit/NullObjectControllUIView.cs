/*
 * Inspector-wired references for the null-object control panel, exposed read-only to
 * NullObjectControllUIPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectControllUIView : MonoBehaviour
	{
		[SerializeField, Header("ヌルのドロップボタン")]
		private Button nullDropButton;
		[SerializeField, Header("テキストの表示設定Toggle")]
		private Toggle showTextToggle;
		[SerializeField, Header("回転スライダー")]
		private SliderWithValueLabelPresenter rotationSlider;
		[SerializeField, Header("座標入力フィールド")]
		private PositionUIPresenter positionUI;
		/// <summary>
		/// The controller enables this image while no null object is selected and disables it on
		/// selection.
		/// </summary>
		[SerializeField, Header("Toggle グレーアウトイメージ")]
		private Image dropButtonGrayoutImage;
		[SerializeField, Header("コピー＆ペーストUI")]
		private NullObjectCopyPasteUIPresenter copyPasteUI;
		[SerializeField, Header("ライン表示Toggle")]
		private Toggle showLineToggle;

		public Button NullDropButton
		{
			get
			{
				return this.nullDropButton;
			}
		}

		public Toggle ShowTextToggle
		{
			get
			{
				return this.showTextToggle;
			}
		}

		public SliderWithValueLabelPresenter RotationSlider
		{
			get
			{
				return this.rotationSlider;
			}
		}

		public PositionUIPresenter PositionUIPresenter
		{
			get
			{
				return this.positionUI;
			}
		}

		public Image DropButtonGrayoutImage
		{
			get
			{
				return this.dropButtonGrayoutImage;
			}
		}

		public NullObjectCopyPasteUIPresenter CopyPasteUI
		{
			get
			{
				return this.copyPasteUI;
			}
		}

		public Toggle ShowLineToggle
		{
			get
			{
				return this.showLineToggle;
			}
		}

	}
}
