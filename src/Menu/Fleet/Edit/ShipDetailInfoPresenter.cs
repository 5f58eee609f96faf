/*
 * Feeds a ship's capability, skill and status graph to its view. Foreground, background, animation
 * and layer calls are passed through to the GraphManager, and the button setters only subscribe
 * handlers supplied by the caller.
 */
using UnityEngine;
using UniRx;

namespace Marine.Menu.Fleet.Edit {
	public class ShipDetailInfoPresenter : MonoBehaviour {
		[SerializeField] ShipDetailInfoView view;
		[SerializeField] GraphManager graphManager;

		public void SetPopupLayer (Canvas canvas) {
			graphManager.SetLayer (canvas, "Popup");
		}

		public void OnForeground () {
			graphManager.OnForeground ();
		}

		public void OnBackground () {
			graphManager.OnBackground ();
		}

		public void OnStartAnimation () {
			graphManager.StartAnimation ();
		}

		public void OnEndAnimation () {
			graphManager.EndAnimation ();
		}

		public void SetDetailSkillObserver (System.Action onClick) {
			view.SkillDetailButton.OnClickAsObservableWithTime ().Subscribe (_ => onClick ());
		}

		public void SetDetailGraphObserver (System.Action onClick) {
			view.GraphDetailButton.OnClickAsObservableWithTime ().Subscribe (_ => onClick ());
		}

		/// <summary>
		/// Reads TotalCapability, SumStatus and the model itself, so a null model throws here.
		/// </summary>
		public void SetData (ShipModel model) {
			view.SetPower (model.TotalCapability);
			view.Skill.SetData (model);
			graphManager.SetData (model.SumStatus, -1);
		}

		public void SetPower (int no) {
			view.SetPower (no);
		}
	}
}
