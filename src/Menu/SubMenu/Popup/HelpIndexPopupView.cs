using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// ヘルプ
	/// </summary>
	public class HelpIndexPopupView : MonoBehaviour
	{
		#region シリアライズ変数

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[SerializeField]
		private Button closeButton;
		/// <summary>
		/// カテゴリ選択用ボタンのひな形
		/// </summary>
		[SerializeField]
		private HelpIndexButton buttonTemplate;
		/// <summary>
		/// コンテンツを格納する場所
		/// </summary>
		[SerializeField]
		private Transform contents;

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
		/// ヘルプ情報を初期化する
		/// </summary>
		/// <param name="data">ヘルプデータ</param>
		public void Init(HelpData data, Action<HelpData.Category> onOpenHelp)
		{
			// 各カテゴリ
			foreach (var category in data.CategoryList)
			{
				// カテゴリへの移動ボタンを生成
				var obj = Instantiate(this.buttonTemplate, this.contents, false);
				// カテゴリの名前を表示
				obj.Init(category);
				// 押下時の処理を登録
				obj.Button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onOpenHelp.Invoke(category));
			}
			// ひな形テンプレートを非表示にする
			this.buttonTemplate.gameObject.SetActive(false);
		}

		#endregion
	}
}
