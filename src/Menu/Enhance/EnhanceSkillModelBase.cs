/*
 * Holds the data behind the skill enhancement screen and keeps the shared item counts in step with
 * it. Subclasses perform the loads; the SetData overloads turn each response into slot, learn-list
 * and learn-result models, register the player's updated resource counts with ItemManager, and
 * pass changed slots to UpdateSkill. The resource properties read ItemManager on every access
 * instead of caching. The nested model classes carry level-up costs, learnable skills and learn
 * outcomes, and their parameterless constructors fill in fixed values.
 */
using System;
using System.Linq;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using UnityEngine;
using Marine.Menu.Enhance.Popup;

namespace Marine.Menu.Enhance
{
	public abstract class EnhanceSkillModelBase
	{
		public abstract void LoadInfo(ConnectCompletedDelegate completedEvent, Action errorEvent);
		public abstract void LoadRelase(int slotId, ConnectCompletedDelegate completedEvent, Action errorEvent = null);
		public abstract void LoadLevelup(int slotId, int level, ConnectCompletedDelegate completedEvent, Action<NetworkResultCode> errorEvent);
		public abstract void LoadLearnPlay(int slotId, int bookId, ConnectCompletedDelegate completedEvent, Action<NetworkResultCode> errorEvent);
		public abstract void LoadLearnRetry(int slotId, int bookId, RetryCostType type, ConnectCompletedDelegate completedEvent, Action<NetworkResultCode> errorEvent);
		public abstract void UpdateSkill(long id, int slot, ShipSkillData skill);

