namespace Marine {
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	using System;

	/// <summary>
	///LackIngotPopup
	/// </summary>
	public class LackIngotPopup : PopupPresenterBase {
		/// <summary>
		/// タイトル
		/// </summary>
		[SerializeField]
		private Text title;

		/// <summary>
		/// Noボタン
		/// </summary>
		[SerializeField]
		private Button noButton;

		/// <summary>
		/// Yesボタン
		/// </summary>
		[SerializeField]
		private Button yesButton;

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Initialize(Action actionEvent, Action canselEvent, String title) {
			this.title.text = title;
			// Each button is throttled to one click per second. Calling Initialize again adds more
			// subscriptions, so one click would then run the action more than once.
			this.noButton.OnClickAsObservableWithTime(1f).Subscribe(_ => {
				canselEvent();
			});

			this.yesButton.OnClickAsObservableWithTime(1.0f).Subscribe(_ => {
				actionEvent();
			});
		}
	}
}
