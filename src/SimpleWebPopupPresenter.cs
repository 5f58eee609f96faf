/*
 * Shows a web page in a popup that exists at most once at a time, tracked through static fields.
 * Create instantiates the prefab invisible and calls CreateWebView. That call adds a UniWebView,
 * starts loading, and turns three marker transforms into screen insets. When loading finishes,
 * OnCompleted makes the popup visible and opens it through PopupWindowManager. It passes one
 * callback that destroys the popup and clears the static, and one that shows the web view inside
 * the insets or writes a failure text. Close and OK hide the web view before closing the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// シンプルなポップアップのプレゼンター
		/// </summary>
		public class SimpleWebPopupPresenter : PopupPresenterBase
		{
			/// <summary>
			/// シンプルなポップアップのView
			/// </summary>
			[SerializeField]
			SimpleWebPopupView view = null;
			protected SimpleWebPopupView View { get { return view; } }

			// 画面に1つしかないウィンドウを管理するためにstaticを使用する
			static private PopupWindow window;
			static private SimpleWebPopupPresenter popup = null;
			static private float pointTop = 0;
			static private float pointLeft = 0;
			static private float pointBottom = 0;

			static System.Action<UniWebView> webViewCallback;
			static System.Action okCallback;

			static System.Action errorCallback;
			/// <summary>
			/// シンプルポップアップの表示
			/// </summary>
			/// <param name="view">シンプルポップアッププレハブ（シーン上にあるのではないことに注意！）</param>
			/// <param name="address">表示するweb画面のURL</param>
			/// <param name="onOk">OKボタンが押されたときのコールバック関数 Closeボタンに落とさないのでnullで良い場合は何も書かなくていい</param>
			/// <param name="title">表示するタイトル指定したなかった場合は元のやつが表示される</param>
			static public void Create(SimpleWebPopupPresenter prefab, string address, System.Action onOk = null, string title = null)
			{
				// A second Create while a popup exists does nothing.
				if (popup != null) return;

				popup = Instantiate(prefab);
				// Stays invisible until OnCompleted sets alpha back to 1.
				popup.view.CanvasGroup.alpha = 0;

				if (!string.IsNullOrEmpty(title))
				{
					popup.view.Title.text = title;
				}
				var material = popup.CreateWebView(address, onOk,
				(view2) =>
				{
				}, () =>
				{
				});
			}



			public UniWebView CreateWebView(string address, System.Action onOk, System.Action<UniWebView> onComplete, System.Action onError)
			{
				var webView = gameObject.AddComponent<UniWebView>();
				webView.Load(address);

				// WebPos 0, 1 and 2 mark the top, left and bottom edges, converted to screen
				// pixels through the canvas camera.
				Vector3 topPos = popup.Canvas.worldCamera.WorldToScreenPoint(popup.view.WebPos[0].position);
				Vector3 leftPos = popup.Canvas.worldCamera.WorldToScreenPoint(popup.view.WebPos[1].position);
				Vector3 bottomPos = popup.Canvas.worldCamera.WorldToScreenPoint(popup.view.WebPos[2].position);

				float rate = 1.0f;
				if (Application.platform == RuntimePlatform.Android)
				{
					// A 1080-wide screen against a default width of 720 gives rate 1.5.
					float scale = (float)Screen.width / (float)GameManager.DefaultScreenWidth;
					rate = scale;
				}

				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					int scale = UniWebViewHelper.screenScale;
					// The scale cancels: (Screen.width / (screenWidth × scale)) × scale equals
					// Screen.width / screenWidth.
					float scale2 = (float)Screen.width / (float)(UniWebViewHelper.screenWidth * scale);
					rate = scale2 * scale;
				}

				// Screen y counts up from the bottom, so subtracting from Screen.height gives the
				// top inset; dividing by rate converts pixels to web view units.
				pointTop = 0 + (Screen.height - (int)topPos.y) / rate;
				pointLeft = leftPos.x / rate;
				pointBottom = bottomPos.y / rate;

				webView.OnLoadComplete += OnCompleted;
				popup.view.CloseButton.OnClickAsObservableWithTime().Subscribe(x =>
				{
					webView.Hide(true, UniWebViewTransitionEdge.None, 0.1f, () =>
					{
						window.Close();
					});
				});
				// OK is wired only when a callback is given and the view has an OK button; onOk
				// runs after the window closes.
				if (onOk != null && popup.view.OkButton != null)
				{
					popup.view.OkButton.OnClickAsObservableWithTime().Subscribe(x =>
					{
						webView.Hide(true, UniWebViewTransitionEdge.None, 0.1f, () =>
						{
							window.Close();
							onOk();
						});
					});
				}

				return webView;
			}

			public void OnCompleted(UniWebView view, bool success, string errorMessage)
			{
				// Unsubscribing makes this handler run once per web view.
				view.OnLoadComplete -= OnCompleted;
				popup.view.CanvasGroup.alpha = 1;
				popup.SetBackButtonDisable(true);

				window = PopupWindowManager.Open(popup, () =>
				{
					Destroy(popup.gameObject);
					popup = null;
				}, () =>
				{
					if (success)
					{
						if (view != null)
						{
							// The left inset is reused for the right, keeping the web area
							// horizontally symmetric.
							view.insets = new UniWebViewEdgeInsets((int)pointTop, (int)pointLeft, (int)pointBottom, (int)pointLeft);
							view.Show(true, UniWebViewTransitionEdge.None, 0.4f, null);
						}
					}
					else
					{
						popup.view.Description.text = "ロードに失敗しました";
					}
				});
			}

		}
	}
}
