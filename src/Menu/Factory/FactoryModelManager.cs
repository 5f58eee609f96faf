/*
 * Holds the factory screen's state from the web API in a singleton: player ingot, ship docks,
 * parts docks, blueprint master and the selected dock. Each Load method either sends its request
 * and hands the response to the matching SetData overload, or, when no server is configured, fills
 * sample data with SetData() and reports success. The list loads must run before the start loads,
 * because starting a build changes the Player and dock arrays that the list load created. On a
 * network error, the popup and errorEvent happen only for ErrorLevel.Others. GetFactoryTime
 * formats remaining seconds for display.
 */
using System.Linq;
using VELBEVEX.Text;
using VELBEVEX.Network;
using UniRx;


namespace Marine.Menu.Factory
{
	/// <summary>
	/// WebApiから取得したデータを保持する
	/// </summary>
	public class FactoryModelManager : SingletonClass<FactoryModelManager>
	{
		public FactoryPlayerModel Player { get; private set; }

		public FactoryDockModel[] ShipDockList { get; private set; }
		public FactoryDockModel[] PartsDockList { get; private set; }

		public FactoryMasterModel Master { get; private set; }

		/// <summary>
		/// 選択されてる建造ドック
		/// </summary>
		public FactoryDockModel SelectedDock { get; set; }

		/// <summary>
		/// 高速完成する為に消費するアイテム
		/// </summary>
		public ItemModel Item { get; private set; }

		/// <summary>
		/// 必要なアイテムの数
		/// </summary>
		public int ItemNum { get; private set; }

		/// <summary>
		/// 完成に必要なアイテム
		/// </summary>
		public ItemModel ReadyItem { get; private set; }

		/// <summary>
		/// 完成に必要なアイテムの数
		/// </summary>
		public int ReadyItemNum { get; private set; }


		/// <summary>
		/// 建造の残り時間
		/// </summary>
		public int FactoryTime { get; private set; }

		/// <summary>
		/// Test用の初期化
		/// </summary>
		public void SetData()
		{
			// Sample data for running without a server. It fills four ship docks, a fixed time and
			// the button items, and leaves PartsDockList as it was.
			SingletonClass<ItemManager>.Instance.SetData();

			Player = new FactoryPlayerModel();

			//ドック初期化
			this.ShipDockList = new FactoryDockModel[4];
			for (int i = 0; i < 4; i++) {
				this.ShipDockList[i] = new FactoryDockModel();
			}

			this.Master = new FactoryMasterModel();
			this.FactoryTime = 123456;

			//高速建造ボタンの設定
			this.Item = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney);
			this.ItemNum = 5;