		// インゴット
		public int Ingot
		{
			get
			{
				return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal).Quantity;
			}
		}
		// 作業員
		public int Worker
		{
			get
			{
				return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceWorker).Quantity;
			}
		}
		// ネジ
		public int Screw
		{
			get
			{
				return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceScrew).Quantity;
			}
		}
		// 再挑戦チケット
		public int RetryTicket
		{
			get
			{
				return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.TicketRetry).Quantity;
			}
		}

		/// <summary>
		/// Indexed by slot; a null entry marks an empty slot, and that index is the slotId passed
		/// to the loaders.
		/// </summary>
		public EnhanceSkillLevelupModel[] Skill { get; private set; }
		public LearnSkillModel[] LearnSkillList { get; private set; }
		public LearnSkillResultModel LearnResult { get; private set; }


		/// <summary>
		/// Builds data without any response: two slots, ten learn entries and a result with random
		/// success. It re-registers each resource with the count it already holds.
		/// </summary>
		public void SetData()
		{
			SingletonClass<EnhanceModel>.Instance.SetTargetIdDummy();
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, Ingot);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceWorker, Worker);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceScrew, Screw);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.TicketRetry, RetryTicket);

			Skill = new EnhanceSkillLevelupModel[2];
			for (var n = 0; n < Skill.Length; n++)
			{
				Skill[n] = new EnhanceSkillLevelupModel();
			}
			// Leaves the first slot occupied and the last one empty, so both modes are reachable.
			Skill[Skill.Length - 1] = null;

			LearnSkillList = new LearnSkillModel[10];
			for (var n = 0; n < LearnSkillList.Length; n++)
			{
				LearnSkillList[n] = new LearnSkillModel();
			}

			LearnResult = new LearnSkillResultModel();
		}


        public void SetData(ShipSkillInfo.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.Ingot);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceWorker, data.Player.Worker);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceScrew, data.Player.Screw);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.TicketRetry, data.Player.RetryTicket);

			Skill = new EnhanceSkillLevelupModel[data.ShipSkillList.Length];
			for (var n = 0; n < Skill.Length; n++)
			{
				// A slot with no skill, or a skill whose Id is 0, stays null and is therefore
				// treated as empty.
				var skill = data.ShipSkillList[n];
				// スロット欠損考慮
				if (skill.Skill != null && skill.Skill.Id != 0)
				{
					Skill[n] = new EnhanceSkillLevelupModel(data.ShipSkillList[n]);
				}
				else
				{
					Skill[n] = null;
				}
			}
			LearnSkillList = new LearnSkillModel[data.LearnSkillList.Length];
			for (var n = 0; n < LearnSkillList.Length; n++)
			{
				LearnSkillList[n] = new LearnSkillModel(data.LearnSkillList[n]);
			}
		}

		public void SetData(long id, int slot, ShipSkillRelease.ResponseBody.BasicData data)
		{
			// Releasing empties the slot, and UpdateSkill receives null as the slot's skill.
			Skill[slot] = null;
			UpdateSkill(id, slot, null);
		}

		public void SetData(long id, int slot, ShipSkillLevelupPlay.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceWorker, data.Player.UpdateWorker);
			// Replaces the slot with the levelled-up data, which carries the next level's costs.
			Skill[slot] = new EnhanceSkillLevelupModel(data.UpdateShipSkill);
			UpdateSkill(id, slot, data.UpdateShipSkill.Skill);
		}

		public void SetData(long id, int slot, ShipSkillLearnPlay.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceScrew, data.Player.UpdateScrew);
            SingletonClass<ItemManager>.Instance.SetData(data.Player.UpdateSkillBook);
			// Drops entries whose skill book quantity now reads 0, so a used-up book leaves the
			// learn list.
			LearnSkillList = LearnSkillList.Where(x => x.NeedSkillBook.Quantity != 0).ToArray();
			LearnResult = new LearnSkillResultModel(data.SkillLearnResult);
			// The slot changes only on success; on failure LearnResult carries the retry cost
			// instead.
			if (LearnResult.IsSucceeded)
			{
				Skill[slot] = new EnhanceSkillLevelupModel(data.UpdateShipSkill);
				UpdateSkill(id, slot, data.UpdateShipSkill.Skill);
			}
		}

		public void SetData(long id, int slot, ShipSkillLearnRetry.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.UpdateIngot);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.TicketRetry, data.Player.UpdateRetryTicket);
			// Unlike LearnPlay, this overload does not check a success flag and always replaces
			// the slot.
			Skill[slot] = new EnhanceSkillLevelupModel(data.UpdateShipSkill);
			UpdateSkill(id, slot, data.UpdateShipSkill.Skill);
		}

		public bool HandleError(Exception ex, Action errorEvent)
		{
			// Throws InvalidCastException for any exception that is not a NetworkException.
			var e = (NetworkException)ex;
			// Returns false for any level other than Others, leaving the error to the caller; only
			// Others shows the network error popup here.
			if (e.ErrorLevel != ErrorLevel.Others)
			{
				return false;
			}
			PopupWindowManager.NetworkError(e.Message, errorEvent);
			return true;
		}
	}


	public class EnhanceSkillLevelupModel : SkillModel
	{
		public EnhanceSkillLevelupModel()
			: base()
		{
			AfterSkill = new SkillModel();
			NeedWorker = 100;
			NeedMaterialList = new SkillLevelupMaterialModel[3];
			for (var n = 0; n < NeedMaterialList.Length; n++)
			{
				NeedMaterialList[n] = new SkillLevelupMaterialModel();
			}
		}

		public EnhanceSkillLevelupModel(CommonShip.SkillInfoData data)
			: base(data.Skill)
		{
			var levelup = data.LevelupInfo;
			AfterSkill = new SkillModel(levelup.AfterSkill);
			NeedWorker = levelup.NeedWorker;
			// A null material list becomes an empty array, so CheckWarning's material loop finds
			// nothing to check.
			int length = (levelup.NeedMaterialList != null) ? levelup.NeedMaterialList.Length : 0;
			NeedMaterialList = new SkillLevelupMaterialModel[length];
			for (var n = 0; n < NeedMaterialList.Length; n++)
			{
				NeedMaterialList[n] = new SkillLevelupMaterialModel(levelup.NeedMaterialList[n]);
			}
		}


		// Level + 1の情報
		public SkillModel AfterSkill { get; private set; }
		// 必要な作業員
		public int NeedWorker { get; private set; }
		// 必要なレベルアップ素材
		public SkillLevelupMaterialModel[] NeedMaterialList { get; private set; }
	}

	public class SkillLevelupMaterialModel
	{
		public SkillLevelupMaterialModel()
		{
			Item = new ItemModel();
			NeedQuantity = 5;
		}

		public SkillLevelupMaterialModel(CommonShip.SkillInfoData.LevelupInfoData.NeedMaterialData data)
		{
			// Registers the material with ItemManager first, so the lookup by type and id that
			// follows can find it.
			SingletonClass<ItemManager>.Instance.SetData(data);
			Item = SingletonClass<ItemManager>.Instance.GetItemModel(data.Type, data.Id);
			NeedQuantity = data.NeedQuantity;
		}


		// アイテム情報
		public ItemModel Item { get; private set; }
		// 必要な数
		public int NeedQuantity { get; private set; }
	}


	public class LearnSkillModel
	{
		public LearnSkillModel()
		{
			Skill = new SkillModel();
			NeedScrew = 100;
			NeedSkillBook = new ItemModel();
			SuccessRate = 50;
		}
		public LearnSkillModel(ShipSkillInfo.ResponseBody.BasicData.LearnSkillData data)
		{
			Skill = new SkillModel(data.Skill);
			NeedScrew = data.NeedScrew;
			NeedSkillBook = SingletonClass<ItemManager>.Instance.SetData(data.NeedSkillBook);
			// Integer division truncates, so 755 becomes 75.
			SuccessRate = data.SuccessRate / 10;
		}


		// 習得するスキル
		public SkillModel Skill { get; private set; }
		// 必要なネジ
		public int NeedScrew { get; private set; }
		// 必要な素材
		public ItemModel NeedSkillBook { get; private set; }
		// 成功率
		public int SuccessRate { get; private set; }
	}


	public class LearnSkillResultModel
	{
		public LearnSkillResultModel()
		{
			NeedRetryIngot = 100;
			NeedRetryTicket = 3;
			// The integer Range excludes its upper bound, so it returns 0 or 1 and success is true
			// only for 0.
			IsSucceeded = UnityEngine.Random.Range(0, 2) % 2 == 0;
		}
		public LearnSkillResultModel(ShipSkillLearnPlay.ResponseBody.BasicData.SkillLearnResultData data)
		{
			IsSucceeded = data.IsSucceeded;
			NeedRetryIngot = data.NeedRetryIngot;
			NeedRetryTicket = data.NeedRetryTicket;
			// Tickets are preferred: the ticket route is picked only when at least NeedRetryTicket
			// are held.
			if (!IsSucceeded)
			{
				// With 2 tickets held and NeedRetryTicket 3, the ingot route is chosen.
				int num = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.TicketRetry).Quantity;
				if (num >= NeedRetryTicket)
				{
					NeedRetryItem = ItemManager.CreateImportantItem(ImportantItem.TicketRetry, NeedRetryTicket);
					CostType = RetryCostType.Ticket;
				}
				else
				{
					NeedRetryItem = ItemManager.CreateImportantItem(ImportantItem.IngotTotal, NeedRetryIngot);
					CostType = RetryCostType.Ingot;
				}
			}
		}


		// 再挑戦で必要なインゴット
		public int NeedRetryIngot { get; private set; }
		// 再挑戦で必要なチケット
		public int NeedRetryTicket { get; private set; }
		// 成功しているかどうか
		public bool IsSucceeded { get; private set; }
		// 必要な再挑戦アイテム
		public ItemModel NeedRetryItem { get; private set; }
		// 再挑戦アイテム足りているかどうか
		public bool IsShortRetryItem { get { return CheckShortRetryItem(); } }
		// 再挑戦手段
		public RetryCostType CostType { get; private set; }


		/// <summary>
		/// Counts as short only when fewer tickets than NeedRetryTicket are held and ingots are below
		/// the ingot cost; with enough tickets it never reports short. NeedRetryItem is set only on
		/// failure, so calling this after a success with too few tickets dereferences null.
		/// </summary>
		public bool CheckShortRetryItem()
		{
			bool isShort = false;	//	足りているのをデフォルトとする
			int ticketNum = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.TicketRetry).Quantity;
			if (ticketNum < NeedRetryTicket)
			{
				ItemModel itemModel = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
				// With 1 of 3 tickets, 80 ingots and an ingot cost of 100, this reports short.
				isShort = itemModel.Quantity < NeedRetryItem.Quantity;
			}
			return isShort;
		}
	}
}
