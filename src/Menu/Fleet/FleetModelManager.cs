/*
 * Holds the menu's fleet-editing state and sends the server requests that change it. Screens set
 * the Current*, Before* and After* properties and read ShipStatus, CrewStatus and PartsStatus to
 * tell an assignment from a swap or a removal. They then call FleetUpdate, CrewUpdate or
 * PartsUpdate, whose success handlers bring the cached GameModel ships, fleets, crews and parts in
 * line with the response before invoking onSuccess. SetData builds three fixed-size sell lists of
 * reactive slots, which the AddSell*, RemoveSell* and Is*SellList methods work on, and the
 * *SellPlay methods send the chosen ids and drop the sold items from GameModel. Each request
 * handler shows a popup for ErrorLevel.Others errors and resends itself for any other error.
 */
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine.Menu.Gacha;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using UniRx;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

namespace Marine.Menu.Fleet
{
	/// <summary>
	/// Reached through SingletonClass&lt;FleetModelManager&gt;.Instance, which its own request
	/// handlers also use, so the state below is shared by every screen that goes through that
	/// instance.
	/// </summary>
	public class FleetModelManager: SingletonClass< FleetModelManager >
	{
		/// <summary>
		/// 売却リストの最大数
		/// </summary>
		public const int	MaxSellNum	= 12;
		
		/// <summary>
		/// 現在展開中の編成
		/// </summary>
		public FleetModel CurrentFleet{get; set;}

		/// <summary>
		/// 現在展開中の艦船
		/// </summary>
		public ShipModel CurrentShip{get; set;}
		
		/// <summary>
		/// 現在展開中の艦船スロットID
		/// </summary>
		public int CurrentShipSlot{get; set;}

		/// <summary>
		/// 現在展開中の乗組員スロットID
		/// </summary>
		public int CurrentCrewSlot{get; set;}

		/// <summary>
		/// 現在展開中のパーツスロットID
		/// </summary>
		public int CurrentPartsSlot{get; set;}
		
		/// <summary>
		/// 現在推奨陣容で表示している編成
		/// </summary>
		public FleetModel CurrentRecomendedFleet{ get; set;}

		/// <summary>
		/// 現在推奨陣容で表示している艦船
		/// </summary>
		public ShipModel CurrentRecomendedShip{get; set;}
		
		
		
		
		/// <summary>
		/// Result of the *Status properties: Assign when the slot is empty, Release when the chosen
		/// item is the one already in the slot, and Change otherwise.
		/// </summary>
		public enum SelectStatus
		{
			Assign = 0,
			Change,
			Release,
		}
		
		/// <summary>
		/// 艦船状態
		/// </summary>
		public SelectStatus ShipStatus
		{
			get
			{
				// An empty slot (no BeforeShip) is always an assignment, whatever AfterShip holds.
				if (BeforeShip == null)
				{
					return SelectStatus.Assign;
				}
				else if (AfterShip != null && AfterShip.Id == BeforeShip.Id)
				{
					// Choosing the ship that already fills the slot, compared by Id, means taking
					// it out; e.g. Before Id 5 with After Id 5 gives Release, and After Id 7 gives
					// Change.
					return SelectStatus.Release;
				}
				else
				{
					// A different ship, or a null AfterShip while the slot is filled, counts as a
					// change.
					return SelectStatus.Change;
				}
			}
		}
		
		/// <summary>
		/// 乗組員状態
		/// </summary>
		public SelectStatus CrewStatus
		{
			get
			{
				// Same rules as ShipStatus, applied to BeforeCrew and AfterCrew.
				if (BeforeCrew == null)
				{
					return SelectStatus.Assign;
				}
				else if (AfterCrew != null && AfterCrew.Id == BeforeCrew.Id)
				{
					return SelectStatus.Release;
				}
				else
				{
					return SelectStatus.Change;
				}
			}
		}
		
