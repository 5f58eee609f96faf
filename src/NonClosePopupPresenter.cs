using System;
using UnityEngine;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// 出撃可否付与パーツ数ポップアップ表示Presenter
		/// </summary>
		public class NonClosePopupPresenter : PopupPresenterBase
		{
			/// <summary>
			/// 出撃可否付与パーツ数ポップアップ表示View
			/// </summary>
			[SerializeField] private NonClosePopupView view = null;

			/// <summary>
			/// 初期化
			/// </summary>
			/// <param name="title">ポップアップのタイトル</param>
			/// <param name="message">ポップアップのメッセージ</param>
			/// <param name="buttonText">見るボタンのテキスト</param>
			/// <param name="buttonEvent">「次へ」ボタンのイベント</param>
			public void Init(string title, string message, string buttonText, Action buttonEvent)
			{
				//各文字をセット
				view.SetString(title, message, buttonText);

				//サポートボタン押下イベント登録
				view.LinkButton.OnClickAsObservableWithTime()
					.Subscribe(_ =>
					{
						// Each call to Init adds another subscription, so calling Init twice makes
						// one click run buttonEvent twice.
						buttonEvent();
					});

				//バックボタンを無効にする
				SetBackButtonDisable(true);
			}

		}
	}
}
