/*
 * Drives the ship-edit menu screen: a filtered, sorted ship list plus, for the ship held in
 * FleetModelManager.Instance.CurrentShip, its crew and parts slots, labels and two action buttons.
 * CreateItem builds the list and picks the current ship. Tapping a list icon changes CurrentShip,
 * and SetData pushes it to the detail views. Slot taps, release buttons and auto-fleet go through
 * CheckCondition first, then hand off to other scenes by writing the shared FleetModelManager
 * fields those scenes use. OnInitialize needs OnAwake to have run, since it uses the ship icon and
 * the ships array that CreateItem sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using VELBEVEX.Text;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using Marine.Menu.Enhance;
using Marine.Menu.Fleet.Popup;

namespace Marine.Menu.Fleet.Edit {
	public class FleetShipEditPresenter : FleetShipListPresenterBase {
		#region CustomField
		[SerializeField] FleetShipEditView view;
		[SerializeField] ShipIconMini shipIconPrefab;
		[SerializeField] FleetCrewIconMini crewIconPrefab;
		[SerializeField] FleetPartsIconMini partsIconPrefab;
		[SerializeField] ExtraIconMini extraIconMiniPrefab;
		[SerializeField] AutoFleetShipPopupPresenter autoFleetShipPopupPrefab;
		[SerializeField] DetailCrewPopupPresenter detailCrewPopupPrefab;
		[SerializeField] DetailPartsPopupPresenter detailPartsPopupPrefab;
		[SerializeField] SimpleYesNoPopupPresenter expeditionPopupPrefab;
		#endregion

		/// <summary>
		/// Single large icon under view.ShipBase showing the current ship; created once in
		/// CreateItem and reused on every reload.
		/// </summary>
		ShipIconMini ship;
		AutoFleetShipPopupPresenter autoFleetShipPopup;
		/// <summary>
		/// Scroll index of the focused ship; UpdateShip re-initialises only the item at this index.
		/// </summary>
		int selecteShipNo;
		ShipModel shipModel;
		/// <summary>
		/// Ships in the order last loaded into the scroll, so ships[i] matches scroll item i.
		/// </summary>
		ShipModel[] ships;

		protected override SortType DefaultSortType {
			get {
				return SortType.Rarity;
			}
		}

		protected override SortingOrderType DefaultSortOrder {
			get {
				return SortingOrderType.Descending;
			}
		}

		/// <summary>
		/// One-shot flag set by IgnoreSort and cleared by the next CreateItem; while it is set,
		/// that reload keeps the current ship and puts it first instead of reselecting.
		/// </summary>
		bool isIgnoreSort;

		/// <summary>
		/// The first-ship selection here is cleared again by CreateItem unless IgnoreSort was
		/// called; CreateItem then picks the first ship of its own list. CreateParts runs after
		/// CreateItem, so the SetData inside CreateItem finds no parts icons yet and fills no parts
		/// slots.
		/// </summary>
		public override void OnAwake () {
			base.OnAwake ();
			selecteShipNo = 0;
			ships = GameModel.Instance.GetSortedShipList (FilterData, SortingBelongType.Ascending);

			if ( FleetModelManager.Instance.CurrentShip == null && ships.Length > 0 ) {
				FleetModelManager.Instance.CurrentShip = ships [ selecteShipNo ];
			}

			CreateItem (FilterData);
			CreateCrew ();
			CreateParts ();
		}

		/// <summary>
		/// Re-focuses the list on the current ship. ships is the list last loaded into the scroll by
		/// CreateItem, so indexes line up with the scroll.
		/// </summary>
		public void OnInitialize () {
			shipModel = FleetModelManager.Instance.CurrentShip;

			// Focus is cleared on every item first so only the one matching the current ship by Id
			// stays highlighted.
			scroll.ForLoop ((item, index) => {
				item.SetFocus (false);
				item.SetEnable (true);

				if ( ships [ index ].Id == shipModel.Id ) {
					item.SetFocus (true);
				}
			});

			SetData ();
		}

		/// <summary>
		/// Both handlers show an error and stop when no ship is current.
		/// </summary>
		public void OnLoadCompleted () {
			view.AutoFleetButton.Button ().OnClickAsObservableWithTime ().Subscribe (_ => {
				if ( FleetModelManager.Instance.CurrentShip == null ) {
					PopupWindowManager.Error (TextManager.Get (VELBEVEX.Text.Fleet.NoOneSelected));
					return;
				}

				// A ship whose fleet is away is not organised here; the yes/no popup offers to
				// save the fleet and switch to the Expedition scene instead.
				if ( FleetModelManager.Instance.CurrentShip.IsFleetExpedition () ) {
					var title = TextManager.Get (VELBEVEX.Text.Sally.FleetInExpedition);
					var message = TextManager.Get (VELBEVEX.Text.Sally.ExpeditionDescription);

					SimpleYesNoPopupPresenter.Create (expeditionPopupPrefab, title, message, () => {
						SallyModelManager.Instance.SaveFleet ();
						MenuManager.Instance.ChangeScene ("Expedition");
					});
					return;
				}

				// CheckCondition repeats the expedition test and adds the critical-state check
				// before the popup opens.
				CheckCondition (CreateAutoFleetPopup);
			});

			view.EnhanceButton.Button ().OnClickAsObservableWithTime ().Subscribe (_ => {
				if ( FleetModelManager.Instance.CurrentShip == null ) {
					PopupWindowManager.Error (TextManager.Get (VELBEVEX.Text.Fleet.NoOneSelected));
					return;
				}

				if ( FleetModelManager.Instance.CurrentShip.IsLevelMax () ) {
					PopupWindowManager.Error (TextManager.Get (VELBEVEX.Text.Fleet.MaxLevel));
					return;
				}

				// The ship id is handed over through EnhanceModel before the scene switch.
				EnhanceModel.Instance.SetShipEditId (FleetModelManager.Instance.CurrentShip.Id);
				MenuManager.Instance.ChangeScene ("EnhanceShipLevelUp");
			});
		}

		/// <summary>
		/// Call before the next CreateItem, for example before a re-filter, to keep the current
		/// ship selected and pinned to the top of that list.
		/// </summary>
		public void IgnoreSort () {
			isIgnoreSort = true;
		}

		/// <summary>
		/// Records the current ship as BeforeShip and pushes it to the big icon and both slot
		/// panels. With no ship both buttons are disabled. Otherwise both are enabled only while
		/// its fleet, if any, is not on expedition, and Enhance also needs the ship below max
		/// level. A non-null ship with Id 0 leaves the buttons as they were.
		/// </summary>
		void SetData () {
			shipModel = FleetModelManager.Instance.CurrentShip;
			FleetModelManager.Instance.BeforeShip = shipModel;

			ship.Init (shipModel);

			view.CrewDetailInfo.SetData (shipModel);
			view.PartsDetailInfo.SetData (shipModel);
			view.SetView (shipModel);

			if ( shipModel != null && shipModel.Id != 0 ) {
				var fleetModel = GameModel.Instance.GetFleetModelFromID (shipModel.FleetId);
				var enable = fleetModel == null || ( fleetModel != null && !fleetModel.Expedition.IsExpedition );
				view.AutoFleetButton.Enable = enable;
				view.EnhanceButton.Enable = enable && !shipModel.IsLevelMax ();
			} else if ( shipModel == null ) {
				view.AutoFleetButton.Enable = false;
				view.EnhanceButton.Enable = false;
			}
		}

		/// <summary>
		/// Rebuilds the scroll from the filtered, sorted ship list and chooses the current ship:
		/// normally CurrentShip is cleared so the first entry becomes current; after IgnoreSort it
		/// is kept.
		/// </summary>
		public override void CreateItem (ListFilterData data) {
			ship = ship ?? Instantiate (shipIconPrefab, view.ShipBase, false);

			var shipList = GameModel.Instance.GetSortedShipList (data, SortingBelongType.Ascending);

			if ( !isIgnoreSort ) {
				FleetModelManager.Instance.CurrentShip = null;
			}
			else {
				// The kept ship is moved to the front, matched by Id, so [A, B, C] with B current
				// becomes [B, A, C]. If the filter dropped it, it is inserted at index 0 and the
				// list grows by one.
				if ( shipList.Contains (FleetModelManager.Instance.CurrentShip) ) {
					var IngnoreShips = shipList.Where (ship => ship.Id == FleetModelManager.Instance.CurrentShip.Id);
					var sortedShips = shipList.Where (ship => ship.Id != FleetModelManager.Instance.CurrentShip.Id);
					shipList = IngnoreShips.Concat (sortedShips).ToArray ();
				}
				else {
					var shipListTemp = shipList.ToList ();
					shipListTemp.Insert (0, FleetModelManager.Instance.CurrentShip);
					shipList = shipListTemp.ToArray ();
				}

				isIgnoreSort = false;
			}

			ships = shipList;
			sortedNum = shipList.Length;

			// With an empty list CurrentShip stays null, and SetData then disables both buttons.
			if ( sortedNum > 0 && FleetModelManager.Instance.CurrentShip == null ) {
				FleetModelManager.Instance.CurrentShip = shipList [ 0 ];
			}

			SetData ();

			scroll.Init (view.Scroll, itemPrefab, true);
			// Items are filled by index from shipList; the one matching the current ship by Id
			// gets focus and becomes selecteShipNo.
			scroll.Load (sortedNum, (item, index) => {
				var model = shipList [ index ];

				item.Init (model, IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData (data);
				item.SetEnable (true);

				if ( FleetModelManager.Instance.CurrentShip != null && model.Id == FleetModelManager.Instance.CurrentShip.Id ) {
					ship.Init (model);
					item.SetFocus (true);
					selecteShipNo = index;
				}

				ShowState (model, item);

				//IconMiddleタップオブザーバを登録
				item.SetObserver (() => {
					//集成艦表示を初期化
					ResetDisp ();
					ship.Init (model);
					item.SetFocus (true);
					selecteShipNo = index;

					// SetData reads CurrentShip, so it is assigned first; ResetDisp above has
					// already cleared every other focus.
					FleetModelManager.Instance.CurrentShip = model;

					SetData ();
				});
			});

			view.NoValidItem.SetEnable (sortedNum);
		}

		/// <summary>
		/// Wires the crew slot icons and the release-all button.
		/// </summary>
		void CreateCrew () {
			view.CrewDetailInfo.CreateCrew (crewIconPrefab, extraIconMiniPrefab, (index) => {
				CheckCondition (() => {
					// A tap on a slot below CrewSlotCount records its crew as BeforeCrew, or null
					// when empty, clears AfterCrew and opens FleetCrewSelect. A tap past the count
					// only clears BeforeCrew.
					if ( index < shipModel.CrewSlotCount ) {
						var model = shipModel.CrewList [ index ];

						if ( model != null && model.Id != 0 ) {
							FleetModelManager.Instance.BeforeCrew = model;
						}
						else {
							FleetModelManager.Instance.BeforeCrew = null;
						}

						// Slots are handed on 1-based, so tapping the first icon (index 0) gives
						// CurrentCrewSlot 1.
						FleetModelManager.Instance.CurrentCrewSlot = index + 1;
						FleetModelManager.Instance.AfterCrew = null;
						MenuManager.Instance.ChangeScene ("FleetCrewSelect");
					}
					else {
						FleetModelManager.Instance.BeforeCrew = null;
					}
				});
			}, (index) => {
				// Long press checks the index only against CrewIds, and empty entries (null or Id
				// 0) open no popup.
				if ( index >= shipModel.CrewIds.Length ) { return; }

				var model = shipModel.CrewList [ index ];

				if ( model != null && model.Id != 0 ) {
					DetailCrewPopupPresenter.Show (detailCrewPopupPrefab, model);
				}
			});

			view.CrewDetailInfo.SetReleaseObserver (() => {
				CheckCondition (() => {
					// Release-all does nothing when every crew id is 0; otherwise it asks for
					// confirmation first.
					if ( !FleetModelManager.Instance.CurrentShip.CrewIds.Any (id => id != 0) ) { return; }

					var message = string.Format (TextManager.Get (VELBEVEX.Text.Fleet.AreYouSureToDo), TextManager.Get (VELBEVEX.Text.Fleet.AllRelease));

					PopupWindowManager.OpenSelect (TextManager.Get (VELBEVEX.Text.Fleet.Warning), message, () => {
						// On success the panel and labels are redrawn from shipModel; on a
						// communication failure all game data is reloaded and OnInitialize
						// re-syncs the list and detail views.
						FleetModelManager.Instance.CurrentShip.CrewRelease (() => {
							view.CrewDetailInfo.SetData (shipModel);
							view.SetView (shipModel);
						}, () => {
							//通信エラー処理
							GameModel.Instance.LoadData (() => {
								OnInitialize ();
							});
						});
					});
				});
			});
		}

		/// <summary>
		/// Same flow as CreateCrew for parts, using PartsSlotCount, PartsIds, FleetPartsSelect and
		/// the BeforeParts, AfterParts and CurrentPartsSlot fields.
		/// </summary>
		void CreateParts () {
			view.PartsDetailInfo.CreateParts (partsIconPrefab, extraIconMiniPrefab, (index) => {
				CheckCondition (() => {
					if ( index < shipModel.PartsSlotCount ) {
						var model = shipModel.PartsList [ index ];

						if ( model != null && model.Id != 0 ) {
							FleetModelManager.Instance.BeforeParts = model;
						}
						else {
							FleetModelManager.Instance.BeforeParts = null;
						}

						FleetModelManager.Instance.CurrentPartsSlot = index + 1;
						FleetModelManager.Instance.AfterParts = null;
						MenuManager.Instance.ChangeScene ("FleetPartsSelect");
					}
					else {
						FleetModelManager.Instance.BeforeParts = null;
					}
				});
			}, (index) => {
				if ( index >= shipModel.PartsIds.Length ) { return; }

				var model = shipModel.PartsList [ index ];

				if ( model != null && model.Id != 0 ) {
					DetailPartsPopupPresenter.Show (detailPartsPopupPrefab, model);
				}
			});

			view.PartsDetailInfo.SetReleaseObserver (() => {
				CheckCondition (() => {
					if ( !FleetModelManager.Instance.CurrentShip.PartsIds.Any (id => id != 0) ) { return; }

					var message = string.Format (TextManager.Get (VELBEVEX.Text.Fleet.AreYouSureToDo), TextManager.Get (VELBEVEX.Text.Fleet.AllCancel));

					PopupWindowManager.OpenSelect (TextManager.Get (VELBEVEX.Text.Fleet.Warning), message, () => {
						FleetModelManager.Instance.CurrentShip.PartsRelease (() => {
							view.PartsDetailInfo.SetData (shipModel);

							view.SetView (shipModel);
							// Unlike the crew release, this also refreshes the list icon at
							// selecteShipNo.
							UpdateShip (shipModel);
						}, () => {
							//通信エラー処理
							GameModel.Instance.LoadData (() => {
								OnInitialize ();
							});
						});
					});
				});
			});
		}

		/// <summary>
		/// 集成艦表示を初期化する。
		/// </summary>
		public void ResetDisp () {
			// Called by the tap handler before focusing the newly tapped item.
			scroll.ForLoop ((item, index) => {
				item.SetFocus (false);
				item.SetEnable (true);
			});
		}

		/// <summary>
		/// Re-initialises only the list item at selecteShipNo with the given model and keeps it
		/// focused.
		/// </summary>
		public void UpdateShip (ShipModel model) {
			scroll.ForLoop ((item, index) => {
				if ( selecteShipNo == index ) {
					item.Init (model, IconMiddleBase.DetailButtonMode.LongPress);
					item.SetFocus (true);
					item.SetEnable (true);
				}
			});
		}

		/// <summary>
		/// The popup instance is reused while it exists; the close callback destroys it and nulls
		/// the field so the next open creates a fresh one from defaults.
		/// </summary>
		void CreateAutoFleetPopup () {
			autoFleetShipPopup = autoFleetShipPopup ?? Instantiate (autoFleetShipPopupPrefab);

			var window = PopupWindowManager.Open (autoFleetShipPopup, () => {
				Destroy (autoFleetShipPopup.gameObject);
				autoFleetShipPopup = null;
			});

			var autoFleetData = new FleetAutoOrganaization.Data ();
			autoFleetData.SetDefault ();

			// On confirm, FleetAutoOrganaization fills crew and parts ids for the current ship.
			// The result is fitted to the ship's slots and passed to the FleetAutoShip scene as
			// CurrentRecomendedShip, a new ShipModel built from the current ship.
			autoFleetShipPopup.Init (autoFleetData, (ret) => {
				var crewIds = FleetModelManager.Instance.CurrentShip.CrewIds;
				var partsIds = FleetModelManager.Instance.CurrentShip.PartsIds;
				var currentCrewSlotMax = FleetModelManager.Instance.CurrentShip.CrewSlotMax;
				var currentPartsSlotMax = FleetModelManager.Instance.CurrentShip.PartsSlotMax;

				FleetAutoOrganaization.OrganaizationShip (ret, ref crewIds, ref partsIds, FleetModelManager.Instance.CurrentShip);

				var crewNum = Mathf.Min (FleetModelManager.Instance.CurrentShip.CrewSlotCount, crewIds.Length);
				var partsNum = Mathf.Min (FleetModelManager.Instance.CurrentShip.PartsSlotCount, partsIds.Length);

				// Keeps at most CrewSlotCount ids and pads with zeros up to CrewSlotMax; 3
				// returned ids with count 2 and max 4 give [id1, id2, 0, 0].
				crewIds = crewIds.Take (crewNum).Concat (new long [ currentCrewSlotMax - crewNum ]).ToArray ();
				partsIds = partsIds.Take (partsNum).Concat (new long [ currentPartsSlotMax - partsNum ]).ToArray ();


				// After padding the arrays are as long as CrewSlotMax and PartsSlotMax, so this
				// branch fails only when both maxima are 0.
				if ( crewIds.Length > 0 || partsIds.Length > 0 ) {
					var shipModel = new ShipModel (FleetModelManager.Instance.CurrentShip);
					shipModel.RefreshCrewAssign (crewIds);
					shipModel.RefreshPartsAssign (partsIds);
					FleetModelManager.Instance.CurrentRecomendedShip = shipModel;

					MenuManager.Instance.ChangeScene ("FleetAutoShip");
				}
				else {
					PopupWindowManager.Error (TextManager.Get (VELBEVEX.Text.Fleet.NoValidObject));
				}
			}, () => { window.Close (); });
		}

		/// <summary>
		/// Check only ever sets IsExpedition, so the array has zero or one entry.
		/// </summary>
		string[] GetCriticalState (ShipModel model) {
			var state = Check (model);
			var list = new List<string> ();

			if ( state.HasFlag (SelectStateType.IsExpedition) ) {
				list.Add (GetMessage (SelectStateType.IsExpedition, MessageType.Common));
			}

			return list.ToArray ();
		}

		/// <summary>
		/// Overlays the state message on a list item when MakeMassage returns one: Negative effect
		/// for expedition, Positive otherwise.
		/// </summary>
		void ShowState (ShipModel model, ShipIconMiddle item) {
			var state = Check (model);

			var message = MakeMassage (state, MessageType.Common);

			if ( message != null ) {
				var type = IconMiddleBase.TextEffectType.Positive;
				var isExpedition = state.HasFlag (SelectStateType.IsExpedition);
				type = isExpedition ? IconMiddleBase.TextEffectType.Negative : IconMiddleBase.TextEffectType.Positive;
				item.SetTextEffect (true, message, type);
			}
		}

		/// <summary>
		/// Builds SelectStateType flags. A ship with FleetId 0 belongs to no fleet and yields None,
		/// as does a fleet id for which no fleet is found.
		/// </summary>
		public SelectStateType Check (ShipModel model) {
			var currentState = SelectStateType.None;

			if ( model.FleetId != 0 ) {
				var fleetModel = GameModel.Instance.GetFleetModelFromID (model.FleetId);
				currentState |= ( fleetModel != null && fleetModel.Expedition.IsExpedition ? SelectStateType.IsExpedition : 0 );
			}

			return currentState;
		}

		/// <summary>
		/// Gate for every edit action. An expedition ship gets the save-and-go prompt. Otherwise
		/// any critical states are shown as one error, each formatted with the Fleet.Description
		/// text and joined by newlines. onOk runs only when neither applies.
		/// </summary>
		public void CheckCondition (Action onOk) {
			if ( FleetModelManager.Instance.CurrentShip.IsFleetExpedition () ) {
				var title = TextManager.Get (VELBEVEX.Text.Sally.FleetInExpedition);
				var message = TextManager.Get (VELBEVEX.Text.Sally.ExpeditionDescription);

				SimpleYesNoPopupPresenter.Create (expeditionPopupPrefab, title, message, () => {
					SallyModelManager.Instance.SaveFleet ();
					MenuManager.Instance.ChangeScene ("Expedition");
				});
				return;
			}

			//特定状態であれば警告を表示する
			var criticalStateList = GetCriticalState (FleetModelManager.Instance.CurrentShip);

			if ( criticalStateList.Length > 0 ) {
				string state = string.Empty;

				for (int index = 0; index < criticalStateList.Length; index++) {
					state += string.Format (TextManager.Get (VELBEVEX.Text.Fleet.Description), criticalStateList [ index ]);
					if ( index != criticalStateList.Length - 1 ) {
						state += "\n";
					}
				}

				PopupWindowManager.Error (state);
				return;
			}

			onOk ();
		}
	}
}