		/// <summary>
		/// パーツ状態
		/// </summary>
		public SelectStatus PartsStatus
		{
			get
			{
				// Same rules as ShipStatus, applied to BeforeParts and AfterParts.
				if (BeforeParts == null)
				{
					return SelectStatus.Assign;
				}
				else if (AfterParts != null && AfterParts.Id == BeforeParts.Id)
				{
					return SelectStatus.Release;
				}
				else
				{
					return SelectStatus.Change;
				}
			}
		}
		
		/// <summary>
		/// 艦隊更新
		/// </summary>
		public void FleetUpdate(int fleetId, int slotId, long shipId, Action onSuccess, Action onReload)
		{
			// When server connection is off in the network config, no request is made and
			// onSuccess runs at once without touching any cached model.
			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new FleetUpdate(fleetId, slotId, shipId);
				// The handler below runs only after the server accepts the change; this method
				// alters no cached model before the response arrives.
				request.OnRequestAsObservable().Subscribe((x) =>
				{
					// 更新前艦船へ編成したマークを外す
					if (SingletonClass<FleetModelManager>.Instance.BeforeShip != null)
					{
						// A shipId of 0 asks the server to empty the slot, so the ship that was
						// there loses its fleet.
						if(shipId == 0)
						{
							SingletonClass<GameModel>.Instance.ShipModelList[SingletonClass<FleetModelManager>.Instance.BeforeShip.Id].SetFleetInfo(null);
						}
						else
						{
							// Otherwise the displaced ship takes the fleet the incoming AfterShip
							// belonged to, which makes the operation a swap. If no fleet in
							// FleetModelList has that Id, FirstOrDefault yields null and the ship
							// ends up with no fleet. AfterShip is dereferenced here, so it has to
							// be set whenever BeforeShip is set and shipId is non-zero.
							var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList.FirstOrDefault(fl => fl.Id == SingletonClass<FleetModelManager>.Instance.AfterShip.FleetId);
							SingletonClass<GameModel>.Instance.ShipModelList[SingletonClass<FleetModelManager>.Instance.BeforeShip.Id].SetFleetInfo(fleetModel);
						}
					}
					
					
					var data = x.ResponseData;
					// The response can carry both the fleet that lost a ship and the fleet that
					// gained one. Each is looked up by Id and given the server's ship list, and a
					// fleet not found in FleetModelList is skipped.
					if(data.BeforeFleet != null)
					{
						var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList.FirstOrDefault(l => l.Id == data.BeforeFleet.Id);
						if (fleetModel != null)
						{
							fleetModel.RefreshShipAssign(data.BeforeFleet.ShipIds);
						}
					}
					if (data.AfterFleet != null)
					{
						var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList.FirstOrDefault(l => l.Id == data.AfterFleet.Id);
						if (fleetModel != null)
						{
							fleetModel.RefreshShipAssign(data.AfterFleet.ShipIds);
							
							// The screen keeps the fleet that received the ship as its current
							// fleet.
							CurrentFleet = fleetModel;
						}
					}
					
					// onSuccess runs only after every cached model is updated, so callbacks can
					// redraw from them.
					onSuccess();
				},
				(ex) =>
				{
					NetworkException nex = (NetworkException) ex;
					// Only ErrorLevel.Others errors reach the user: the popup's close action calls
					// onReload, and onSuccess is not called.
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(nex.Message, () =>
							{
								onReload();
							});
					}
					else
					{
						// Any other error level resends the same request with the same callbacks
						// by calling this method again; this code sets no limit on how often that
						// repeats.
						FleetUpdate(fleetId, slotId, shipId, onSuccess, onReload);
					}
				});
			}
			else
			{
				onSuccess();
			}
		}
		
		/// <summary>
		/// 乗船員更新
		/// </summary>
		public void CrewUpdate(long shipId, int slotId, long crewId, Action onSuccess, Action onReload)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new FleetCrewUpdate(shipId, slotId, crewId);
				request.OnRequestAsObservable().Subscribe((x) =>
				{
					// The new ship ids are captured before the response is applied. When a crew
					// member is removed (crewId 0), BeforeCrew gets ShipId 0; otherwise it moves
					// to the ship AfterCrew came from, so AfterCrew must be non-null whenever
					// crewId is non-zero.
					long newBeforeShipId = crewId == 0 ? 0 : AfterCrew.ShipId;
					// The incoming AfterCrew takes the ship BeforeCrew was on, or CurrentShip when
					// the slot was empty; e.g. BeforeCrew on ship 10 and AfterCrew on ship 20 end
					// up on ships 20 and 10.
					long newAfterShipId = BeforeCrew == null ? CurrentShip.Id : BeforeCrew.ShipId;
					
					var data = x.ResponseData;
					if (data.BeforeShip != null)
					{
						// ShipModelList is searched by each value's Id. When nothing matches,
						// FirstOrDefault returns a default KeyValuePair whose Value is null, and
						// the check below catches that.
						var ships = SingletonClass<GameModel>.Instance.ShipModelList.FirstOrDefault(l => l.Value.Id == data.BeforeShip.Id);
						var shipModel = ships.Value;
						if (shipModel != null)
						{
							// Pads the server's crew ids with zeros up to CrewSlotMax so every
							// slot gets an entry; e.g. CrewSlotMax 4 and ids [11, 12] give [11,
							// 12, 0, 0]. Max(0, …) keeps the array size from going negative when
							// the server sends more ids than there are slots, and the ids then
							// pass through unchanged.
							var emptyArray = new long[Mathf.Max(0, shipModel.CrewSlotMax - data.BeforeShip.CrewIds.Length)];
							var shipCrews = data.BeforeShip.CrewIds.Concat(emptyArray).ToArray();
							shipModel.RefreshCrewAssign(shipCrews, false);
						}
					}
					
					if (data.AfterShip != null)
					{
						var ships = SingletonClass<GameModel>.Instance.ShipModelList.FirstOrDefault(l => l.Value.Id == data.AfterShip.Id);
						var shipModel = ships.Value;
						if (shipModel != null)
						{
						    var emptyArray = new long[Mathf.Max(0, shipModel.CrewSlotMax - data.AfterShip.CrewIds.Length)];
							var shipCrews = data.AfterShip.CrewIds.Concat(emptyArray).ToArray();
						    shipModel.RefreshCrewAssign(shipCrews, false);
							// CurrentShip now refers to the refreshed model of the ship that
							// received the crew member.
							CurrentShip = shipModel;
						}
					}
					
					// The crew models' ShipId fields are set last, from the values captured before
					// the ships were refreshed.
					if (BeforeCrew != null)
					{
						BeforeCrew.ShipId = newBeforeShipId;
					}
					if (AfterCrew != null)
					{
						AfterCrew.ShipId = newAfterShipId;
					}
					
					onSuccess();
				},
				(ex) =>
				{
					NetworkException nex = (NetworkException) ex;
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(nex.Message, () =>
							{
								onReload();
							});
					}
					else
					{
						CrewUpdate(shipId, slotId, crewId, onSuccess, onReload);
					}
				});
			}
			else
			{
				onSuccess();
			}
		}
		
		/// <summary>
		/// パーツ更新
		/// </summary>
		public void PartsUpdate(long shipId, int slotId, long partsId, Action onSuccess, Action onReload)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new FleetPartsUpdate(shipId, slotId, partsId);
				request.OnRequestAsObservable().Subscribe((x) =>
				{
					// Same swap rule as CrewUpdate. A partsId of 0 unequips BeforeParts (ShipId
					// 0); otherwise BeforeParts moves to AfterParts' former ship. AfterParts takes
					// BeforeParts' ship, or CurrentShip when the slot was empty.
					long newBeforeShipId = partsId == 0 ? 0 : AfterParts.ShipId;
					long newAfterShipId = BeforeParts == null ? CurrentShip.Id : BeforeParts.ShipId;
					
					var data = x.ResponseData;
					if (data.BeforeShip != null)
					{
						var ships = SingletonClass<GameModel>.Instance.ShipModelList.FirstOrDefault(l => l.Value.Id == data.BeforeShip.Id);
						var shipModel = ships.Value;
						if (shipModel != null)
						{
						    // Pads to PartsSlotMax with zeros, just as the crew version pads to
						    // CrewSlotMax.
						    var emptyArray = new long[Mathf.Max(0, shipModel.PartsSlotMax - data.BeforeShip.PartsIds.Length)];
							var shipParts = data.BeforeShip.PartsIds.Concat(emptyArray).ToArray();
						    shipModel.RefreshPartsAssign(shipParts, false);
						}
					}
					
					if (data.AfterShip != null)
					{
						var ships = SingletonClass<GameModel>.Instance.ShipModelList.FirstOrDefault(l => l.Value.Id == data.AfterShip.Id);
						var shipModel = ships.Value;
						if (shipModel != null)
						{
						    var emptyArray = new long[Mathf.Max(0, shipModel.PartsSlotMax - data.AfterShip.PartsIds.Length)];
							var shipParts = data.AfterShip.PartsIds.Concat(emptyArray).ToArray();
						    shipModel.RefreshPartsAssign(shipParts, false);
							// CurrentShip is replaced with the refreshed model of the ship that
							// received the part.
							CurrentShip = shipModel;
						}
					}
					
					if (BeforeParts != null)
					{
						BeforeParts.ShipId = newBeforeShipId;
					}
					if (AfterParts != null)
					{
						AfterParts.ShipId = newAfterShipId;
					}

					onSuccess();
				},
				(ex) =>
				{
					NetworkException nex = (NetworkException) ex;
					if (nex.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(nex.Message, () =>
							{
								onReload();
							});
					}
					else
					{
						PartsUpdate(shipId, slotId, partsId, onSuccess, onReload);
					}
				});
			}
			else
			{
				onSuccess();
			}
		}
		
		/// <summary>
		/// 選択となる艦隊の状態(比較用。実行値ではない)
		/// </summary>
		public FleetModel BeforeFleet { get; set; }
		
		/// <summary>
		/// アサインされる艦隊の状態(比較用。実行値ではない)
		/// </summary>
		public FleetModel AfterFleet { get; set; }

		/// <summary>
		/// 選択となる艦船の状態(比較用。実行値ではない)
		/// </summary>
		public ShipModel BeforeShip { get; set; }

		/// <summary>
		/// アサインされる艦船の状態(比較用。実行値ではない)
		/// </summary>
		public ShipModel AfterShip { get; set; }

		/// <summary>
		/// 選択となる乗組員の状態(比較用。実行値ではない)
		/// </summary>
		public CrewModel BeforeCrew { get; set; }

		/// <summary>
		/// アサインされる乗組員の状態(比較用。実行値ではない)
		/// </summary>
		public CrewModel AfterCrew { get; set; }

		/// <summary>
		/// 選択となるパーツの状態(比較用。実行値ではない)
		/// </summary>
		public PartsModel BeforeParts { get; set; }

		/// <summary>
		/// アサインされるパーツの状態(比較用。実行値ではない)
		/// </summary>
		public PartsModel AfterParts { get; set; }
		
		
		
		/// <summary>
		/// 売却船リスト
		/// </summary>
		Dictionary<int, ReactiveProperty<ShipModel>> sellShipList = new Dictionary<int, ReactiveProperty<ShipModel>>();
		public Dictionary<int, ReactiveProperty<ShipModel>> SellShipList
		{
			get
			{
				return sellShipList;
			}
		}
		
		/// <summary>
		/// 売却リストに艦を追加
		/// </summary>
		/// <param name="model">艦モデル</param>
		public void AddSellShipList(ShipModel model)
		{
			// Fills the first slot whose value is null, in dictionary enumeration order. When all
			// MaxSellNum slots are taken, First throws InvalidOperationException, so callers must
			// keep the count below that limit. A model already in the list is not detected and
			// would take a second slot.
			sellShipList.First(shipDic => shipDic.Value.Value == null).Value.Value = model;
		}

		/// <summary>
		/// 売却リストから艦を外す
		/// </summary>
		/// <param name="model">艦モデル</param>
		public void RemoveSellShipList(ShipModel model)
		{
			// Only the first slot that holds a model with the same Id is emptied; the loop breaks
			// right after it.
			foreach (var ship in sellShipList)
			{
				if (ship.Value.Value != null && ship.Value.Value.Id == model.Id)
				{
					ship.Value.Value = null;
					
					
					// After emptying, the remaining models are packed to the front so the filled
					// slots stay contiguous from key 0; e.g. [A, B, C, null…] minus B becomes [A,
					// C, null, null…]. The indexer relies on keys 0..Count-1, as
					// CreateSellShipList makes them.
					var notNullShipList = sellShipList.Where(shipDic => shipDic.Value.Value != null).ToList();
					var notNullShipListCount = notNullShipList.Count;
					for (int i = 0; i < sellShipList.Count; i++)
					{
						if (i < notNullShipListCount)
						{
							sellShipList[i].Value = notNullShipList[i].Value.Value;
						}
						else
						{
							sellShipList[i].Value = null;
						}
					}
					
					break;
				}
			}
		}
		
		/// <summary>
		/// 売却リストの生成
		/// </summary>
		public void CreateSellShipList()
		{
			// Rebuilds the list with new ReactiveProperty instances keyed 0..MaxSellNum-1, so
			// anything subscribed to the old properties stops seeing changes.
			sellShipList.Clear();
			for (int i = 0; i < MaxSellNum; ++i)
			{
				sellShipList.Add(i, new ReactiveProperty<ShipModel>());
			}
		}
		
		/// <summary>
		/// 売却リストのクリア
		/// </summary>
		public void ClearSellShipList()
		{
			foreach (var ship in sellShipList)
			{
				// Empties each slot but keeps the same ReactiveProperty instances, so existing
				// subscribers stay attached.
				ship.Value.Value = null;
			}
		}
		
		/// <summary>
		/// 売却リスト内かどうか
		/// </summary>
		/// <param name="id">艦ID</param>
		/// <returns>売却リスト内かどうか</returns>
		public bool IsInShipSellList(long id)
		{
			// Scans every slot without stopping early. Returns true if any slot holds a model with
			// this Id, and false for an empty or never-created list.
			bool isInList = false;
			foreach (var ship in sellShipList)
			{
				if (ship.Value.Value != null && ship.Value.Value.Id == id)
				{
					isInList = true;
				}
			}
			return isInList;
		}
		
		/// <summary>
		/// 売却プレイ
		/// </summary>
		/// <param name="shipIds">売却する艦ID</param>
		public void ShipSellPlay(long[] shipIds, Action onSuccess, Action onReload)
		{
			// Unlike the update methods, this request is sent whether or not server connection is
			// on in the config.
			var request = new ShipSellPlay(shipIds);
			request.OnRequestAsObservable().Subscribe((x) =>
			{
 				var data = x.ResponseData;
 				// Removes the ids the server reports as sold rather than the requested ones, so
 				// the cache matches what the server actually sold.
 				foreach (var shipId in data.SellShipIds)
 				{
					SingletonClass<GameModel>.Instance.RemoveShip(shipId);
				}
				
				// Currency and exchange points are set to the totals in the response rather than
				// adjusted by a difference.
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, x.ResponseData.Player.Currency);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyExchange, x.ResponseData.Player.ExchangePoint);
				
				onSuccess();
			},
			(ex) =>
			{
				NetworkException nex = (NetworkException) ex;
				if (nex.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(nex.Message, () =>
						{
							onReload();
						});
				}
				else
				{
					ShipSellPlay(shipIds, onSuccess, onReload);
				}
			});
		}
		
		
		
		/// <summary>
		/// 売却乗組員リスト
		/// </summary>
		Dictionary<int, ReactiveProperty<CrewModel>> sellCrewList = new Dictionary<int, ReactiveProperty<CrewModel>>();
		public Dictionary<int, ReactiveProperty<CrewModel>> SellCrewList
		{
			get
			{
				return sellCrewList;
			}
		}
		
		/// <summary>
		/// 売却リストに乗組員を追加
		/// </summary>
		/// <param name="model">乗組員モデル</param>
		public void AddSellCrewList(CrewModel model)
		{
			// Same first-empty-slot rule as the ship list, with the same exception when the list
			// is full.
			sellCrewList.First(crewDic => crewDic.Value.Value == null).Value.Value = model;
		}

		/// <summary>
		/// 売却リストから乗組員を外す
		/// </summary>
		/// <param name="model">乗組員モデル</param>
		public void RemoveSellCrewList(CrewModel model)
		{
			foreach (var crew in sellCrewList)
			{
				if (crew.Value.Value != null && crew.Value.Value.Id == model.Id)
				{
					crew.Value.Value = null;
					
					
					// Packs the remaining crew to the front, as the ship list does.
					var notNullCrewList = sellCrewList.Where(crewDic => crewDic.Value.Value != null).ToList();
					var notNullCrewListCount = notNullCrewList.Count;
					for (int i = 0; i < sellCrewList.Count; i++)
					{
						if (i < notNullCrewListCount)
						{
							sellCrewList[i].Value = notNullCrewList[i].Value.Value;
						}
						else
						{
							sellCrewList[i].Value = null;
						}
					}
					
					break;
				}
			}
		}
		
		/// <summary>
		/// 売却リストの生成
		/// </summary>
		public void CreateSellCrewList()
		{
			// Replaces every slot's ReactiveProperty, so old subscriptions stop seeing changes.
			sellCrewList.Clear();
			for (int i = 0; i < MaxSellNum; ++i)
			{
				sellCrewList.Add(i, new ReactiveProperty<CrewModel>());
			}
		}
		
		/// <summary>
		/// 売却リストのクリア
		/// </summary>
		public void ClearSellCrewList()
		{
			foreach (var crew in sellCrewList)
			{
				crew.Value.Value = null;
			}
		}
		
		/// <summary>
		/// 売却リスト内かどうか
		/// </summary>
		/// <param name="id">乗組員ID</param>
		/// <returns>売却リスト内かどうか</returns>
		public bool IsInCrewSellList(long id)
		{
			bool isInList = false;
			foreach (var crew in sellCrewList)
			{
				if (crew.Value.Value != null && crew.Value.Value.Id == id)
				{
					isInList = true;
				}
			}
			return isInList;
		}
		
		/// <summary>
		/// 売却プレイ
		/// </summary>
		/// <param name="shipIds">売却する乗組員ID</param>
		public void CrewSellPlay(long[] shipIds, Action onSuccess, Action onReload)
		{
			// The shipIds argument carries crew ids and is sent as given.
			var request = new CrewSellPlay(shipIds);
			request.OnRequestAsObservable().Subscribe((x) =>
			{
 				var data = x.ResponseData;
 				// Drops each crew id the server reports as sold, then sets the worker resource to
 				// the server's total.
 				foreach (var crewId in data.SellCrewIds)
 				{
					SingletonClass<GameModel>.Instance.RemoveCrew(crewId);
				}
				
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceWorker, x.ResponseData.Player.Worker);
				
				onSuccess();
			},
			(ex) =>
			{
				NetworkException nex = (NetworkException) ex;
				if (nex.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(nex.Message, () =>
						{
							onReload();
						});
				}
				else
				{
					CrewSellPlay(shipIds, onSuccess, onReload);
				}
			});
		}
		
		
		
		/// <summary>
		/// 売却パーツリスト
		/// </summary>
		Dictionary<int, ReactiveProperty<PartsModel>> sellPartsList = new Dictionary<int, ReactiveProperty<PartsModel>>();
		public Dictionary<int, ReactiveProperty<PartsModel>> SellPartsList
		{
			get
			{
				return sellPartsList;
			}
		}
		
		/// <summary>
		/// 売却リストにパーツを追加
		/// </summary>
		/// <param name="model">パーツモデル</param>
		public void AddSellPartsList(PartsModel model)
		{
			// Same first-empty-slot rule as the ship list, with the same exception when the list
			// is full.
			sellPartsList.First(crewDic => crewDic.Value.Value == null).Value.Value = model;
		}

		/// <summary>
		/// 売却リストからパーツを外す
		/// </summary>
		/// <param name="model">パーツモデル</param>
		public void RemoveSellPartsList(PartsModel model)
		{
			foreach (var parts in sellPartsList)
			{
				if (parts.Value.Value != null && parts.Value.Value.Id == model.Id)
				{
					parts.Value.Value = null;
					
					
					// Packs the remaining parts to the front, as the ship list does.
					var notNullPartsList = sellPartsList.Where(partsDic => partsDic.Value.Value != null).ToList();
					var notNullPartsListCount = notNullPartsList.Count;
					for (int i = 0; i < sellPartsList.Count; i++)
					{
						if (i < notNullPartsListCount)
						{
							sellPartsList[i].Value = notNullPartsList[i].Value.Value;
						}
						else
						{
							sellPartsList[i].Value = null;
						}
					}
					
					break;
				}
			}
		}
		
		/// <summary>
		/// 売却リストの生成
		/// </summary>
		public void CreateSellPartsList()
		{
			sellPartsList.Clear();
			for (int i = 0; i < MaxSellNum; ++i)
			{
				sellPartsList.Add(i, new ReactiveProperty<PartsModel>());
			}
		}
		
		/// <summary>
		/// 売却リストのクリア
		/// </summary>
		public void ClearSellPartsList()
		{
			foreach (var parts in sellPartsList)
			{
				parts.Value.Value = null;
			}
		}
		
		/// <summary>
		/// 売却リスト内かどうか
		/// </summary>
		/// <param name="id">パーツID</param>
		/// <returns>売却リスト内かどうか</returns>
		public bool IsInPartsSellList(long id)
		{
			bool isInList = false;
			foreach (var parts in sellPartsList)
			{
				if (parts.Value.Value != null && parts.Value.Value.Id == id)
				{
					isInList = true;
				}
			}
			return isInList;
		}
		
		/// <summary>
		/// 売却プレイ
		/// </summary>
		/// <param name="shipIds">売却するパーツID</param>
		public void PartsSellPlay(long[] shipIds, Action onSuccess, Action onReload)
		{
			var request = new PartsSellPlay(shipIds);
			request.OnRequestAsObservable().Subscribe((x) =>
			{
 				var data = x.ResponseData;
 				// Drops each id the response lists as sold parts, despite the loop variable name,
 				// then sets the screw resource to the server's total.
 				foreach (var crewId in data.SellPartsIds)
 				{
					SingletonClass<GameModel>.Instance.RemoveParts(crewId);
				}
				
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceScrew, x.ResponseData.Player.Screw);
				
				onSuccess();
			},
			(ex) =>
			{
				NetworkException nex = (NetworkException) ex;
				if (nex.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(nex.Message, () =>
						{
							onReload();
						});
				}
				else
				{
					PartsSellPlay(shipIds, onSuccess, onReload);
				}
			});
		}
		
		
		
		public void SetData()
		{
			// Must run before any AddSell* or RemoveSell* call, since the three lists start empty
			// and AddSell* finds no slot in an empty list. Running it again discards the lists'
			// contents and their subscriptions.
			CreateSellShipList();
			CreateSellCrewList();
			CreateSellPartsList();
		}

		public void Clear()
		{
		}
	}
}
