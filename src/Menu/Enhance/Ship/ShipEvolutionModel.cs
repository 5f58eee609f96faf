/*
 * Holds the data for ship evolution: the list of candidate ships with a state per ship id, the
 * ship before and after evolution, the stat comparison, costs and skill changes. LoadList,
 * LoadInfo and LoadEvolution each send their request when a server connection is configured and
 * pass the response to the matching SetData overload. Without a connection they fill local values
 * through the parameterless SetData. For server errors, callbacks run only for ErrorLevel.Others,
 * after the network error popup closes; at any other level neither callback runs. CheckSkill must
 * run after ShipBefore and ShipAfter are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Menu.Enhance.Ship
{
	public class ShipEvolutionModel : EnhanceEvolutionModelBase
	{
		public Dictionary<long, State> EvolutionState { get; private set; }

		public ShipModel[] ShipList { get; private set; }

		public ShipModel ShipBefore { get; private set; }

		public ShipModel ShipAfter { get; private set; }

		/// <summary>
		/// LoadList uses this to skip the request once any list has been set.
		/// </summary>
		public bool IsLoaded { get { return ShipList != null; } }


		public ShipEvolutionModel()
		{
			EvolutionState = new Dictionary<long, State>();
		}

		/// <summary>
		/// Used when there is no server connection. It fills ten new ship entries whose states
		/// cycle through the first three State values, builds the stat comparison from the selected
		/// ship, and sets fixed currency and material costs.
		/// </summary>
		public void SetData()
		{
			SingletonClass<EnhanceModel>.Instance.SetTargetIdDummy();
			ShipBefore = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
			ShipAfter = new ShipModel();

			ShipList = new ShipModel[10];
			EvolutionState.Clear();
			for (var i = 0; i < ShipList.Length; i++)
			{
				ShipList[i] = new ShipModel();
				EvolutionState.Add(ShipList[i].Id, (State)(i % 3));
			}

			Before = new EvolutionData();
			Before.Rarity = ShipBefore.Rarity;
			Before.MaxLevel = ShipBefore.GetMaxLevel();
			Before.Level = ShipBefore.Level;
			Before.Capability = ShipBefore.Status.Capability;
			Before.CrewSlot = ShipBefore.CrewSlotMax;
			Before.PartsSlot = ShipBefore.PartsSlotMax;
			Before.Cost = ShipBefore.Cost;
			Before.Aircraft = ShipBefore.Aircraft;

			After = new EvolutionData();
			After.Rarity = ShipAfter.Rarity;
			After.MaxLevel = ShipAfter.GetMaxLevel();
			After.Level = ShipAfter.Level;
			After.Capability = ShipAfter.Status.Capability;
			After.CrewSlot = ShipAfter.CrewSlotMax;
			After.PartsSlot = ShipAfter.PartsSlotMax;
			After.Cost = ShipAfter.Cost;
			After.Aircraft = ShipAfter.Aircraft;

			NeedCurrency = 1100;
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, 10000);
			NeedMaterialList = new ItemModel[3];
			for (var i = 0; i < 3; i++)
			{
				NeedMaterialList[i] = new ItemModel(ItemKind.SecondaryMaterial, 2, 10);
			}


			CheckSkill();
		}

		/// <summary>
		/// Rebuilds the candidate list from the server ids, looking each ship up in GameModel. A
		/// duplicate id in the response makes Dictionary.Add throw.
		/// </summary>
		public void SetData(ShipEvolutionList.ResponseBody.BasicData data)
		{
			ShipList = new ShipModel[data.ShipList.Length];
			EvolutionState.Clear();
			for (var i = 0; i < ShipList.Length; i++)
			{
				ShipList[i] = SingletonClass<GameModel>.Instance.ShipModelList[data.ShipList[i].Id];
				var state = (State)data.ShipList[i].State;
				// A ship on fleet expedition is shown as Expedition, whatever state the server
				// sent.
				if (ShipList[i].IsFleetExpedition()) { state = State.Expedition; }

				EvolutionState.Add(data.ShipList[i].Id, state);
			}

		}

		/// <summary>
		/// Registers the player's currency and materials, then builds both ships from the response.
		/// The before ship's Level is filled with its max level, while the after ship keeps its own
		/// level. CheckSkill runs once both ships exist.
		/// </summary>
		public void SetData(ShipEvolutionInfo.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Player.Currency);
			SingletonClass<ItemManager>.Instance.SetData(data.Player.SecondaryMaterialList);
			ShipBefore = new ShipModel(data.EvolutionShipBefore, true);
			ShipAfter = new ShipModel(data.EvolutionShipAfter, true);

			Before = new EvolutionData();
			Before.Rarity = ShipBefore.Rarity;
			Before.MaxLevel = ShipBefore.GetMaxLevel();
			Before.Level = ShipBefore.GetMaxLevel();
			Before.Capability = ShipBefore.Status.Capability;
			Before.CrewSlot = ShipBefore.CrewSlotMax;
			Before.PartsSlot = ShipBefore.PartsSlotMax;
			Before.Cost = ShipBefore.Cost;
			Before.Aircraft = ShipBefore.Aircraft;

			After = new EvolutionData();
			After.Rarity = ShipAfter.Rarity;
			After.MaxLevel = ShipAfter.GetMaxLevel();
			After.Level = ShipAfter.Level;
			After.Capability = ShipAfter.Status.Capability;
			After.CrewSlot = ShipAfter.CrewSlotMax;
			After.PartsSlot = ShipAfter.PartsSlotMax;
			After.Cost = ShipAfter.Cost;
			After.Aircraft = ShipAfter.Aircraft;

			CheckSkill();

			NeedCurrency = data.NeedCurrency;
			NeedMaterialList = ItemManager.CreateItemArray(data.NeedSecondaryMaterialList);

		}

		public void SetData(ShipEvolutionPlay.ResponseBody.BasicData data)
		{
			// Updates the evolved ship in GameModel before the list is rebuilt, so the list
			// entries read the updated model.
			SingletonClass<GameModel>.Instance.UpdateShipStatus(data.EvolutionShip);

			ShipList = new ShipModel[data.ShipList.Length];
			EvolutionState.Clear();
			for (var i = 0; i < ShipList.Length; i++)
			{
				ShipList[i] = SingletonClass<GameModel>.Instance.ShipModelList[data.ShipList[i].Id];
				EvolutionState.Add(data.ShipList[i].Id, (State)data.ShipList[i].State);
			}
		}

		public override void LoadList(ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			if (IsLoaded)
			{
				completedEvent();
				return;
			}
			if (NetworkManager.Config.IsConnectServer)
			{
				var req = new ShipEvolutionList();
				req.OnRequestAsObservable().Subscribe(x =>
				{
					SetData(x.ResponseData);
					completedEvent();
				}, ex =>
				{
					var error = (NetworkException)ex;
					if (error.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(error.Message, () =>
						{
							errorEvent();
						});
					}
				});
			}
			else
			{
				SetData();
				completedEvent();
			}
		}

		public override void LoadInfo(ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var targetShipId = SingletonClass<EnhanceModel>.Instance.EnhanceTargetId;
				var req = new ShipEvolutionInfo(targetShipId);
				req.OnRequestAsObservable().Subscribe(x =>
				{
					SetData(x.ResponseData);
					completedEvent();
				}, ex =>
				{
					var error = (NetworkException)ex;
					if (error.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(error.Message, () =>
						{
							errorEvent();
						});

					}
				});
			}
			else
			{
				SetData();
				completedEvent();
			}
		}

		public override void LoadEvolution(ConnectCompletedDelegate completedEvent, Action<NetworkResultCode> errorEvent)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var targetShipId = SingletonClass<EnhanceModel>.Instance.EnhanceTargetId;
				var req = new ShipEvolutionPlay(targetShipId);
				req.OnRequestAsObservable().Subscribe(x =>
				{
					SetData(x.ResponseData);
					completedEvent();
				}, ex =>
				{
					var nex = (NetworkException)ex;
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(nex.Message, () =>
						{
							// The error id is cast to a result code and passed on after the popup
							// closes.
							errorEvent((NetworkResultCode)nex.ErrorId);
						});
					}
				});
			}
			else
			{
				SetData();
				completedEvent();
			}
		}

		/// <summary>
		/// SkillData[0] is the after ship's flagship skill, and SkillData[i + 1] is after skill i.
		/// The flagship entry is marked as added when the before ship had id 0, or as enhanced when
		/// the ids differ otherwise.
		/// </summary>
		public void CheckSkill()
		{
			var before = ShipBefore.SkillList;
			var after = ShipAfter.SkillList;
			SkillData = new AddSkillData[after.Length + 1];

			SkillData[0] = new AddSkillData();
			SkillData[0].Name = ShipAfter.FlagshipSkill.Name;
			SkillData[0].State = AddSkillState.None;
			SkillData[0].SkillModel = ShipAfter.FlagshipSkill;

			if (ShipAfter.FlagshipSkill.Id != ShipBefore.FlagshipSkill.Id)
			{
				if (ShipBefore.FlagshipSkill.Id == 0)
				{
					SkillData[0].State = AddSkillState.AddFlagSkill;
				}
				else
				{
					SkillData[0].State = AddSkillState.EnhanceFlagSkill;
				}
			}

			for (var i = 0; i < ShipAfter.SkillList.Length; i++)
			{
				var data = new AddSkillData();
				data.Name = after[i].Name;
				data.State = AddSkillState.None;
				data.SkillModel = after[i];
				if (IsAddSkill(before, after[i]))
				{
					data.State = AddSkillState.AddSkill;
				}
				SkillData[i + 1] = data;
			}

			// When the evolved ship has more empty (id 0) skill slots, up to that many are marked
			// AddSlot. Only indexes at or past the before count of empties qualify, and the slot
			// must differ from the before slot at the same index. Example: before [5, 0], after
			// [5, 0, 0] gives a difference of 1. Index 1 matches before, so only index 2 is
			// marked.
			var beforeEmptyNum = before.Count(x => x.Id == 0);
			var afterEmptyNum = after.Count(x => x.Id == 0);
			if (afterEmptyNum > beforeEmptyNum)
			{
				var num = afterEmptyNum - beforeEmptyNum;
				for (var i = 0; i < after.Length; i++)
				{
					if (after[i].Id != (i < before.Length ? before[i].Id : -1) &&
						after[i].Id == 0 &&
						i >= beforeEmptyNum &&
						num > 0)
					{
						SkillData[i + 1].State = AddSkillState.AddSlot;
						num--;
					}
				}
			}
		}

		/// <summary>
		/// Returns true only for a unique skill that has no unique skill with the same id in the
		/// before list.
		/// </summary>
		bool IsAddSkill(SkillModel[] beforeList, SkillModel after)
		{
			if (after.IsUnique)
			{
				var flag = beforeList.Any(x => x.IsUnique && x.Id == after.Id);
				if (flag == false)
				{
					return true;
				}
			}
			return false;
		}
	}
}
