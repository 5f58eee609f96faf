/*
 * Drives the PvP confirm screen, showing the enemy fleet and rank, the player's fleet, three
 * ration slots and PvP stamina, then starting the battle request on OK. The manager calls OnAwake,
 * OnInitialize and OnLoadCompleted in that order. OnAwake builds the fleet panels and ration icons
 * that the later stages fill and wire to buttons. Shared state lives in the SallyModelManager,
 * PvPModelManager, GameModel and BattleModel singletons. Before any request is sent,
 * CheckCondition checks fleet state, then stamina, then food, and stops at the first failure with
 * a popup.
 */
using Marine.Battle;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using VELBEVEX.Text;
using System.Linq;
using VELBEVEX.Network;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPConfirmPresenter : MonoBehaviour
	{
		[SerializeField]
		private PvPConfirmView view;
		[SerializeField]
		private RationIconSmall rationIconPrefab;
		[SerializeField]
		private SimpleYesNoPopupPresenter simpleYesNoPopupPrefab;
		[SerializeField]
		private SimpleYesNoPopupPresenter expeditionConfirmPrefab;

		/// <summary>
		/// One icon per ration slot, created in CreateRationIcon; the size 3 matches every loop
		/// that indexes it and RationIds.
		/// </summary>
		private RationIconSmall[] rationIcon = new RationIconSmall[3];

		public void OnAwake()
		{
			view.EnemyFleetInfo.Create();
			view.MyFleetInfo.Create();

			// Runs when the player's fleet selection changes; the flag says whether the fleet has
			// any ship. This handler and the stamina subscription both write OkButton.Enable, so
			// whichever fires last decides.
			view.MyFleetInfo.OnSelectFleet = isAnyShip =>
			{
				view.OkButton.Enable = isAnyShip && SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None;
			};

			// Icons must exist before the subscriptions below index rationIcon.
			CreateRationIcon();

			for(int i = 0; i < 3; i++)
			{
				// Copies the loop index so each closure keeps its own slot.
				var count = i;
				SingletonClass<SallyModelManager>.Instance.RationIds[i]
					.Subscribe(rationId =>
					{
						// Id 0 marks an empty slot and clears the icon; any other id is looked up
						// in RationList.
						if(rationId == 0)
						{
							rationIcon[count].SetData(null);
						} else {
							var ration = SingletonClass<SallyModelManager>.Instance.RationList[rationId];
							rationIcon[count].SetData(ration);
						}
					})
					.AddTo(gameObject);
			}
		}

		public void OnInitialize()
		{
			// Runs before SetRation and the OK-button checks, which read SallyModelManager state.
			SingletonClass<SallyModelManager>.Instance.LoadFleet();
			var enemy = SingletonClass<PvPModelManager>.Instance.StageInfoModel.Enemy;
			view.EnemyFleetInfo.SetData(enemy);

			var pvpEnemyId = SingletonClass<PvPModelManager>.Instance.StageInfoModel.EnemyId;
			view.EnemyRank.SetRank(pvpEnemyId);

			view.MyFleetInfo.OnInitialize();

			SetRation();

			var staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Pvp);
			view.StaminaView.SetTicket(staminaModel);
			// Re-evaluates the OK button on every stamina change; AddTo(this) ties the
			// subscription to this component's lifetime.
			staminaModel.CurrentValueAsObservable
				.Subscribe(stamina =>
				{
					view.OkButton.Enable = staminaModel.IsEnough(1) && SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None;
				})
				.AddTo(this);

			// Sets the state directly as well, so it does not depend on whether the observable
			// emits on subscribe.
			view.OkButton.Enable = staminaModel.IsEnough(1) && SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None;
		}

		public void OnLoadCompleted()
		{
			view.MyFleetInfo.OnLoadCompleted();

			// Saves the current fleet choice before leaving for FleetEdit.
			view.EditButton
				.OnClickAsObservableWithTime(0.5f)
				.Subscribe(_ =>
				{
					SingletonClass<SallyModelManager>.Instance.SaveFleet();
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit", null, null, false, TransitionType.Loading);
				});

			view.OkButton.Button()
				.OnClickAsObservableWithTime(0.5f)
				.Subscribe(_ =>
				{
					CheckCondition(() =>
					{
						SingletonClass<SallyModelManager>.Instance.FleetIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex;
						// The index is applied to the list filtered to ReleaseLevel 0. For
						// example, with fleets A(0), B(1), C(0), index 1 picks C.
						var sallyFleet = SingletonClass<GameModel>.Instance.FleetModelList
							.Where(model => model.ReleaseLevel == 0).ToList()[SingletonClass<SallyModelManager>.Instance.FleetIndex];
						SingletonClass<BattleModel>.Instance.SetSelectedFleetId(sallyFleet.Id);
						SingletonClass<BattleModel>.Instance.SetSelectedFormationId(sallyFleet.FormationId);

						// Empty slots are dropped, so slots [5, 0, 7] send [5, 7].
						SingletonClass<BattleModel>.Instance.SetSelectedRationIdArray(
							SingletonClass<SallyModelManager>.Instance.RationIds
								.Select(rationId => rationId.Value)
								.Where(id => id != 0)
								.ToArray()
						);

						SingletonClass<BattleModel>.Instance.SetSelectedEnemyId(SingletonClass<PvPModelManager>.Instance.StageInfoModel.EnemyId);
						SingletonClass<BattleModel>.Instance.SetBattleType(BattleModel.BattleType.PvP);
						// On success fades into the Battle scene; on failure only
						// ErrorLevel.Others errors get a popup here.
						SingletonClass<BattleModel>.Instance.SendBattlePlayRequest(() =>
						{
							TransitionManager.FadeIn("Battle", TransitionType.Battle);
						}, ex =>
						{
							if(ex.ErrorLevel == ErrorLevel.Others)
							{
								var resultCode = (NetworkResultCode)ex.ErrorId;
								switch(resultCode)
								{
									// Both branches show the same network error; the stamina case
									// passes an empty callback instead of null.
									case NetworkResultCode.BattleShortStamina:
										PopupWindowManager.NetworkError(ex.Message, () =>
										{
										});
										break;
									default:
										PopupWindowManager.NetworkError(ex.Message, null);
										break;
								}
							}
						});
					});
				});
		}

		void CreateRationIcon()
		{
			for(int i = 0; i < 3; i++)
			{
				var count = i;
				var createRationIcon = Instantiate(rationIconPrefab, view.RationBase, false);
				rationIcon[count] = createRationIcon;

				// A tap records which slot and ration id are being edited, then opens the
				// PvPRation scene. The subscription is tied to the icon's lifetime.
				rationIcon[count].Button
					.OnClickAsObservableWithTime(0.5f)
					.Subscribe(_ =>
					{
						var rationId = SingletonClass<SallyModelManager>.Instance.RationIds[count].Value;
						SingletonClass<SallyModelManager>.Instance.SetEditingRation(count, rationId);
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPRation", null, null, false, TransitionType.Loading);
					})
					.AddTo(rationIcon[count]);
			}
		}

		private void SetRation()
		{
			// Shows the required food against the player's PvP food stock; CheckCondition compares
			// the same two values.
			view.SetFood
			(
				 SingletonClass<SallyModelManager>.Instance.TotalNeedFood,
				 SingletonClass<PvPModelManager>.Instance.StageInfoModel.Player.Food.Quantity
			);
		}

		/// <summary>
		/// Calls onOk only after the fleet, stamina and food checks all pass.
		/// </summary>
		public void CheckCondition(System.Action onOk)
		{
			CheckFleet(() =>
			{
				var player = SingletonClass<GameModel>.Instance.PlayerModel;
				var stamina = player.GetStaminaModel(StaminaType.Pvp);

				// Any positive stamina passes; zero shows the lack-of-stamina error.
				if(stamina.CurrentValue > 0)
				{
					var playerModel = SingletonClass<PvPModelManager>.Instance.StageInfoModel.Player;
					if(SingletonClass<SallyModelManager>.Instance.TotalNeedFood <= playerModel.Food.Quantity)
					{
						onOk();
					} else {
						// The shortfall is shown in red; for example, a need of 120 with 100 in
						// stock shows 20, and Yes opens the item shop.
						var need = SingletonClass<SallyModelManager>.Instance.TotalNeedFood - playerModel.Food.Quantity;
						var title = TextManager.Get(VELBEVEX.Text.Sally.PurchaseFood);
						var description = string.Format(TextManager.Get(VELBEVEX.Text.Sally.PurchaseFoodDescription), string.Format("<color=red>{0}</color>", need));

						SimpleYesNoPopupPresenter.Create(simpleYesNoPopupPrefab, title, description, () =>
						{
							ShowItemShopPopup();
						});
					}

				} else {
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.PvP.LackStaminaDescription), null);
				}
			});

		}

		private void ShowItemShopPopup()
		{
			ShopPopupManager.ShowItemListPopup(
				SingletonClass<GameModel>.Instance.MasterModel.BaseShopId,
				null,
				null
				);
		}

		private void CheckFleet(System.Action onOk)
		{
			// None proceeds, and cost-over and no-ship show an error. Any other state offers to
			// save the fleet and open the Expedition scene instead.
			switch(SingletonClass<SallyModelManager>.Instance.FleetState)
			{
				case SallyState.None:
					onOk();
					break;
				case SallyState.IsCostOver:
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.CostOver), null);
					break;
				case SallyState.NoShip:
					PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Sally.NoShip), null);
					break;
				default:
					SimpleYesNoPopupPresenter.Create(expeditionConfirmPrefab, TextManager.Get(VELBEVEX.Text.Sally.FleetInExpedition), TextManager.Get(VELBEVEX.Text.Sally.ExpeditionDescription), () =>
					{
						SingletonClass<SallyModelManager>.Instance.SaveFleet();
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition", null, null, false, TransitionType.Loading);
					});
					break;
			}
		}
	}
}
