/*
 * Runs the fleet editing screen: a scrolling list of fleet buttons, six ship slots, and the
 * selected fleet's skill, formation and cost. OnAwake must run first: it builds the buttons and
 * restores the selected fleet index. OnInitialize then binds that fleet and draws the screen, and
 * OnLoadCompleted wires the click handlers. Handlers share selectedFleetNo and set state on the
 * FleetModelManager singleton before moving to another scene. Every ChangeScene call here is
 * preceded by SallyModelManager.SaveFleet. Each handler that changes the fleet first checks
 * whether the fleet is on an expedition and, if so, shows the expedition popup instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Fleet.Popup;
using Marine.Menu.Popup;
using Marine.Menu.Sally;

namespace Marine.Menu.Fleet.Edit
{
	public class FleetEditPresenter : MonoBehaviour
	{
		[SerializeField]
		FleetEditView view;
		/// <summary>艦船ボタンプレハブ</summary>
		[SerializeField]
		ShipIconMiddle shipButtonPreab;

		/// <summary>艦船編集ボタンプレハブ</summary>
		[SerializeField]
		ShipEditButton shipEditButtonPreab;

		/// <summary>艦隊ボタンプレハブ</summary>
		[SerializeField]
		FleetButton itemPrefab;

		/// <summary>艦隊詳細ポップアッププレハブ</summary>
		[SerializeField]
		DetailParamerterPopupPresenter fleetDetailPopupPrefab;

		/// <summary>自動編成ポップアッププレハブ</summary>
		[SerializeField]
		AutoFleetOrganizationPopupPresenter autoFleetOrganizationPopupPrefab;

		/// <summary>艦船詳細ポップアッププレハブ</summary>
		[SerializeField]
		DetailShipPopupPresenter detailShipPopupPrefab;

		/// <summary>陣形アイコンのプレハブ</summary>
		[SerializeField]
		FormationIcon formationPrefab;

		/// <summary>編集用スキルアイコンプレハブ</summary>
		[SerializeField]
		DetailSkillButton detailSkillPrefab;

		/// <summary>艦隊バッジプレハブ</summary>
		[SerializeField]
		FleetBadge fleetBadgePrefab;

		/// <summary>凍装備数表示アイコンプレハブ</summary>
		[SerializeField]
		ExtraIconMiddle extraIconMiddlePrefab;

		/// <summary>遠征警告ダイアログのプレハブ</summary>
		[SerializeField]
		SimpleYesNoPopupPresenter expeditionConfirmPrefab;



		/// <summary>スクロール機能</summary>
		private ScrollAssistant<FleetButton> scroll = new ScrollAssistant<FleetButton>();

		/// <summary>艦半身ボタンのリスト</summary>
		private Dictionary<int, ShipIconMiddle> shipButton = new Dictionary<int, ShipIconMiddle>();

		/// <summary>艦隊編集ボタンのリスト</summary>
		private List<ShipEditButton> shipEditButton = new List<ShipEditButton>();

		/// <summary>艦隊バッジのリスト</summary>
		private List<FleetBadge> fleetBadge = new List<FleetBadge>();

		/// <summary>艦半身に付与するアイコンのリスト</summary>
		private List<ExtraIconMiddle> extraIconMiddle = new List<ExtraIconMiddle>();

		/// <summary>艦隊詳細ポップアップ</summary>
		private DetailParamerterPopupPresenter fleetDetailPopup;

		/// <summary>自動編成画面</summary>
		private AutoFleetOrganizationPopupPresenter autoFleetOrganizationPopup;

		/// <summary>陣形アイコン</summary>
		private FormationIcon formationIcon;

		/// <summary>スキルボタン</summary>
		private DetailSkillButton skillButton;

		/// <summary>選択された艦隊の番号</summary>
		private int selectedFleetNo;

		/// <summary>Awake処理</summary>
		public void OnAwake()
		{
			this.scroll.Init(this.view.Scroll, this.itemPrefab, true);
			// One fleet button per fleet model, so scroll.Items[i] and FleetModelList[i] refer to
			// the same fleet throughout this class.
			this.scroll.Add(SingletonClass<GameModel>.Instance.FleetModelList.Count);
			this.CreateShipButton();
			this.CreateFormaiton();
			this.CreateSkillButton();

			// Read after the buttons exist; OnInitialize and every handler index FleetModelList
			// with this value.
			this.selectedFleetNo = SingletonClass<SallyModelManager>.Instance.LoadFleet();
		}

		/// <summary>初期化</summary>
		public void OnInitialize()
		{
			var currentFleetModel = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];

            currentFleetModel.RefreshShipAssign(currentFleetModel.ShipIds, true);
			// Both references point at the same model here; CreateAutoFleetPopup later reads
			// CurrentFleet.ShipSlotCount.
			SingletonClass<FleetModelManager>.Instance.BeforeFleet = currentFleetModel;
			SingletonClass<FleetModelManager>.Instance.CurrentFleet = currentFleetModel;
			// SetButtonData focuses Items[selectedFleetNo], so the list and the ship panel show
			// the same fleet.
			this.SetButtonData();
			this.SetShipData(currentFleetModel);
		}

		/// <summary>ロード完了後イベント</summary>
		public void OnLoadCompleted()
		{
			this.view.BreakUpButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				var model = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];
				
				// 出撃中チェック
				if(model.Expedition.IsExpedition)
				{
					ShowExpeditionPopup();
					return;
				}

				// An empty fleet cannot be broken up, so an error is shown and no confirmation
				// dialog opens.
				if(model.ShipIds.Length == 0)
				{
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Sally.NoShip));
					return;
				}

				string title = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.Warning);
				string message = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.AreYouSureToRelease);
				PopupWindowManager.OpenSelect(title, message, () => {
					
					// The fleet is looked up again with the index current at confirmation time.
					var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[ this.selectedFleetNo];
					fleetModel.FleetRelease(() => {
						
						// After FleetRelease, the first callback redraws the slots and fleet
						// buttons from the same model; the second reloads all GameModel data and
						// reruns OnInitialize.
						this.SetShipData(fleetModel);
						this.SetButtonData();
					}, () => 
					{
						SingletonClass<GameModel>.Instance.LoadData(()=> OnInitialize());
					});
				}, null, false);
			});

			this.view.AutoFleetButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ => 
			{
				var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[ this.selectedFleetNo];
				// A ship is a candidate if it already belongs to this fleet or has FleetId 0.
				// Example: every ship assigned to fleets 2 and 3 while fleet 1 is being edited
				// gives false, so the NoValidShips error is shown.
				bool isShipExist = SingletonClass<GameModel>.Instance.ShipModelList.Values
					.Any(ship => ship.FleetId == fleetModel.Id || ship.FleetId == 0);

				// 出撃中チェック
				if(fleetModel.Expedition.IsExpedition)
				{
					ShowExpeditionPopup();
					return;
				}
				if(isShipExist)
				{
					this.CreateAutoFleetPopup();
				}
				else
				{
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoValidShips));
				}

			});

			// shipButton holds keys 0 to 5, and shipEditButton is in the same order, so one index
			// pairs a slot's two buttons.
			for(int i = 0; i < this.shipButton.Count; i++)
			{
				// The copy gives each closure its own slot number instead of the shared loop
				// variable.
				int index = i;

				
				this.shipButton[index].SetObserver(()=>
				{
					var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];
					
					// 出撃中チェック
					if(fleetModel.Expedition.IsExpedition)
					{
						ShowExpeditionPopup();
						return;
					}

					// Taps on locked slots, those at or above ShipSlotCount, are ignored.
					if(index >= fleetModel.ShipSlotCount) return;

					bool isSetBefore = fleetModel.ShipIds != null && index < fleetModel.ShipIds.Length && fleetModel.ShipIds[index] != 0;
					if(isSetBefore) {
						SingletonClass<FleetModelManager>.Instance.BeforeShip = fleetModel.ShipList[index];
						// CurrentShipSlot is 1-based for an occupied slot, and 0 marks an empty
						// one. Tapping the third slot holding a ship gives 3, and tapping an empty
						// slot gives 0.
						SingletonClass<FleetModelManager>.Instance.CurrentShipSlot = index+1;
					} else {
						SingletonClass<FleetModelManager>.Instance.BeforeShip = null;
						SingletonClass<FleetModelManager>.Instance.CurrentShipSlot = 0;
					}
					// Cleared so no earlier choice carries into the ship select scene.
					SingletonClass<FleetModelManager>.Instance.AfterShip = null;

					SingletonClass<SallyModelManager>.Instance.SaveFleet();
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipSelect", null, null, false, TransitionType.Loading);
				});

				this.shipEditButton[index].SetObserver(()=>
				{
					var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];
					
					// 出撃中チェック
					if(fleetModel.Expedition.IsExpedition)
					{
						ShowExpeditionPopup();
						return;
					}

					// SetShipData makes this edit button active only for occupied slots inside the
					// slot count.
					SingletonClass<FleetModelManager>.Instance.CurrentShip = fleetModel.ShipList[index];
					// 現在編成中の情報を保管
					SingletonClass<SallyModelManager>.Instance.SaveFleet();
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit", null, null, false, TransitionType.Loading);
				});
				
			}

			this.view.DetailInfoButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				var fleet = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];
				DetailParamerterPopupPresenter.Show(fleet, fleetDetailPopupPrefab);
			});

			// Selecting a fleet clears focus on every button, focuses the tapped one, stores the
			// index in both this class and SallyModelManager, rebinds FleetModelManager, and
			// redraws the slots.
			this.scroll.ForLoop((item, index) => {
				item.SetObserver(()=> 
				{
					foreach(var fleetButton in scroll.Items)
					{
						fleetButton.ResetFocus();
					}
					
					item.SetFocus(true);
					this.selectedFleetNo = index;
					
					SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex = index;
					var selectedFleet = SingletonClass<GameModel>.Instance.FleetModelList[this.selectedFleetNo];
					SingletonClass<FleetModelManager>.Instance.BeforeFleet = selectedFleet;
					SingletonClass<FleetModelManager>.Instance.CurrentFleet = selectedFleet;
					this.SetShipData(selectedFleet);
				});
			});		
		}

		/// <summary>艦半身ボタンを生成して、ボタンリスト内に登録する</summary>
		private void CreateShipButton()
		{
			// A fixed six slots, matching the six-step loop in SetShipData. The extra icon and
			// badge are children of each ship button.
			for(int i = 0; i < 6; i++)
			{
				var button = Instantiate(this.shipButtonPreab, this.view.ShipBase, false);
				button.name = "ShipIconMiddle" + i;
				button.SetEmpty(true);
				button.ChangeToFleetMode();
				this.shipButton.Add( i, button);

				var shipEditButton = Instantiate(this.shipEditButtonPreab, this.view.ShipEditBase, false);
				this.shipEditButton.Add(shipEditButton);

				var extraIcon = Instantiate(this.extraIconMiddlePrefab, button.transform, false);
				this.extraIconMiddle.Add(extraIcon);

				var badge = Instantiate(this.fleetBadgePrefab, button.transform, false);
				badge.SetNumber(i);
				// Moves the badge left and down by 70% of its size; a 40×40 badge shifts 28 units
				// on each axis.
				badge.transform.localPosition -= new Vector3(badge.Rect.sizeDelta.x, badge.Rect.sizeDelta.y, 0f) * 0.7f;
				this.fleetBadge.Add(badge);
			}
		}

		/// <summary>陣形アイコンを生成する</summary>
		private void CreateFormaiton()
		{
			this.formationIcon = Instantiate(this.formationPrefab , this.view.FormationBase, false);
			this.formationIcon.EnableButton(true);
			this.formationIcon.SetObserver(()=> 
			{
				
				var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[ this.selectedFleetNo];
				// 出撃中チェック
				if(fleetModel.Expedition.IsExpedition)
				{
					ShowExpeditionPopup();
					return;
				}

				SingletonClass<SallyModelManager>.Instance.SaveFleet();
				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetFormation", null, null, false, TransitionType.Loading);
			});
		}
		
		private void CreateSkillButton()
		{
			// Created once; SetSkill only changes its data.
			this.skillButton = Instantiate(this.detailSkillPrefab, view.SkillButtonBase, false);
		}

		/// <summary>艦隊の情報を表示する</summary>
		private void SetShipData(FleetModel fleet)
		{
			// A null ShipList counts as zero ships, so every unlocked slot draws as empty.
			int shipCount = fleet.ShipList == null ? 0 : fleet.ShipList.Length;
			for(int i = 0; i < 6; i++)
			{
				// 艦シンボルを検索
				var button = this.shipButton[ i];
				bool isActive = i < fleet.ShipSlotCount;
				this.shipEditButton[i].gameObject.SetActive(isActive);
				
				if(i < fleet.ShipSlotCount) {
					// A slot holds a ship only if it is within the ship count and its id is
					// nonzero. Example: 4 slots and ShipIds {12, 0, 7} show ships in slots 0 and
					// 2, leave slots 1 and 3 empty, and lock slots 4 and 5.
					bool isExistShip = i < shipCount && fleet.ShipIds[i] != 0;
					if(isExistShip)
					{
						long shipId = fleet.ShipIds[i];
						ShipModel shipModel = SingletonClass<GameModel>.Instance.ShipModelList[shipId];
						button.Init(shipModel, IconMiddleBase.DetailButtonMode.LongPress);
						button.SetEmpty(false);
						this.shipEditButton[i].gameObject.SetActive(true);
					}
					else
					{
						button.SetEmpty(true);
						button.SetFocus(false);
						this.shipEditButton[i].gameObject.SetActive(false);
					}
					button.ChangeToFleetMode();
					this.extraIconMiddle[i].Enable(false);
				} else {
					// Locked slots show the value from ReleaseShipCapLevels for that slot index.
					this.extraIconMiddle[i].SetNumber(SingletonClass<GameModel>.Instance.MasterModel.ReleaseShipCapLevels[i]);
					button.SetEmpty(true);
					button.SetFocus(false);
					this.shipEditButton[i].gameObject.SetActive(false);
				}
			}

			this.SetSkill(fleet);
			this.SetFormation(fleet);
			this.SetCost(fleet);
			
			this.view.SetFleetInfo(fleet);
			// Disabled during an expedition; the click handlers repeat the check as well.
			this.view.AutoFleetButton.Enable = !fleet.Expedition.IsExpedition;
			this.view.BreakUpButton.Enable = !fleet.Expedition.IsExpedition;
		}

		/// <summary>艦隊ボタンの情報を表示する</summary>
		private void SetButtonData()
		{
			this.scroll.ForLoop((item, index) => {
				FleetModel fleet = 
					SingletonClass<GameModel>.Instance.FleetModelList[index];
				item.Init();
				item.ResetFocus();
				item.SetOnExpedition(fleet.Expedition.IsExpedition);
				item.SetData(fleet);
				// Fleets with a positive ReleaseLevel show a lock with that level, and their
				// button is disabled.
				if(fleet.ReleaseLevel > 0)
				{
					item.ShowLock(fleet.ReleaseLevel);
					item.Enable = false;
				}
			});
			this.scroll.Items[this.selectedFleetNo].SetFocus(true);
			// The first fleet always shows the selected-flag icon, whichever fleet has focus.
			this.scroll.Items[0].IsShowSelectedFlagIcon = true;
		}

		private void SetSkill(FleetModel model)
		{
			// The skill is read only when the first id is nonzero; otherwise null is passed and no
			// flagship skill is shown.
			var flagshipSkill = model.ShipIds.Length > 0 && model.ShipIds[0] != 0? model.ShipList[0].FlagshipSkill : null;
			
			this.skillButton.SetData(DetailSkillButton.Type.ShipSkillDetail,flagshipSkill ,true);
		}

		private void SetFormation(FleetModel model)
		{
			this.formationIcon.SetData(model.Formation);
		}
		
		/// <summary>
		/// コストを設定
		/// </summary>
		/// <param name="model">艦隊情報</param>
		private void SetCost(FleetModel model)
		{
			// An empty fleet shows 0 without calling GetCost.
			var current = model.ShipIds.Length == 0 ? 0 :model.GetCost();
			var max = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost;
			
			this.view.Cost.text = string.Format("{0}",current);
			this.view.MaxCost.text = string.Format("{0}", max);
			// Only a strictly higher cost uses LowColor: 52 against a limit of 50 is highlighted,
			// while 50 keeps the default color.
			if(current > max)
			{
				this.view.Cost.color = MenuConfig.LowColor;
			}
			else
			{
				this.view.Cost.color = MenuConfig.DefaultColor;
			}
		}

		/// <summary>選択艦隊番号を指定する</summary>
		/// <param name="no"></param>
		public void SetSelectedNo(int no)
		{
			// Only the field changes; the screen is redrawn only by OnInitialize or a fleet
			// selection.
			this.selectedFleetNo = no;
			
		}
		
		/// <summary>自動艦隊編成用ポップアップウィンドウを生成する</summary>
		private void CreateAutoFleetPopup()
		{
			var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[ this.selectedFleetNo];
			// An existing popup is reused; the close callback destroys it and clears the field, so
			// the next open makes a new one.
			autoFleetOrganizationPopup = autoFleetOrganizationPopup ?? Instantiate(this.autoFleetOrganizationPopupPrefab);
			
			var window = PopupWindowManager.Open(autoFleetOrganizationPopup, () =>
			{
				Destroy(autoFleetOrganizationPopup.gameObject);
				autoFleetOrganizationPopup = null;
			});
			
			var data = new FleetAutoOrganaization.Data();
			data.SetDefault();
			
			autoFleetOrganizationPopup.Init(data,
				ret =>
				{
					var shipSlot = SingletonClass<FleetModelManager>.Instance.CurrentFleet.ShipSlotCount;
					// The organized ids are cut to the current fleet's slot count: six candidates
					// with four slots keep the first four.
					var arrayShipsID = FleetAutoOrganaization.OrganaizationFleet(ret, fleetModel).Take(shipSlot).ToArray();
					if (arrayShipsID.Length > 0)
					{
						// 推奨艦隊情報を作成
						var orgFleet = new FleetModel(fleetModel);
						orgFleet.RefreshShipAssign(arrayShipsID, false);
						SingletonClass<FleetModelManager>.Instance.CurrentRecomendedFleet = orgFleet;
						SingletonClass<SallyModelManager>.Instance.SaveFleet();
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetAutoFleet", null, null, false, TransitionType.Loading);
					}
					else
					{
						PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoValidShips));
					}
				}, () =>
				{
					window.Close();
				});
		}

		/// <summary>出撃中警告ダイアログ表示</summary>
		private void ShowExpeditionPopup()
		{
			// Confirming saves the fleet and switches to the Expedition scene; no other callback
			// is passed.
			SimpleYesNoPopupPresenter.Create(expeditionConfirmPrefab,
																		 VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.FleetInExpedition),
																		 VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Sally.ExpeditionDescription), 
																		 () => {
				SingletonClass<SallyModelManager>.Instance.SaveFleet();
				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition", null, null, false, TransitionType.Loading);
			});
		}
	}
}
