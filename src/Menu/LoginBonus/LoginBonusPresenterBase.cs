/*
 * Shared base for login bonus pages, providing visibility control, a frame delay, reward popups
 * and a tap-to-continue screen. Subclasses drive their sequences through these helpers. They
 * implement OnInit for the login sequence and OnInitMenu for the menu.
 */
using UnityEngine;
using UniRx;
using VELBEVEX.Text;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	public abstract class LoginBonusPresenterBase : MonoBehaviour
	{
		[SerializeField]
		private GameObject movable;

		[SerializeField]
		private LoginBonusGetPopup popupGetPrefab;
		[SerializeField]
		private LoginBonusGetPopup popupGetNoNextPrefab;
		[SerializeField]
		private LoginBonusGetPopup popupGetTotalPrefab;
		[SerializeField]
		private GameObject touchScreenPrefab;
		[SerializeField]
		private Transform touchScreenPosition;

		private GameObject touchScreenEffect;

		public GameObject Movable { get { return movable; } }

		public void InitCommon(bool isMenu)
		{
			SetEnable(false, isMenu);
		}

		public void SetEnable(bool enable, bool isMenu)
		{
			gameObject.SetActive(enable);
			// Only outside the menu is the movable content collapsed to zero scale when hidden;
			// menu pages keep their layout.
			if (!enable && !isMenu)
			{
				movable.transform.localScale = Vector3.zero;
			}
		}

		public abstract void OnInit(System.Action onNext);
		public abstract void OnInitMenu();

		public void WaitOneFrame(System.Action onNext, int frame = 1)
		{
			// Counts Update frames, so the default waits one frame before calling onNext.
			Observable.TimerFrame(frame, FrameCountType.Update).Subscribe(_ =>
			{
				onNext();
			});
		}

		public void ShowGetPopup(System.Action<LoginBonusGetPopup> onInit, System.Action onComplete)
		{
			ShowGetPopup(onInit, onComplete, popupGetPrefab);
		}

		public void ShowGetNoNextPopup(System.Action<LoginBonusGetPopup> onInit, System.Action onComplete)
		{
			ShowGetPopup(onInit, onComplete, popupGetNoNextPrefab);
		}

		public void ShowGetTotalPopup(System.Action<LoginBonusGetPopup> onInit, System.Action onComplete)
		{
			ShowGetPopup(onInit, onComplete, popupGetTotalPrefab);
		}

		private void ShowGetPopup(System.Action<LoginBonusGetPopup> onInit, System.Action onComplete, LoginBonusGetPopup prefab)
		{
			// Each call makes a new popup. The callback passed to Open destroys it and then
			// continues the caller's flow.
			var popup = Instantiate(prefab);
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
				onComplete();
			});
			// onInit runs after the window is opened, and the popup's own close event closes that
			// window.
			onInit(popup);
			popup.SetCloseEvent(() =>
			{
				window.Close();
			});
		}

		public void SetTouchScreen(System.Action onClick)
		{
			// The effect is created on the first call and reused on later calls.
			if(touchScreenEffect == null)
			{
				touchScreenEffect = Instantiate(touchScreenPrefab, touchScreenPosition, false);
			}
			touchScreenEffect.SetActive(true);
			// Take(1) ends the subscription after the first left click, so each call fires onClick
			// once.
			this.UpdateAsObservable()
				.Where(x => Input.GetMouseButtonDown(0))
				.Take(1)
				.Subscribe(_ =>
				{
					touchScreenEffect.SetActive(false);
					onClick();
				});
		}
	}
}
