/*
 * Shows the VIP login bonus page. In the login sequence it plays In, waits for a touch and plays
 * Out before calling onNext, or calls onNext at once when no VIP bonus was received. In the menu
 * it shows the current rank and a button that opens the VIP list popup.
 */
using UnityEngine;
using UniRx;
using static VELBEVEX.Network.CommonHome;
using UnityEngine.UI;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusVIPPresenter : LoginBonusPresenterBase
	{
		[SerializeField]
		private LoginBonusVIPItem current;
		[SerializeField]
		private Button VipBonusListButton;
		[SerializeField]
		private Animator anime;
		[SerializeField]
		private LoginBonusVIPPopup vipPopupPrefab;

		private LoginBonusVIPModel model;

		private System.Action onNext;

		private enum Stage
		{
			Begin,
			EndWait,
			End,
		}

		public override void OnInit(System.Action onNext)
		{
			this.onNext = onNext;

			model = SingletonClass<LoginBonusModelManager>.Instance.VIPModel;
			// With no VIP bonus today, the page is skipped without being shown.
			if (!model.IsGet)
			{
				this.onNext();
				return;
			}

			current.Initialize(model.Current, false);

			// The list button is for the menu only.
			VipBonusListButton.gameObject.SetActive (false);
			UpdateStage(Stage.Begin);
		}

		public override void OnInitMenu()
		{
			model = SingletonClass<LoginBonusModelManager>.Instance.VIPModel;
			current.Initialize(model.Current, true);
			VipBonusListButton.gameObject.SetActive (true);

			// Each click opens a new VIP list popup built from the current model.
			VipBonusListButton.OnClickAsObservableWithTime ().Subscribe ( _ => {
				ShowVipBonusListPopup();
			});
		}

		private void ShowVipBonusListPopup()
		{
			ShowVIPPopup();
		}

		private void UpdateStage(Stage stage)
		{
			switch (stage)
			{
				case Stage.Begin:
					// The page becomes visible here, at the start of the sequence, and stays at
					// zero scale until In plays a frame later.
					SetEnable(true, false);
					anime.transform.localScale = Vector3.zero;
					WaitOneFrame(() =>
					{
						anime.PlayAsObservable("In").Subscribe((info) =>
						{
							UpdateStage(Stage.EndWait);
						});
					});
					break;
				case Stage.EndWait:
					SetTouchScreen(() =>
					{
						UpdateStage(Stage.End);
					});
					break;
				case Stage.End:
					anime.PlayAsObservable("Out").Subscribe(info =>
					{
						onNext();
					});
					break;
			}
		}

		public void ShowVIPPopup()
		{
			var popup = Instantiate(vipPopupPrefab);
			// The close callback only destroys the popup; the popup's own close action closes the
			// window.
			var window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
			});
			popup.Init(model, () =>
			{
				window.Close();
			});
		}
	}
}
