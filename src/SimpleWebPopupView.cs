/*
 * Holds the inspector-set parts of the web popup and exposes each through a read-only property.
 * These are the close and OK buttons, the title and description texts, the CanvasGroup used to
 * keep it invisible while loading, a RectTransform, and the webPos markers.
 * SimpleWebPopupPresenter reads webPos 0, 1 and 2 as the top, left and bottom edges of the web
 * area, so the array needs at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// シンプルなポップアップのView
		/// </summary>
		public class SimpleWebPopupView : MonoBehaviour
		{
			/// <summary>
			/// 閉じるボタン
			/// </summary>
			[SerializeField]
			private Button closeButton = null;
			/// <summary>
			/// OKボタン
			/// </summary>
			[SerializeField]
			private Button okButton = null;

			/// <summary>
			/// タイトル
			/// </summary>
			[SerializeField]
			private Text title = null;
			/// <summary>
			/// 説明文
			/// </summary>
			[SerializeField]
			private Text description = null;

			/// <summary>
			/// キャンバスグループ
			/// </summary>
			[SerializeField]
			private CanvasGroup canvasGroup = null;

			[SerializeField]
			private RectTransform rect = null;

			[SerializeField]
			private Transform[] webPos = null;

			public Button CloseButton { get { return closeButton; } }
			public Button OkButton { get { return okButton; } }
			public Text Title { get { return title; } }
			public Text Description { get { return description; } }
			public CanvasGroup CanvasGroup { get { return canvasGroup; } }
			public RectTransform Rect { get { return rect; } }
			public Transform[] WebPos { get { return webPos; } }

		}
	}
}