			//完成ボタンの設定、建造チケットを優先して表示する
			ItemModel ingot = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
			ItemModel ticket = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.TicketFactoryReady);
			// A held ticket is shown with a count of 1; with no tickets, the ingot is shown with
			// 999.
			if(ticket.Quantity != 0) {
				this.ReadyItem = ticket;
				this.ReadyItemNum = 1;
			} else {
				this.ReadyItem = ingot;
				this.ReadyItemNum = 999;
			}
		}
		public void SetData(FactoryShipList.ResponseBody.BasicData data)
		{
			// Player is always replaced; building it also registers blueprints, ingot and tickets
			// in ItemManager.
			this.Player = new FactoryPlayerModel(data.Player);

			//建造ドック設定
			this.ShipDockList = new FactoryDockModel[data.FactoryList.Length];
			for (int i = 0; i < this.ShipDockList.Length; i++) {
				this.ShipDockList[i] = new FactoryDockModel(data.FactoryList[i]);
			}

			// The master list is absent when it was not requested, so the Master loaded before is
			// kept.
			if (data.Master.BlueprintList != null) {
				this.Master = new FactoryMasterModel(data.Master);
			}
		}
		public void SetData(FactoryPartsList.ResponseBody.BasicData data)
		{
			this.Player = new FactoryPlayerModel(data.Player);

			//建造ドック設定
			this.PartsDockList = new FactoryDockModel[data.FactoryList.Length];
			for (int i = 0; i < this.PartsDockList.Length; i++) {
				this.PartsDockList[i] = new FactoryDockModel(data.FactoryList[i]);
			}

			if (data.Master.BlueprintList != null) {
				this.Master = new FactoryMasterModel(data.Master);
			}
		}
		public void SetData(int factoryId, FactoryShipStart.ResponseBody.BasicData data)
		{
			// Player must already exist from a list load, or this dereference fails.
			this.Player.ConsumeBlueprint(data.Player);
			// The dock is looked up by the id in the response, not by factoryId.
			FactoryDockModel dock = GetDockFromId(this.ShipDockList, data.Factory.Id);
			if (dock != null) {
				dock.SetData(data.Factory);
			}
		}
		public void SetData(int factoryId, FactoryPartsStart.ResponseBody.BasicData data)
		{
			this.Player.ConsumeBlueprint(data.Player);
			FactoryDockModel dock = GetDockFromId(this.PartsDockList, data.Factory.Id);
			if (dock != null) {
				dock.SetData(data.Factory);
			}
		}
		public ShipModel SetData(int factoryId, FactoryShipCompleted.ResponseBody.BasicData data)
		{
			// The dock is updated first, then the built ship is added to GameModel, and that added
			// ship is returned.
			FactoryDockModel dock = GetDockFromId(this.ShipDockList, data.Factory.Id);
			if (dock != null) {
				dock.SetData(data.Factory);
			}
			return GameModel.Instance.AddShip(data.CreatedShip);
		}
		public PartsModel SetData(int factoryId, FactoryPartsCompleted.ResponseBody.BasicData data)
		{
			FactoryDockModel dock = GetDockFromId(this.PartsDockList, data.Factory.Id);
			if (dock != null) {
				dock.SetData(data.Factory);
			}
			return SingletonClass<GameModel>.Instance.AddParts(data.CreatedParts);
		}
		public void LoadFactoryShipList(ConnectCompletedDelegate completedEvent, System.Action errorEvent)
		{
			// Asks for master data only when the ship blueprints are not yet loaded, so repeat
			// visits skip it.
			MasterRequest masterRequest = ((this.Master != null) && (this.Master.ShipBlueprintList != null)) ? MasterRequest.No : MasterRequest.Yes;

			if (NetworkManager.Config.IsConnectServer) {

				//APIをキックして、建造ドックを取得する
				var task = new FactoryShipList((int)masterRequest);
				// The request runs on subscribe. On success, the state is updated before
				// completedEvent runs.
				task.OnRequestAsObservable<FactoryShipList>()
					.Subscribe(req => {
						this.SetData(req.ResponseData);
						completedEvent();
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						// Other error levels neither show a popup nor call errorEvent here.
						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									errorEvent();
								});
						}
					});
			} else {
				// With no server, sample data is loaded and success is reported at once.
				this.SetData();
				completedEvent();
			}
		}
		public void LoadFactoryPartsList(ConnectCompletedDelegate completedEvent, System.Action errorEvent)
		{
			//装備
			MasterRequest masterRequest = ((this.Master != null) && (this.Master.PartsBlueprintList != null)) ? MasterRequest.No : MasterRequest.Yes;

			if (NetworkManager.Config.IsConnectServer) {
				var task = new FactoryPartsList((int)masterRequest);
				task.OnRequestAsObservable<FactoryPartsList>()
					.Subscribe(req => {
						this.SetData(req.ResponseData);
						completedEvent();
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									errorEvent();
								});
						}
					});
			} else {
				this.SetData();
				completedEvent();
			}
		}
		public void LoadFactoryShipStart(Shortcut shortcut, int blueprintId, ConnectCompletedDelegate completedEvent, System.Action<NetworkResultCode> errorEvent)
		{
			// With no dock selected, the build goes to factory id 1.
			int factoryId = 1;
			if (this.SelectedDock != null) {
				factoryId = this.SelectedDock.Id;
			}

			if (NetworkManager.Config.IsConnectServer) {
				var task = new FactoryShipStart(factoryId, blueprintId, (int)shortcut);
				task.OnRequestAsObservable<FactoryShipStart>()
					.Subscribe(req => {
						// Passes factoryId, which SetData takes but does not use for its lookup.
						this.SetData(factoryId, req.ResponseData);
						completedEvent();
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									// The server's ErrorId is cast to NetworkResultCode so the
									// caller can react to the specific failure.
									errorEvent((NetworkResultCode)networkException.ErrorId);
								});
						}
					});
			} else {
				// Offline start reloads the sample data instead of changing a dock.
				this.SetData();
				completedEvent();
			}
		}
		public void LoadFactoryPartsStart(Shortcut shortcut, int blueprintId, ConnectCompletedDelegate completedEvent, System.Action<NetworkResultCode> errorEvent)
		{
			int factoryId = 1;
			if (this.SelectedDock != null) {
				factoryId = this.SelectedDock.Id;
			}

			if (NetworkManager.Config.IsConnectServer) {
				var task = new FactoryPartsStart(factoryId, blueprintId, (int)shortcut);
				task.OnRequestAsObservable<FactoryPartsStart>()
					.Subscribe(req => {
						this.SetData(factoryId, req.ResponseData);
						completedEvent();
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									errorEvent((NetworkResultCode)networkException.ErrorId);
								});
						}
					});
			} else {
				//APIリクエストを発行させない（APIを叩くと、webへのリクエストが吹っ飛ぶので、テストのとき困る）
				this.SetData();
				completedEvent();
			}
		}
		public void LoadFactoryShipComplete(System.Action<ShipModel> completedEvent, System.Action<NetworkResultCode> errorEvent)
		{
			int factoryId = 1;
			if (this.SelectedDock != null) {
				factoryId = this.SelectedDock.Id;
			}

			if (NetworkManager.Config.IsConnectServer) {
				// Completing needs only the dock id; the server returns the updated dock and the
				// new ship.
				var task = new FactoryShipCompleted(factoryId);
				task.OnRequestAsObservable<FactoryShipCompleted>()
					.Subscribe(req => {
						ShipModel ship = this.SetData(factoryId, req.ResponseData);
						completedEvent(ship);
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									errorEvent((NetworkResultCode)networkException.ErrorId);
								});
						}
					});
			} else {
				this.SetData();
				// Offline, the caller gets a fresh default ShipModel.
				completedEvent(new ShipModel());
			}
		}
		public void LoadFactoryPartsComplete(System.Action<PartsModel> completedEvent, System.Action<NetworkResultCode> errorEvent)
		{
			int factoryId = 1;
			if (this.SelectedDock != null) {
				factoryId = this.SelectedDock.Id;
			}

			if (NetworkManager.Config.IsConnectServer) {
				var task = new FactoryPartsCompleted(factoryId);
				task.OnRequestAsObservable<FactoryPartsCompleted>()
					.Subscribe(req => {
						PartsModel parts = this.SetData(factoryId, req.ResponseData);
						completedEvent(parts);
					}, ex => {
						NetworkException networkException = (NetworkException)ex;

						if (networkException.ErrorLevel == ErrorLevel.Others) {
							PopupWindowManager.NetworkError(networkException.Message,
								() => {
									errorEvent((NetworkResultCode)networkException.ErrorId);
								});
						}
					});
			} else {
				//APIリクエストを発行させない（APIを叩くと、webへのリクエストが吹っ飛ぶので、テストのとき困る）
				this.SetData();
				// Offline, the caller gets a fresh default PartsModel.
				completedEvent(new PartsModel());
			}
		}

		/// <summary>
		/// 秒数から建造時間をHH:mm:ss形式に変換して返す
		/// </summary>
		/// <param name="seconds">秒</param>
		/// <returns></returns>
		public static string GetFactoryTime(int seconds)
		{
			// Zero shows as placeholder dashes instead of 00:00:00.
			if (seconds == 0) {
				return string.Format("--:--:--");
			}

			// Worked example: 3725 gives 5 seconds, 2 minutes and 1 hour, shown as "01:02:05".
			int second = seconds % 60;
			int minute = ((seconds / 60) % 60);
			// Hours do not wrap at 24, so 123456 seconds shows as "34:17:36".
			int hour = ((seconds / 60) / 60);

			return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
		}

		private FactoryDockModel GetDockFromId(FactoryDockModel[] docks, int factoryId)
		{
			// Takes the first dock with a matching Id; docks must not be null.
			var dock = docks.FirstOrDefault<FactoryDockModel>(x => x.Id == factoryId);    //ドック取得
			// An unknown id is only logged, and the callers then skip the dock update.
			if (dock == null) {
				UnityEngine.Debug.Log("不正なドックIDです ID:" + factoryId);
			}

			return dock;
		}
	}

	/// <summary>
	/// プレイヤーのデータ
	/// </summary>
	public class FactoryPlayerModel
	{
		public int Ingot { get; private set; }

		public FactoryPlayerModel()
		{
		}
		public FactoryPlayerModel(FactoryShipList.ResponseBody.BasicData.PlayerData data)
		{
			// The blueprint holdings are registered before the ingot and tickets.
			SingletonClass<ItemManager>.Instance.SetData(data.BlueprintList);   //設計図データ登録

			this.Ingot = data.Ingot;
			// Copies the ingot into ItemManager under IngotTotal, which GetShortcutItem and the
			// test setup read back.
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, this.Ingot);
			SingletonClass<ItemManager>.Instance.SetData(data.TicketList);      //アイテムデータ登録
		}
		public FactoryPlayerModel(FactoryPartsList.ResponseBody.BasicData.PlayerData data)
		{
			SingletonClass<ItemManager>.Instance.SetData(data.BlueprintList);   //設計図データ登録

			this.Ingot = data.Ingot;
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, this.Ingot);
			SingletonClass<ItemManager>.Instance.SetData(data.TicketList);      //アイテムデータ登録
		}

		public void ConsumeBlueprint(FactoryShipStart.ResponseBody.BasicData.PlayerData data)
		{
			//消費アイテムがある場合は設定
			if (ItemModel.IsInvalid(data.UseBlueprint.Type, data.UseBlueprint.Id) == false) {
				SingletonClass<ItemManager>.Instance.SetData(data.UseBlueprint);
			}
			if (ItemModel.IsInvalid(data.UseTicket.Type, data.UseTicket.Id) == false) {
				SingletonClass<ItemManager>.Instance.SetData(data.UseTicket);
			}

			// Takes the ingot value from the server's response.
			this.Ingot = data.Ingot;
		}
		public void ConsumeBlueprint(FactoryPartsStart.ResponseBody.BasicData.PlayerData data)
		{
			//消費アイテムがある場合は設定
			if (ItemModel.IsInvalid(data.UseBlueprint.Type, data.UseBlueprint.Id) == false) {
				SingletonClass<ItemManager>.Instance.SetData(data.UseBlueprint);
			}
			if (ItemModel.IsInvalid(data.UseTicket.Type, data.UseTicket.Id) == false) {
				SingletonClass<ItemManager>.Instance.SetData(data.UseTicket);
			}

			this.Ingot = data.Ingot;
		}
	}
}
