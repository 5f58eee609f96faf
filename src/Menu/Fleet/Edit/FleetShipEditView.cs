/*
 * Holds the ship-edit screen's widgets and exposes them read-only to FleetShipEditPresenter, which
 * subscribes to the buttons and fills the slot panels; SetView itself writes the ship name, fleet,
 * slot and capability labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Edit {
	public class FleetShipEditView : MonoBehaviour {
		#region SerializeField
		[SerializeField] ScrollRect scroll;
		[SerializeField] CrewDetailInfoPresenter crewDetailInfo;
		[SerializeField] PartsDetailInfoPresenter partsDetailInfo;
		[SerializeField] CommonButton autoFleetButton;
		[SerializeField] CommonButton enhanceButton;
		[SerializeField] NoValidItem noValidItem;
		[SerializeField] Text shipName;
		[SerializeField] Text capability;
		[SerializeField] Text fleetName;
		[SerializeField] Text slotName;
		[SerializeField] RectTransform shipBase;
		#endregion

		#region Properties
		public ScrollRect Scroll {
			get {
				return scroll;
			}
		}

		public CrewDetailInfoPresenter CrewDetailInfo {
			get {
				return crewDetailInfo;
			}
		}

		public PartsDetailInfoPresenter PartsDetailInfo {
			get {
				return partsDetailInfo;
			}
		}

		public CommonButton AutoFleetButton {
			get {
				return autoFleetButton;
			}
		}

		public CommonButton EnhanceButton {
			get {
				return enhanceButton;
			}
		}

		public NoValidItem NoValidItem {
			get {
				return noValidItem;
			}
		}

		public RectTransform ShipBase {
			get {
				return shipBase;
			}
		}
		#endregion

		/// <summary>
		/// A null model shows placeholders: "-" for fleet and capability, an empty slot label and
		/// the not-selected text. A ship in no fleet (FleetId 0) shows "-" as its fleet name.
		/// </summary>
		public void SetView (ShipModel model) {
			if ( model != null ) {
				fleetName.text = model.FleetId == 0 ? "-" : model.GetBelongFleetName ();
				slotName.text = model.GetBelongFleetNumber ();
				shipName.text = model.Name;
				SetCapability (model.TotalCapability);
			}
			else {
				fleetName.text = "-";
				slotName.text = string.Empty;
				shipName.text = TextManager.Get (VELBEVEX.Text.Fleet.NotSelected);
				capability.text = "-";
			}

		}

		/// <summary>
		/// Writes the number as plain decimal text.
		/// </summary>
		void SetCapability (int no) {
			capability.text = string.Format ("{0}", no);
		}
	}
}
