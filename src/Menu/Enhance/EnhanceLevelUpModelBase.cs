/*
 * Caches the level-up previews for the enhance screen: one single preview per target id, one bulk
 * preview, and a list of tutorial simulation steps. Each SetData overload takes one kind of API
 * response and writes the player's money and steel into the item manager, so Currency and Steel
 * read them back from there. Every preview placed in AfterSingleList or AfterBulk is passed to the
 * onSetBefore callback, so the owner can attach the current status. SetOnSetBefore must therefore
 * be called before any SetData. Subclasses supply the network calls, whose completion handlers are
 * expected to feed these SetData overloads.
 */
namespace Marine.Menu.Enhance
{
	using VELBEVEX.Network;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ShipLevelupList = VELBEVEX.Network.ShipLevelupList;
	using TutorialShipLevelupList = VELBEVEX.Network.TutorialShipLevelupList;

	/// <summary>
	/// 艦船・装備の強化モデルクラス
	/// </summary>
	public abstract class EnhanceLevelUpModelBase
	{
		/// <summary>
		/// レベルアップのタイプ
		/// </summary>
		public enum LevelUpType
		{
			/// <summary>単体レベルアップ</summary>
			Single = 1,
			/// <summary>限界突破レベルアップ</summary>
			Limit = 2
		}

		/// <summary>
		/// 強化前データを記録する際に呼び出すメソッドを記録しておいてもらう
		/// </summary>
		private Action<EnhanceLevelupStatusModel> onSetBefore;

		#region プロパティ
		/// <summary>
		/// プレイヤーの所持資源
		/// </summary>
		public int Currency
		{
			// The value is read live from the item manager, so it reflects the latest SetData or
			// tutorial update.
			get { return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney).Quantity; }
		}

