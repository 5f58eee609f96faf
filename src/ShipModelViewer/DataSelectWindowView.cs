/*
 * Holds the inspector references for the selection window: the template button cloned for each
 * entry, the search UI, the selection text, the OK button with its grey-out image, and the Cancel
 * button. It also holds the placeholder text shown while nothing is selected.
 * DataSelectWindowPresenter reads all of these through read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// データ選択窓.
	/// </summary>
	public class DataSelectWindowView : MonoBehaviour
	{
		/// <summary>
		/// デフォルトで表示するモデル選択中テキスト.
		/// </summary>
		public const string DefaultSelectionText = "(未選択)";

		/// <summary>
		/// モデルボタンを複製するやつ.
		/// </summary>
		[SerializeField]
		[Header("複製元のボタン")]
		private DataSelectShipButton originalButton;
		/// <summary>
		/// 検索UI.
		/// </summary>
		[SerializeField]
		[Header("検索UI")]
		private DataSelectSearchUI searchUI;
		/// <summary>
		/// 現在選択中のモデル名が表示されるテキスト.
		/// </summary>
		[SerializeField]
		[Header("選択モデルテキスト")]
		private Text selectionText;
		/// <summary>
		/// OKボタン.
		/// </summary>
		[SerializeField]
		[Header("OKボタン")]
		private Button okButton;
		/// <summary>
		/// OKボタンのグレーアウトイメージ.
		/// </summary>
		[SerializeField]
		[Header("OKボタンのグレーアウトイメージ")]
		private Image okButtonGrayoutImage;
		/// <summary>
		/// キャンセルボタン.
		/// </summary>
		[SerializeField]
		[Header("Cancelボタン")]
		private Button cancelButton;

		/// <summary>
		/// Template cloned for every entry; the presenter hides this instance after cloning.
		/// </summary>
		public DataSelectShipButton OriginalButton
		{
			get
			{
				return originalButton;
			}
		}
		
		public DataSelectSearchUI SearchUI
		{
			get
			{
				return searchUI;
			}
		}

		public Text SelectionText
		{
			get
			{
				return selectionText;
			}
		}

		public Button OKButton
		{
			get
			{
				return okButton;
			}
		}

		/// <summary>
		/// Shown while OK is disabled and hidden while OK is enabled.
		/// </summary>
		public Image OKButtonGrayoutImage
		{
			get
			{
				return okButtonGrayoutImage;
			}
		}

		public Button CancelButton
		{
			get
			{
				return cancelButton;
			}
		}
	}
}
