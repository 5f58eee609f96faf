/*
 * Shows a breakdown of status parameters for either a ShipModel or a FleetModel. Each Show passes
 * four StatusModels in a fixed order, own or ship status, then crew, then parts, then the sum, so
 * they land in view.Parameters[0] to [3]. It then writes the total capability as text, opens the
 * window and binds the close button. The ship variant also adds RevisionStatus onto the first row.
 */
namespace Marine.Menu.Popup {


	using Marine.Menu.Fleet;
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	public class DetailParamerterPopupPresenter : PopupPresenterBase {
		[SerializeField]
		private DetailParamerterPopupView view;

		#region SHIP
		public static void Show(ShipModel model, DetailParamerterPopupPresenter prefab) {
			DetailParamerterPopupPresenter popup = UnityEngine.Object.Instantiate(prefab);
			popup.SetDetailData(model.Status, model.CrewStatus, model.PartsStatus, model.CalcSumStatus());
			popup.SetPower(model.TotalCapability);
			// RevisionStatus is added onto Parameters[0], the row that holds model.Status.
			popup.SetAddDetailData(0, model.RevisionStatus);

			PopupWindow window = PopupWindowManager.Open(popup, () => {
				GameObject.Destroy(popup.gameObject);
				popup = null;
			});
			popup.view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => window.Close());
		}
		#endregion
		#region FLEET
		public static void Show(FleetModel model, DetailParamerterPopupPresenter prefab) {
			DetailParamerterPopupPresenter popup = UnityEngine.Object.Instantiate(prefab);
			popup.SetDetailData(model.ShipStatus, model.CrewStatus, model.PartsStatus, model.SumStatus);
			popup.SetPower(model.TotalCapability);
			
			PopupWindow window = PopupWindowManager.Open(popup, () => { GameObject.Destroy(popup.gameObject); });
			popup.view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => window.Close());
		}
		#endregion

		/// <summary>
		/// Maps titles[i] to view.Titles[i], so titles must not be longer than the view's array.
		/// </summary>
		public void SetParameterTile(string[] titles) {
			for (int i = 0; i < titles.Length; i++) {
				this.view.Titles[i].text = titles[i];
			}
		}

		/// <summary>
		/// Rows are filled by position, so there must not be more parameters than view.Parameters
		/// entries.
		/// </summary>
		public void SetDetailData(params StatusModel[] parameters) {
			for (int i = 0; i < parameters.Length; i++) {
				this.view.Parameters[i].SetData(parameters[i]);
			}
		}

		public void SetPower(int no) {
			this.view.Power.text = string.Format("{0}", no);
		}

		public void SetAddDetailData(int index, StatusModel model) {
			this.view.Parameters[index].SetAddData(model);
		}
	}
}
