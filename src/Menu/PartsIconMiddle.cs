/*
 * Fills the shared middle icon view from a parts model, or shows the empty state when the model is
 * null, and wires the detail popup to a press or a long press. Init writes every view field,
 * starts the asynchronous middle-icon load, and resets the disable panel, filter rows and focus.
 * It then registers the popup handler through SetDetailButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;

namespace Marine.Menu
{
	/// <summary>
	/// パーツ中アイコン.
	/// </summary>
	public class PartsIconMiddle : IconMiddleBase
	{
		[SerializeField]
		private PartsIconMiddleView view;
		/// <summary>
		/// Detail popup.
		/// </summary>
		[SerializeField]
		private DetailPartsPopupPresenter detailPrefab;

		protected override IconMiddleBaseView BaseView { get { return view; } }

		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <param name="model">パーツ表示モデル.</param>
		public void Init(PartsModel model, DetailButtonMode detailButtonMode = DetailButtonMode.LongPress)
		{
			SetEmpty (model == null);

			if (model != null) {
				view.SetName(model.Name);
				// Rarity is passed as both current and maximum value, so every visible slot shows
				// a star.
				view.SetRarity(model.Rarity, model.Rarity, model.RarityResource.IconMiddleBlank);
				view.SetRarityBg(model.RarityResource.IconMiddleBg);
				view.SetRarityFrame (model.RarityResource.IconMiddleFrame);
				view.SetNationFlag(model.CountryFlagM);
				view.SetTypeImage(model.CategoryIcon);
				view.SetLock(model.IsLock);
				view.SetActiveBelongArea (model.IsBelong);
				view.SetTypeName (model.TypeName);
				view.SetCapabilityAlways (model.Capability);
				view.SetActiveLockArea(model.IsMine);
				// When IsMine is false, the belong row is forced off, overriding the IsBelong call
				// above.
				if (!model.IsMine) {
					view.SetActiveBelongArea (false);
				}
				model.LoadIconMiddle (gameObject, sp => {
					// FadeIn runs only once the sprite has arrived, so the icon does not appear
					// before its image.
					view.FadeIn ();
					view.SetIcon (sp);
				});
				view.SetSkillList (model.SkillModels);
			}

			view.SetDisablePanel (false);
			view.ResetFilterData ();
			SetFocus (false);
			// Runs after the model branch and keeps the empty flag for a null model.
			SetEmpty(model == null);
			SetDetailButton (model, detailButtonMode);
		}

		/// <summary>
		/// Changes to master mode.
		/// </summary>
		public void ChangeToMasterMode()
		{
			view.SetActiveLockArea(false);
		}

		public void SetDetailButton (PartsModel model, DetailButtonMode mode)
		{
			// A null model registers no handler. After the popup closes, the lock sprite is
			// re-read from the model before OnDetailClose runs, so a lock change made in the popup
			// shows on the icon.
			if (model != null) {
				switch (mode) {
					case DetailButtonMode.None:
						break;
					case DetailButtonMode.Press:
						SetObserver (() => {
							DetailPartsPopupPresenter.Show(detailPrefab, model, () => {
								view.SetLock (model.IsLock);
							OnDetailClose ();
							});
						});
						break;
					case DetailButtonMode.LongPress:
						SetLongPressObserver (() => {
							DetailPartsPopupPresenter.Show(detailPrefab, model, () => {
								view.SetLock (model.IsLock);
							OnDetailClose ();
							});
						});
						break;
				}
			}
		}
	}
}
