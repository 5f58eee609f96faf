/*
 * Binds one banner model to a UI image and, when a button is assigned, makes clicks act on the
 * model's transition type and value.
 */
using Marine;
using Marine.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class BannerIcon : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private Button button;

		public void Init(BannerModel model)
		{
			model.LoadSprite(sp => { this.icon.sprite = sp; });

			if(button != null)
			{
				button.OnClickAsObservableWithTime().Subscribe(_ => {
					Debug.Log("press");
					// TransitionValue is read per type: a scene for SceneChange, a URL for
					// OpenURL; None does nothing.
					switch (model.TransitionType) {
						case BannerTransitionType.None:
						break;
						
						case BannerTransitionType.SceneChange:
							MenuManager.Instance.ChangeScene(model.TransitionValue);
						break;

						case BannerTransitionType.Webview:
							PopupWindowManager.Open("未実装", "Webviewを開く");
						break;

						case BannerTransitionType.OpenURL:
							Application.OpenURL(model.TransitionValue);
						break;
					}
				});
			}
		}
	}
}
