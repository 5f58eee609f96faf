using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;
using UniRx;

namespace Marine.Menu
{
	/// <summary>
	/// Parts icon large.
	/// </summary>
	public class PartsIconLarge : IconLargeBase
	{
		[SerializeField]
		private PartsIconLargeView view;

		/// <summary>
		/// Detail popup.
		/// </summary>
		[SerializeField]
		private DetailPartsPopupPresenter detailPrefab;

		protected override IconLargeBaseView BaseView{ get { return view; } }

		/// <summary>
		/// Initialize.
		/// </summary>
		public void Init(PartsModel model)
		{
		    view.SetName(model.Name);
			view.SetLock(model.IsLock);
			view.SetType(model.TypeName);
			view.SetNationFlag(model.CountryFlagL);
			view.SetBelongName(model.GetAssignShipName());

			// Called on every Init; repeat calls may stack handlers depending on the base class.
			SetDetailButtonEvent(() => DetailPartsPopupPresenter.Show(detailPrefab, model));
			// The large icon arrives asynchronously, so the sprite may appear after Init returns.
			model.LoadIconLarge(gameObject, sp => view.SetIcon(sp));
		}

		/// <summary>
		/// Changes to factory mode.
		/// </summary>
		public void ChangeToFactoryMode()
		{
			view.SetActiveLockArea(false);
			view.SetActiveBelongArea(false);
		}

		/// <summary>
		/// Sets the lock event.
		/// </summary>
		/// <param name="model">Model.</param>
		public void SetLockEvent(PartsModel model)
		{
			view.LockButton.OnClickAsObservableWithTime(0.5f)
				.Subscribe(_ =>
				{
					// The lock sprite is refreshed only after the model finishes its lock update,
					// read back from IsLock.
					model.UpdateLock(() => view.SetLock(model.IsLock));
				});
		}
	}
}
