/*
 * Manages the six parts slot icons of the ship detail panel. CreateParts builds them once, each
 * with an ExtraIconMini overlay child, and routes taps and long presses to the caller with the
 * slot index. SetData then sets every slot's look from the ship model, the player's AssignPartsCap
 * and the master data.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit {
	public class PartsDetailInfoPresenter : MonoBehaviour {
		[SerializeField] PartsDetailInfoView view;
		[SerializeField] Button releaseButton;

		/// <summary>
		/// Keyed 0 to 5 in creation order, matching indexes into extraIconMiniList and the model's
		/// PartsIds.
		/// </summary>
		Dictionary<int, FleetPartsIconMini> partsIconList = new Dictionary<int, FleetPartsIconMini> ();
		List<ExtraIconMini> extraIconMiniList = new List<ExtraIconMini> ();

		public void CreateParts (FleetPartsIconMini partsIconPrefab, ExtraIconMini extraIconMiniPrefab, System.Action<int> onClick, System.Action<int> onLongPress) {
			for (int count = 0; count < 6; count++) {
				var iconMini = Instantiate (partsIconPrefab, view.PartsBase, false);
				iconMini.Create ();
				partsIconList.Add (count, iconMini);
				var extra = Instantiate (extraIconMiniPrefab, iconMini.transform, false);
				extraIconMiniList.Add (extra);

				// Copies the loop counter so each closure reports its own slot rather than the
				// final count.
				var index = count;
				partsIconList [ count ].SetLongPressObserver (() => onLongPress (index));
				partsIconList [ count ].SetObserver (() => onClick (index));
			}
		}

		/// <summary>
		/// Each call adds another subscription to the release button.
		/// </summary>
		public void SetReleaseObserver (System.Action onRelease) {
			releaseButton.OnClickAsObservableWithTime ().Subscribe (_ => onRelease ());
		}

		/// <summary>
		/// Each slot falls into one case: no ship shows the no-ship view; slots at or past
		/// PartsSlotMax are hidden; slots below it but at or past AssignPartsCap are locked and
		/// show their ReleasePartsCapLevels value; the rest show the assigned part or an empty
		/// icon. PartsSlotMax 4 with cap 2 gives slots 0-1 usable, 2-3 locked and 4-5 hidden.
		/// isAutoFleetLayout gives overlays their auto-ship look and marks empty usable slots.
		/// </summary>
		public void SetData (ShipModel model, bool isAutoFleetLayout = false) {
			if ( releaseButton != null ) {
				releaseButton.gameObject.SetActive (model != null);
			}

			for (int index = 0; index < partsIconList.Count; index++) {
				var partsIcon = partsIconList [ index ];

				if ( model != null ) {
					partsIcon.Get.gameObject.SetActive (true);
					var isEnable = index < model.PartsSlotMax;
					extraIconMiniList [ index ].gameObject.SetActive (isEnable);
					partsIcon.gameObject.SetActive (isEnable);

					partsIcon.LockMode (false);

					if ( isEnable ) {
						if ( index < GameModel.Instance.PlayerModel.ContentsLimit.AssignPartsCap ) {
							extraIconMiniList [ index ].Enable (false);

							if ( model.PartsIds [ index ] != 0L ) {
								var id = model.PartsIds [ index ];
								var partsModel = GameModel.Instance.PartsModelList [ id ];

								partsIcon.SetData (partsModel);
								partsIcon.Get.SetEmpty (false);
							}
							else {
								partsIcon.SetData (null);

								if ( isAutoFleetLayout ) {
									extraIconMiniList [ index ].Enable (true);
									extraIconMiniList [ index ].NoValidShip ();
								}
							}
						}
						else {
							if ( isAutoFleetLayout ) {
								extraIconMiniList [ index ].SetAutoShipMode ();
							}
							extraIconMiniList [ index ].SetNumber (GameModel.Instance.MasterModel.ReleasePartsCapLevels [ index ], ExtraIconMini.IconType.Parts);
							partsIcon.SetData (null);
							partsIcon.LockMode (true);
						}
					}
					else {
						if ( isAutoFleetLayout ) {
							extraIconMiniList [ index ].SetAutoShipMode ();
						}
						extraIconMiniList [ index ].SetNumber (GameModel.Instance.MasterModel.ReleasePartsCapLevels [ index ], ExtraIconMini.IconType.Parts);
						partsIcon.SetData (null);
					}
				}
				else {
					partsIcon.gameObject.SetActive (true);

					extraIconMiniList [ index ].SetNoShipMode ();
					partsIcon.SetNoShipView ();
					partsIcon.SetData (null);
				}
			}
		}

		void RemoveParts () {
			var partsCount = partsIconList.Count;
			for (int index = 0; index < partsCount; index++) {
				Destroy (partsIconList [ index ].gameObject);
				partsIconList.Remove (index);
			}
		}
	}
}