		/// <summary>
		/// プレイヤーの所持建材
		/// </summary>
		public int Steel
		{
			get { return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceIron).Quantity; }
		}

		/// <summary>
		/// 強化ボタンが押せるかどうか
		/// </summary>
		public bool CanBulk
		{
			// Compares the required rank with the player's rank. For example, with BulkVipRank 3,
			// player rank 3 gives true and rank 2 gives false. The tutorial sets int.MaxValue,
			// which keeps this false for any rank below that.
			get { return BulkVipRank <= SingletonClass<GameModel>.Instance.PlayerModel.VipRank; }
		}

		/// <summary>
		/// 強行強化に必要なVIPレベル
		/// </summary>
		public int BulkVipRank { get; private set; }

		/// <summary>
		/// 単体対象のレベルアップ時の能力値シミュレーションListのCache
		/// </summary>
		public Dictionary<long, EnhanceLevelupStatusModel> AfterSingleList { get; protected set; }

		/// <summary>
		/// 一括対象のレベルアップ時の能力値シミュレーション
		/// </summary>
		public EnhanceLevelupStatusModel AfterBulk { get; protected set; }

		/// <summary>
		/// 改装チュートリアル専用のレベルアップシミュレーションリスト
		/// </summary>
		public List<EnhanceLevelupStatusModel> LevelupSimulationList { get; private set; }

		/// <summary>
		/// 改装チュートリアル承認デバック用のシミュレーションカウント
		/// </summary>
		public int SimulationCount { get; private set; }
		#endregion

		/// <summary>
		/// The SetData overloads call this callback with no null check, so a missing callback makes
		/// them throw.
		/// </summary>
		public void SetOnSetBefore(Action<EnhanceLevelupStatusModel> onSetBefore)
		{
			this.onSetBefore = onSetBefore;
		}

		#region データセット
		/// <summary>
		/// 練度のデモ用にデータをセット
		/// </summary>
		public void SetData()
		{
			// Demo data: fixed stock, a level-2 preview for every ship in the game model, and a
			// level-30 bulk preview. Through the int constructor, level 2 costs 2000 money and
			// 4000 steel. BulkVipRank is left unchanged here.
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, 10000);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceIron, 20000);

			AfterSingleList = new Dictionary<long, EnhanceLevelupStatusModel>();
			foreach (KeyValuePair<long, ShipModel> kvp in SingletonClass<GameModel>.Instance.ShipModelList)
			{
				EnhanceLevelupStatusModel v = new EnhanceLevelupStatusModel(2);
				AfterSingleList.Add(kvp.Key, v);
				onSetBefore(v);
			}

			AfterBulk = new EnhanceLevelupStatusModel(30);
			onSetBefore(AfterBulk);
		}

		/// <summary>
		/// APIからの練度情報をセット
		/// </summary>
		/// <param name="data">API情報</param>
		public void SetData(ShipLevelupList.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Player.Currency);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceIron, data.Player.Steel);

			BulkVipRank = data.Player.BulkVipRank;
			// The dictionary is rebuilt on every list response, and the indexer assignment means a
			// repeated ShipId keeps the later entry.
			AfterSingleList = new Dictionary<long, EnhanceLevelupStatusModel>();
			for (int i = 0; i < data.LevelupShipList.Length; i++)
			{
				ShipLevelupList.ResponseBody.BasicData.LevelupShipData shipData = data.LevelupShipList[i];
				EnhanceLevelupStatusModel v = new EnhanceLevelupStatusModel(shipData);
				AfterSingleList[shipData.ShipId] = v;
				onSetBefore(v);
			}
		}

		/// <summary>
		/// 祥鶴専用の強化チュートリアル
		/// </summary>
		/// <param name="data"></param>
		public void SetData(TutorialShipLevelupList.ResponseBody.BasicData data)
		{
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Player.Currency);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceIron, data.Player.Steel);

			// With int.MaxValue as the required rank, bulk level-up is effectively locked during
			// the tutorial.
			BulkVipRank = int.MaxValue;
			AfterSingleList = new Dictionary<long, EnhanceLevelupStatusModel>();
			for (int i = 0; i < data.LevelupShipList.Length; i++)
			{
				TutorialShipLevelupList.ResponseBody.BasicData.LevelupShipData shipData = data.LevelupShipList[i];
				EnhanceLevelupStatusModel v = new EnhanceLevelupStatusModel(shipData);
				AfterSingleList[shipData.ShipId] = v;
				onSetBefore(v);
			}

			// Simulation entries are not given a before status here; that happens only when
			// UpdateTutorialData moves one into AfterSingleList.
			LevelupSimulationList = data.LevelupSimulationList
				.Select(x => new EnhanceLevelupStatusModel(x))
				.ToList();

			// The step counter restarts at 0 for each tutorial list response.
			SimulationCount = 0;
		}

		/// <summary>
		/// APIからの一括情報をセット
		/// </summary>
		/// <param name="data">API情報</param>
		public void SetData(long id, ShipLevelupBulkInfo.ResponseBody.BasicData data)
		{
			// The bulk constructor sets no Id, so the caller's id is assigned before the callback
			// runs.
			AfterBulk = new EnhanceLevelupStatusModel(data.BulkLevelupShip);
			AfterBulk.Id = id;
			onSetBefore(AfterBulk);
		}

		/// <summary>
		/// APIからのレベルアップ時のレスポンス情報をセット
		/// </summary>
		/// <param name="data">API情報</param>
		public void SetData(ShipLevelupPlay.ResponseBody.BasicData data)
		{
			// Stock and the ship's status in the game model are updated first. Then only the
			// levelled ship's single preview is replaced, and the other cached previews stay as
			// they were.
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, data.Player.Currency);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceIron, data.Player.Steel);

			SingletonClass<GameModel>.Instance.UpdateShipStatus(data.UpdateShip);

			EnhanceLevelupStatusModel v = new EnhanceLevelupStatusModel(data.LevelupShip);
			AfterSingleList[data.LevelupShip.ShipId] = v;
			onSetBefore(v);
		}

		/// <summary>
		/// 祥鶴専用の強化チュートリアルのシミュレーション適応
		/// </summary>
		public void UpdateTutorialData()
		{
			// Applies the current step as if the level-up had run, then makes the following step
			// the new preview. For example, with count 0, entry 0 is applied, entry 1 becomes the
			// preview, and the count becomes 1.
			if (SimulationCount >= LevelupSimulationList.Count)
			{
				UnityEngine.Debug.Log("カウンタ終わりです。");
			}

			EnhanceLevelupStatusModel simulation = LevelupSimulationList[SimulationCount];

			// 資源と建造の更新
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyMoney, Currency - simulation.NeedCurrency);
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.ResourceIron, Steel - simulation.NeedSteel);

			// 艦船更新
			ShipModel shipModel = SingletonClass<GameModel>.Instance.ShipModelList[simulation.Id];
			shipModel.UpdateStatus(simulation.Level, simulation.After);

			// 艦隊編成更新
			FleetModel fleet = SingletonClass<GameModel>.Instance.GetFleetModelFromID(shipModel.FleetId);
			// The fleet is refreshed only when a fleet model is found for the ship's fleet id.
			if (fleet != null)
			{
				fleet.Refresh(true);
			}

			simulation = LevelupSimulationList[SimulationCount + 1];
			AfterSingleList[simulation.Id] = simulation;
			onSetBefore(simulation);

			SimulationCount++;

		}

		#endregion

		/// <summary>
		/// 艦船リストのAPIを呼ぶ
		/// </summary>
		/// <param name="completedEvent">完了時のイベント</param>
		/// <param name="errorEvent">定義してないResultCodeが帰ってきた際のイベント</param>
		public abstract void LoadList(ConnectCompletedDelegate completedEvent, System.Action errorEvent);

		/// <summary>
		/// 一括強化の情報を取得するAPIを呼ぶ
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="completedEvent">完了時のイベント</param>
		public abstract void LoadBulk(long id, ConnectCompletedDelegate completedEvent);

		/// <summary>
		/// レベルアップするAPIを呼ぶ
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="type">レベルアップタイプ</param>
		/// <param name="completedEvent">完了時のイベント</param>
		public abstract void LoadLevelUp(long id, LevelUpType type, ConnectCompletedDelegate completedEvent, System.Action<NetworkResultCode> errorEvent);

		/// <summary>
		/// 強化が可能なレベルの上限を取得
		/// </summary>
		/// <returns></returns>
		public abstract int GetLimitLevel();
	}
}
