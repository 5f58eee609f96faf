/*
 * Fills a help-contents popup from one category. It sets the heading, then clones the template
 * entry once for each contents item under the template's own parent, and each clone lays out its
 * own data. Finally it hides the template. The presenter calls Init and subscribes to CloseButton
 * separately.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// ヘルプコンテンツポップアップ
	/// </summary>
	public class HelpContentsPopupView : MonoBehaviour
	{
		#region シリアライズ変数

		/// <summary>
		/// タイトルテキスト
		/// </summary>
		[SerializeField]
		private Text titleText;
		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[SerializeField]
		private Button closeButton;
		/// <summary>
		/// データのプレハブ
		/// </summary>
		[SerializeField]
		private HelpDataPresenter dataPrefab;

		#endregion


		#region プロパティ

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public Button CloseButton
		{
			get
			{
				return this.closeButton;
			}
		}

		#endregion

		#region 処理関数

		/// <summary>
		/// ヘルプコンテンツを初期化する
		/// </summary>
		/// <param name="data">ヘルプデータカテゴリ</param>
		public void Init(HelpData.Category data)
		{
			// 見出しを設定
			this.titleText.text = data.Title;

			// 各コンテンツのデータを表示
			foreach (HelpData.Contents contents in data.ContentsList)
			{
				HelpDataPresenter obj = Instantiate(this.dataPrefab, this.dataPrefab.transform.parent, false);
				obj.Initialize(contents);
				// Instantiate appends the clone as the last child, and index childCount - 2 moves
				// it to second-to-last. Whatever was last before this step stays last.
				obj.transform.SetSiblingIndex(this.dataPrefab.transform.parent.childCount - 2);
				// A clone copies the template's active state, and the template is hidden after
				// Init, so each clone is switched on explicitly.
				obj.gameObject.SetActive(true);
			}

			// ひな形は非表示のままにする
			this.dataPrefab.gameObject.SetActive(false);
		}

		#endregion
	}
}
