/*
 * Holds the player's loaded game state as one shared instance: player and master data, fleets, and
 * dictionaries of ships, crew, parts and formations keyed by id. LoadData fills it in one of two
 * ways. With a server configured, it passes the player response to the private SetData, which
 * first empties everything with Release. Without one, it fills the collections with generated mock
 * data. The tutorial response has its own public SetData. Later responses patch the state through
 * the Add, Update and Remove methods. Fleet lookups treat a fleet id as its 1-based position in
 * FleetModelList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

using static VELBEVEX.Network.CommonVip;

namespace Marine
{
	/// <summary>
	/// ゲーム全体で保持するデータ情報
	/// </summary>
	public class GameModel : SingletonClass<GameModel>
	{
		/// <summary>プレーヤー情報</summary>
		public PlayerModel		PlayerModel			{ get; private set; }
		/// <summary>フリート情報</summary>
		public List<FleetModel>	FleetModelList		{ get; private set; }
		/// <summary>所持している艦の情報リスト</summary>
		public Dictionary<long, ShipModel>		ShipModelList			{ get; private set; }
		/// <summary>所持している兵員リスト</summary>
		public Dictionary<long, CrewModel>		CrewModelList			{ get; private set; }
		/// <summary>所持しているギャリソンリスト</summary>
		public Dictionary<long, PartsModel>		PartsModelList			{ get; private set; }
		/// <summary>所持しているフォーメーション</summary>
		public Dictionary<int, FormationModel>	FormationModelList		{ get; private set; }
		/// <summary>マスターデータ</summary>
		public MasterModel		MasterModel			{ get; private set; }

		/// <summary>CompleteTimeKeeper</summary>
		public CompleteTimeKeeperModel	CompleteTimeKeeper	{ get; private set; }

		/// <summary>旗艦データ</summary>
		public ShipModel	FlagShipModel { get { return FleetModelList[0].ShipList[0]; } }

		//ModeelListが枠一杯になっているか
		public bool	IsShipListMax	{
			get
			{
				// True once the owned count reaches or passes the limit, e.g. 100 ships against a
				// limit of 100. It needs PlayerModel, which is null after Release.
				return ShipModelList.Count >= this.PlayerModel.ContentsLimit.ShipCount;
			}
		}

		public bool	IsCrewListMax
		{
			get
			{
				return CrewModelList.Count >= this.PlayerModel.ContentsLimit.CrewCount;
			}
		}

		public bool IsPartsListMax
		{
			get
			{
				return PartsModelList.Count >= this.PlayerModel.ContentsLimit.PartsCount;
			}
		}

		public GameModel()
		{
			// The collections are created once here and afterwards only cleared or filled, so
			// references to them stay valid. FleetModelList is the one exception, because
			// UpdateVipInfo can replace it.
			this.FleetModelList		= new List<FleetModel>();
			this.ShipModelList		= new Dictionary<long, ShipModel>();
			this.CrewModelList		= new Dictionary<long, CrewModel>();
			this.PartsModelList		= new Dictionary<long, PartsModel>();
			this.FormationModelList	= new Dictionary<int, FormationModel>();
		}

		/// <summary>
		/// Server mode retries the whole request after an error: a warning popup was already closed
		/// by the player, and an error of level Others shows one whose close retries. A failure
		/// inside SetData shows a critical error instead, and completedEvent is never called.
		/// </summary>
		public void LoadData(ConnectCompletedDelegate completedEvent)
		{
			if (VELBEVEX.Network.NetworkManager.Config.IsConnectServer) {
				VELBEVEX.Network.Player request = new VELBEVEX.Network.Player();
				request.OnRequestAsObservable().Subscribe(delegate(VELBEVEX.Network.Player response) {
					try {
						// SetData throws MissingReferenceException when the response has no ships
						// or no fleets. That exception lands in this catch like any other failure.
						this.SetData(response.ResponseData);
					} catch (Exception ex) {
						Debug.LogWarning(ex.Message);
						PopupWindowManager.ErrorCritical();
						return;
					}
					completedEvent();
				}, delegate(Exception ex) {
					// Any error level other than Others re-sends the same request at once, with
					// the same callback.
					if (((VELBEVEX.Network.NetworkException)ex).ErrorLevel != VELBEVEX.Network.ErrorLevel.Others) {
						this.LoadData(completedEvent);
					} else {
						PopupWindowManager.NetworkError(ex.Message, () => this.LoadData(completedEvent));
					}
				});
			} else {
				// Offline mode fills mock data and completes synchronously, inside this call.
				this.SetDummyData();
				completedEvent();
			}
		}

		/// <summary>
		/// ネットワークから受け取ったデータをモデルに格納
		/// </summary>
		private void SetData(VELBEVEX.Network.Player.ResponseBody.BasicData data)
		{
			// Clearing first makes a reload replace the previous state instead of merging into it.
			// CompleteTimeKeeper is not cleared and is replaced at the end.
			this.Release();
			this.MasterModel = new MasterModel(data.Master);
			this.PlayerModel = new PlayerModel(data.Player);
			this.FormationModelList.Clear();
			for (int i = 0; i < data.FormationList.Length; i++) {
				VELBEVEX.Network.Player.ResponseBody.BasicData.FormationData formationData = data.FormationList[i];
				FormationModel formationModel = new FormationModel(formationData.Id);
				// Dictionary.Add throws on a repeated formation MasterId. The parts, crew and ship
				// loops use the indexer, so a repeated Id there keeps the last entry.
				this.FormationModelList.Add(formationModel.MasterId, formationModel);
			}
			for (int j = 0; j < data.PartsList.Length; j++) {
				VELBEVEX.Network.Common.PartsData partsData = data.PartsList[j];
				this.PartsModelList[partsData.Id] = new PartsModel(partsData, true);
			}
			for (int k = 0; k < data.CrewList.Length; k++) {
				VELBEVEX.Network.Common.CrewData crewData = data.CrewList[k];
				this.CrewModelList[crewData.Id] = new CrewModel(crewData, true);
			}
			// The checks come before any fleet is built, because FlagShipModel relies on both
			// lists being non-empty.
			if (data.ShipList.Length == 0) {
				throw new MissingReferenceException();
			}
			for (int l = 0; l < data.ShipList.Length; l++) {
				VELBEVEX.Network.Common.ShipData shipData = data.ShipList[l];
				this.ShipModelList[shipData.Id] = new ShipModel(shipData, true);
			}
			if (data.FleetList.Length == 0) {
				throw new MissingReferenceException();
			}
			for (int m = 0; m < data.FleetList.Length; m++) {
				VELBEVEX.Network.Player.ResponseBody.BasicData.FleetData fleetData = data.FleetList[m];
				this.FleetModelList.Add(new FleetModel(fleetData));
			}
			for (int n = 0; n < data.CompleteTimeInfo.ExpeditionFleetList.Length; n++) {
				VELBEVEX.Network.Common.CompleteTimeInfoData.ExpeditionFleetData expeditionFleetData = data.CompleteTimeInfo.ExpeditionFleetList[n];
				// Expedition data goes to every fleet whose Id matches. An entry whose FleetId
				// matches no fleet is skipped.
				foreach (FleetModel fleetModel in from x in this.FleetModelList
				where x.Id == expeditionFleetData.FleetId
				select x) {
					fleetModel.Expedition.SetExpeitionData(expeditionFleetData.Id, expeditionFleetData.CompleteTime);
				}
			}
			// Primary materials live in the ItemManager singleton, not in this model.
			ItemManager.Instance.SetPrimaryMaterialData(data.PrimaryMaterialList);
			this.CompleteTimeKeeper = new CompleteTimeKeeperModel(data.CompleteTimeInfo);
		}

		/// <summary>
		/// Tutorial variant of the load. It does not check for empty ship or fleet lists, applies
		/// no expedition data, and leaves CompleteTimeKeeper as it was.
		/// </summary>
		public void SetData(VELBEVEX.Network.Tutorial.ResponseBody.BasicData data)
		{
			this.Release();
			this.MasterModel = new MasterModel(data.Master);
			this.PlayerModel = new PlayerModel(data.Player);
			this.FormationModelList.Clear();
			for (int i = 0; i < data.FormationList.Length; i++) {
				VELBEVEX.Network.Tutorial.ResponseBody.BasicData.FormationData formationData = data.FormationList[i];
				FormationModel formationModel = new FormationModel(formationData.Id);
				this.FormationModelList.Add(formationModel.MasterId, formationModel);
			}
			for (int j = 0; j < data.PartsList.Length; j++) {
				VELBEVEX.Network.Common.PartsData partsData = data.PartsList[j];
				this.PartsModelList[partsData.Id] = new PartsModel(partsData, true);
			}
			for (int k = 0; k < data.CrewList.Length; k++) {
				VELBEVEX.Network.Common.CrewData crewData = data.CrewList[k];
				this.CrewModelList[crewData.Id] = new CrewModel(crewData, true);
			}
			for (int l = 0; l < data.ShipList.Length; l++) {
				VELBEVEX.Network.Common.ShipData shipData = data.ShipList[l];
				this.ShipModelList[shipData.Id] = new ShipModel(shipData, true);
			}
			for (int m = 0; m < data.FleetList.Length; m++) {
				VELBEVEX.Network.Tutorial.ResponseBody.BasicData.FleetData fleetData = data.FleetList[m];
				this.FleetModelList.Add(new FleetModel(fleetData));
			}
			ItemManager.Instance.SetPrimaryMaterialData(data.PrimaryMaterialList);
		}

		/// <summary>
		/// 並び変えした艦隊リストを返す
		/// </summary>
		public ShipModel[] GetSortedShipList(ListFilterData data, SortingBelongType type = SortingBelongType.None, long[] ignoreList = null)
		{
			// Copies the values into a fresh array, so sorting and filtering never touch the
			// dictionary. The input order is the dictionary's enumeration order.
			ShipModel[] array = new ShipModel[this.ShipModelList.Count];
			this.ShipModelList.Values.CopyTo(array, 0);
			SortFilterShip sortFilterShip = new SortFilterShip();
			return sortFilterShip.Do(array, data, type, ignoreList);
		}

		public CrewModel[] GetSortedCrewList(ListFilterData data, SortingBelongType type = SortingBelongType.None, long[] ignoreList = null)
		{
			CrewModel[] array = new CrewModel[this.CrewModelList.Count];
			this.CrewModelList.Values.CopyTo(array, 0);
			SortFilterCrew sortFilterCrew = new SortFilterCrew();
			return sortFilterCrew.Do(array, data, type, ignoreList);
		}

		public PartsModel[] GetSortedPartsList(ListFilterData data, SortingBelongType type, long[] ignoreList = null)
		{
			PartsModel[] array = new PartsModel[this.PartsModelList.Count];
			this.PartsModelList.Values.CopyTo(array, 0);
			SortFilterParts sortFilterParts = new SortFilterParts();
			return sortFilterParts.Do(array, data, type, ignoreList);
		}

		/// <summary>
		/// 艦をモデルリストに追加する
		/// </summary>
		public ShipModel AddShip(VELBEVEX.Network.Common.ShipData data)
		{
			// The indexer replaces any existing model with the same Id rather than throwing.
			this.ShipModelList[data.Id] = new ShipModel(data, true);
			return this.ShipModelList[data.Id];
		}

		/// <summary>
		/// 兵員モデルを追加する
		/// </summary>
		public CrewModel AddCrew(VELBEVEX.Network.Common.CrewData data)
		{
			this.CrewModelList[data.Id] = new CrewModel(data, true);
			return this.CrewModelList[data.Id];
		}

		public PartsModel AddParts(VELBEVEX.Network.Common.PartsData data)
		{
			this.PartsModelList[data.Id] = new PartsModel(data, true);
			return this.PartsModelList[data.Id];
		}

		/// <summary>
		/// フォーメーションを追加する
		/// </summary>
		/// <param name="formationId">MasterId</param>
		public FormationModel AddFormation(int formationId)
		{
			this.FormationModelList[formationId] = new FormationModel(formationId);
			return this.FormationModelList[formationId];
		}

		/// <summary>
		/// vipのデータを更新する
		/// </summary>
		public void UpdateVipInfo(VELBEVEX.Network.PurchaseBuy.ResponseBody.BasicData data)
		{
			this.PlayerModel.UpdateVipRankInfo(data);
			// The timer data is always replaced. The fleet list is rebuilt from the response only
			// when it sends at least one fleet, so a null or empty list keeps the current fleets.
			this.CompleteTimeKeeper = new CompleteTimeKeeperModel(data.VipRankupInfo.CompleteTimeInfo);
			VELBEVEX.Network.CommonVip.VipRankupInfoData.FleetData[] fleetList = data.VipRankupInfo.FleetList;
			if (fleetList != null && fleetList.Length > 0) {
				this.FleetModelList = (from x in fleetList
				select new FleetModel(x)).ToList<FleetModel>();
			}
		}

		/// <summary>
		/// Same update as the purchase overload, for a pass purchase response.
		/// </summary>
		public void UpdateVipInfo(VELBEVEX.Network.PurchasePassBuy.ResponseBody.BasicData data)
		{
			this.PlayerModel.UpdateVipRankInfo(data);
			this.CompleteTimeKeeper = new CompleteTimeKeeperModel(data.VipRankupInfo.CompleteTimeInfo);
			VELBEVEX.Network.CommonVip.VipRankupInfoData.FleetData[] fleetList = data.VipRankupInfo.FleetList;
			if (fleetList != null && fleetList.Length > 0) {
				this.FleetModelList = (from x in fleetList
				select new FleetModel(x)).ToList<FleetModel>();
			}
		}

		/// <summary>
		/// Same update again, for a debug purchase response.
		/// </summary>
		public void UpdateVipInfo(VELBEVEX.Network.DebugPurchase.ResponseBody.BasicData data)
		{
			this.PlayerModel.UpdateVipRankInfo(data);
			this.CompleteTimeKeeper = new CompleteTimeKeeperModel(data.VipRankupInfo.CompleteTimeInfo);
			VELBEVEX.Network.CommonVip.VipRankupInfoData.FleetData[] fleetList = data.VipRankupInfo.FleetList;
			if (fleetList != null && fleetList.Length > 0) {
				this.FleetModelList = (from x in fleetList
				select new FleetModel(x)).ToList<FleetModel>();
			}
		}

		public void UpdateFleetInfo(FleetModel fleet)
		{
			// Replaces only the first fleet with a matching Id. If no fleet matches, nothing
			// changes.
			for (int i = 0; i < this.FleetModelList.Count; i++) {
				if (this.FleetModelList[i].Id == fleet.Id) {
					this.FleetModelList[i] = fleet;
					break;
				}
			}
		}

		public FleetModel GetFleetModelFromID(int id)
		{
			// Ids are 1-based. With two fleets, id 1 gives index 0 and id 2 gives index 1. Id 0 or
			// id 3 falls outside the list and returns null.
			int num = id - 1;
			if (0 > num || num >= this.FleetModelList.Count) {
				return null;
			}
			return this.FleetModelList[num];
		}

		/// <summary>
		/// 船のステータスを更新する
		/// </summary>
		public ShipModel UpdateShipStatus(VELBEVEX.Network.Common.ShipData data)
		{
			// An unknown ship returns null and leaves every model unchanged.
			if (!this.ShipModelList.ContainsKey(data.Id)) {
				return null;
			}
			ShipModel shipModel = this.ShipModelList[data.Id];
			shipModel.UpdateStatus(data);
			// The ship's FleetId goes through the same 1-based lookup. A ship whose FleetId falls
			// outside the list gets no fleet refresh.
			FleetModel fleetModelFromID = SingletonClass<GameModel>.Instance.GetFleetModelFromID(shipModel.FleetId);
			if (fleetModelFromID != null) {
				fleetModelFromID.Refresh(true);
			}
			return this.ShipModelList[data.Id];
		}

		/// <summary>
		/// フリー艦隊数を変更する
		/// </summary>
		public void UpdateFleetCount(int fleetCount)
		{
			// Unlocks the first fleetCount fleets in list order. A count larger than
			// FleetModelList.Count throws ArgumentOutOfRangeException partway through, after the
			// earlier fleets are already unlocked.
			for (int i = 0; i < fleetCount; i++) {
				this.FleetModelList[i].UnlockReleaseLevel();
			}
		}

		/// <summary>
		/// 指定した船を削除する
		/// </summary>
		public void RemoveShip(long id)
		{
			// Crew and parts assigned to the ship get ShipId 0 before the ship goes, so none keep
			// a link to a removed ship. This runs even when id is not in ShipModelList.
			IEnumerable<CrewModel> shipCrews = from crew in this.CrewModelList.Values
			where crew.ShipId == id
			select crew;
			foreach (CrewModel crewModel in shipCrews) {
				crewModel.ShipId = 0L;
			}
			IEnumerable<PartsModel> shipParts = from parts in this.PartsModelList.Values
			where parts.ShipId == id
			select parts;
			foreach (PartsModel partsModel in shipParts) {
				partsModel.ShipId = 0L;
			}
			this.ShipModelList.Remove(id);
		}

		/// <summary>
		/// 指定した兵員を削除する
		/// </summary>
		public void RemoveCrew(long id)
		{
			// Only the crew entry is removed. Ship models are not touched here.
			this.CrewModelList.Remove(id);
		}

		public void RemoveParts(long id)
		{
			this.PartsModelList.Remove(id);
		}

		/// <summary>
		/// モデルを開放する
		/// </summary>
		public void Release()
		{
			// CompleteTimeKeeper is left as it is. Until the next load, the list-limit properties
			// throw because PlayerModel is null.
			this.PlayerModel = null;
			this.FleetModelList.Clear();
			this.ShipModelList.Clear();
			this.CrewModelList.Clear();
			this.PartsModelList.Clear();
			this.FormationModelList.Clear();
			this.MasterModel = null;
		}

		/// <summary>
		/// デバッグ用のモックデータをセットする
		/// </summary>
		private void SetDummyData()
		{
			// Unlike the server path, this does not call Release first. It only adds to whatever
			// the collections already hold.
			this.PlayerModel = new PlayerModel();
			this.MasterModel = new MasterModel();
			// Adds 5 formations, 240 parts, 240 crew, 30 ships and 2 fleets. Dictionary.Add throws
			// if two generated models share a key.
			for (int i = 0; i < 5; i++) {
				FormationModel formationModel = new FormationModel();
				this.FormationModelList.Add(formationModel.MasterId, formationModel);
			}
			for (int j = 0; j < 240; j++) {
				PartsModel partsModel = new PartsModel();
				this.PartsModelList.Add(partsModel.Id, partsModel);
			}
			for (int k = 0; k < 240; k++) {
				CrewModel crewModel = new CrewModel();
				this.CrewModelList.Add(crewModel.Id, crewModel);
			}
			for (int l = 0; l < 30; l++) {
				ShipModel shipModel = new ShipModel();
				this.ShipModelList.Add(shipModel.Id, shipModel);
			}
			for (int m = 0; m < 2; m++) {
				// Fleets are built from their loop index, 0 and 1.
				this.FleetModelList.Add(new FleetModel(m));
			}
			this.CompleteTimeKeeper = new CompleteTimeKeeperModel();
		}
	}
}
