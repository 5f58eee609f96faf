/*
 * Holds one null-slot button's Button, label Text and header Text, plus the inspector colours for
 * its dimmed and highlighted looks, all exposed read-only. NullObjectButtonCorePresenter reads
 * these colours and writes them, along with label texts, onto the returned UI parts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectButton : MonoBehaviour
	{
		/// <summary>
		/// ResetHighlight gives ButtonDimColor1 to slots with no null object and ButtonDimColor2 to
		/// slots where one exists.
		/// </summary>
		[SerializeField, Header("暗くなっているときのボタン色 (新規)")]
		private Color buttonDimColor1;
		[SerializeField, Header("暗くなっているときのボタン色 (選択)")]
		private Color buttonDimColor2;
		[SerializeField, Header("ハイライト時のボタン色")]
		private Color buttonHightlightColor;
		[SerializeField, Header("暗くなっているときのラベル色")]
		private Color labelDimColor;
		[SerializeField, Header("ハイライト時のラベル色")]
		private Color labelHightlightColor;
		[SerializeField]
		private Button button;
		[SerializeField]
		private Text text;
		[SerializeField]
		private Text headerText;

		public Color LabelDimColor
		{
			get
			{
				return labelDimColor;
			}
		}

		public Color ButtonDimColor1
		{
			get
			{
				return buttonDimColor1;
			}
		}

		public Color ButtonDimColor2
		{
			get
			{
				return buttonDimColor2;
			}
		}

		public Color LabelHightlightColor
		{
			get
			{
				return labelHightlightColor;
			}
		}

		public Color ButtonHightlightColor
		{
			get
			{
				return buttonHightlightColor;
			}
		}

		public Button Button
		{
			get
			{
				return button;
			}
		}

		public Text Text
		{
			get
			{
				return text;
			}
		}

		public Text HeaderText
		{
			get
			{
				return headerText;
			}
		}
	}
}
