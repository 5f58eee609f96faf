/*
 * Holds the present box data for one menu session: the current page of pending presents, the
 * current page of history and the results of the last claim. LoadData, LoadGetResult and
 * LoadHistory each send a request and copy the response in through SetData, AddPresent or
 * SetHistory. When NetworkManager.Config.IsConnectServer is false, they skip the network instead.
 * As a side effect, AddPresent pushes claimed items, ships, crew and parts into ItemManager and
 * GameModel.
 */
using System;
using VELBEVEX.Text;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Menu.PresentBox
{
	/// <summary>
	/// プレゼント受け取りメニューのモデルクラス
	/// </summary>
	public class PresentBoxModel
	{
		public PresentBoxModel()
		{
			// This starts true. Only LoadHistory clears it, and LoadGetResult sets it again.
			NeedHistoryLoad = true;
		}


		// プレゼント情報
		// 全プレゼントの数
		public int TotalPresentQuantity { get; private set; }
		// 貰えるプレゼントの最大数
		public int LimitPresentQuantity { get; private set; }
		// ページ数×記載件数
		public int PresentPageQuantity { get; private set; }
		// プレゼント
		public PresentModel[] PresentList { get; private set; }
		// 受け取ったプレゼントの数
		public int ReceiveCount { get; private set; }
		// 受け取りに失敗したプレゼントの数
		public int FailedCount { get; private set; }
		public LevelupInfoModel LevelupInfo { get; private set; }


		// ヒストリー情報
		// 全プレゼントの数
		public int TotalHistoryQuantity { get; private set; }
		// 貰えるプレゼントの最大数
		public int LimitHistoryQuantity { get; private set; }
		// ページ数×記載件数
		public int HistoryPageQuantity { get; private set; }
		// ヒストリー
		public PresentHistoryModel[] HistoryList { get; private set; }


		// プレゼントヒストリーの更新が必要か？
		public bool NeedHistoryLoad { get; private set; }


		// 状況セット(サーバー接続しない場合)
		public void SetData(int page)
		{
			// プレゼントリスト
			TotalPresentQuantity = 153;
			LimitPresentQuantity = 500;	// 受けれる最大プレゼント数

			// 表示最大件数とページ数
			PresentPageQuantity = 50;
			// With 153 presents at 50 per page, this gives 152 / 50 + 1 = 4, and pages other than
			// 4 get a full 50 entries.
			int numMax = (TotalPresentQuantity - 1) / PresentPageQuantity + 1;	// ページ数を計算しておく
			int HistoryNum = (page != numMax) ? PresentPageQuantity : (TotalPresentQuantity % (PresentPageQuantity+1));
			PresentList = new PresentModel[HistoryNum];
			for ( int i = 0 ; i < PresentList.Length ; i++ )
			{
				PresentList[i] = new PresentModel();
			}


			// プレゼントの履歴
			TotalHistoryQuantity = 153;
			LimitHistoryQuantity = 500; // 受けれる最大プレゼント数

			HistoryPageQuantity = 50;
			// The offline history page always holds 40 default entries, whatever page is asked
			// for.
			HistoryList = new PresentHistoryModel[40];
			for ( int i = 0 ; i < HistoryList.Length ; i++ )
			{
				HistoryList[i] = new PresentHistoryModel();
			}
		}

		// 更新する(サーバー接続する場合)
		public void SetData(VELBEVEX.Network.Present.ResponseBody.BasicData data)
		{
			// プレゼントリストに引数の情報を紐づける
			TotalPresentQuantity = data.TotalPresentQuantity;
			LimitPresentQuantity = data.LimitPresentQuantity;
			PresentPageQuantity = data.PageQuantity;
			// The array is rebuilt on each call, so PresentList holds only the page the server
			// returned.
			int prNum = data.PresentList.Length;
			PresentList = new PresentModel[prNum];
			for (int i = 0 ; i < prNum ; i++)
			{
				PresentList[i] = new PresentModel(data.PresentList[i]);
			}

		}

		// 受け取った数を記録し、プレゼントの数も減らす
		public void AddPresent(VELBEVEX.Network.PresentGet.ResponseBody.BasicData data)
		{
			// 受け取った数
			ReceiveCount = data.ReceiveCount;
			FailedCount = data.FailedCount;
			// For example, a total of 153 with 10 received becomes 143. Failed claims leave the
			// total unchanged.
			TotalPresentQuantity -= data.ReceiveCount;

			// The player's ingot count from the response is passed to ItemManager as the
			// IngotTotal quantity.
			SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.Player.Ingot);

			// 追加されたアイテム情報
			foreach (VELBEVEX.Network.Common.ItemData item in data.UpdateItemList)
			{
				SingletonClass<ItemManager>.Instance.AddPresent(item);
			}
			// 追加された艦船情報
			foreach (VELBEVEX.Network.Common.ShipData ship in data.UpdateShipList)
			{
				SingletonClass<GameModel>.Instance.AddShip(ship);
			}
			foreach (VELBEVEX.Network.Common.CrewData crew in data.UpdateCrewList)
			{
				SingletonClass<GameModel>.Instance.AddCrew(crew);
			}
			foreach (VELBEVEX.Network.Common.PartsData item in data.UpdatePartsList)
			{
				SingletonClass<GameModel>.Instance.AddParts(item);
			}

			// レベルアップ情報
			if (data.LevelupInfo != null && data.LevelupInfo.BeforeLevel != 0)
			{
				LevelupInfo = new LevelupInfoModel(data.LevelupInfo);
			}
		}

		// 更新する(サーバー接続する場合)
		public void SetHistory(VELBEVEX.Network.PresentHistory.ResponseBody.BasicData data)
		{
			// プレゼントリストに引数の情報を紐づける
			TotalHistoryQuantity = data.TotalHistoryQuantity;
			LimitHistoryQuantity = data.LimitHistoryQuantity;
			HistoryPageQuantity = data.PageQuantity;
			int prNum = data.HistoryList.Length;
			HistoryList = new PresentHistoryModel[prNum];
			for (int i = 0 ; i < prNum ; i++)
			{
				HistoryList[i] = new PresentHistoryModel(data.HistoryList[i]);
			}
		}

		// データを送る
		public void LoadData(int page, ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			if(NetworkManager.Config.IsConnectServer == true)
			{
				Present scene = new Present(page);
				scene.OnRequestAsObservable<Present>()
				.Subscribe(_ =>
				{
					SetData(_.ResponseData);
					completedEvent();
				},
				ex =>
				{
					var error = (NetworkException)ex;
					// Only ErrorLevel.Others shows the network error popup and passes errorEvent
					// to it. For other levels, this handler invokes neither callback.
					switch (error.ErrorLevel)
					{
						case ErrorLevel.Others:
							PopupWindowManager.NetworkError(error.Message, errorEvent);
							break;
					}
				});
			}
			else
			{
				// サーバー接続しない場合
				SetData(page);
				completedEvent();
			}
		}

		// データを送る
		public void LoadGetResult(long[] ids, ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			// 取り出してから履歴も更新する必要があります
			NeedHistoryLoad = true;

			// Offline, nothing is claimed and completedEvent runs with the previous ReceiveCount
			// and FailedCount.
			if(NetworkManager.Config.IsConnectServer == true)
			{
				PresentGet scene = new PresentGet(ids);
				scene.OnRequestAsObservable<PresentGet>()
				.Subscribe(_ =>
				{
					AddPresent(_.ResponseData);
					completedEvent();
				},
				ex =>
				{
					var error = (NetworkException)ex;
					switch (error.ErrorLevel)
					{
						case ErrorLevel.Others:
							PopupWindowManager.NetworkError(error.Message, errorEvent);
							break;
					}
				});
			}
			else
			{
				// サーバー接続しない場合
				completedEvent();
			}
		}


		// データを送る
		public void LoadHistory(int page, ConnectCompletedDelegate completedEvent, Action errorEvent)
		{
			// The flag is cleared before the request is sent, so it stays false even if the
			// request fails.
			NeedHistoryLoad = false;
			// Offline, the history fields are left as they were, and completedEvent runs at once.
			if(NetworkManager.Config.IsConnectServer == true)
			{
				PresentHistory scene = new PresentHistory(page);
				scene.OnRequestAsObservable<PresentHistory>()
				.Subscribe(_ =>
				{
					SetHistory(_.ResponseData);
					completedEvent();
				},
				ex =>
				{
					var error = (NetworkException)ex;
					switch (error.ErrorLevel)
					{
						case ErrorLevel.Others:
							PopupWindowManager.NetworkError(error.Message, errorEvent);
							break;
					}
				});
			}
			else
			{
				// サーバー接続しない場合
				completedEvent();
			}
		}
	}
}
