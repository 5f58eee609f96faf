/*
 * Builds the device's local notifications from the game's running timers and registers them
 * through the Android helper. The timers covered are stamina recovery, expeditions, facility
 * rebuilds, ship construction, parts production and a single resource-collection facility. Each
 * pending timer becomes a LocalNotificationModel holding its type, id, TextManager message and
 * remaining seconds. The models are sorted by type and passed on with a badge number taken from
 * their position. OnPause(true) runs this registration, while OnPause(false) and Init cancel what
 * the Android helper recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using VELBEVEX.Text;



namespace Marine
{
	/// <summary>
	/// ローカル通知の管理クラスです。
	/// </summary>
	public class LocalNotificationManager : SingletonClass<LocalNotificationManager>
	{
		/// <summary>
		/// ローカル通知一覧
		/// </summary>
		private List<LocalNotificationModel> notificationList = new List<LocalNotificationModel>();

		/// <summary>コンストラクタ</summary>
		public LocalNotificationManager()
		{
	    }

		/// <summary>
		/// 初期化処理。
		/// </summary>
		public void Init()
		{
			VELBEVEX.LHDebug.LogWarning("初期化");
			// Initialization only cancels notifications the Android helper recorded earlier in
			// this process; nothing is scheduled here.
			Clear();
		}

		/// <summary>
		/// ローカル通知を更新する。
		/// </summary>
		public void CheckIsWorking()
		{
			// The list is emptied on every call, so each pause rebuilds it from current timers and
			// nothing from an earlier pause is carried over.
			notificationList = notificationList ?? new List<LocalNotificationModel>();
			notificationList.Clear();

			// An early return here registers nothing, because the list was already emptied above.
			if(SingletonClass<GameModel>.Instance.PlayerModel == null) return;
			//チュートリアル中ならローカル通知は作らない
			if(!GameManager.IsTutorialEnd) return;

			// 重油
			if(SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story) != null &&
				SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story).RemainingTime.Value > 0)
			{
				// The stamina entry uses id 0, since there is only one. The debug log shows the
				// delay as minutes and seconds, so 125 prints "2:05".
				var time = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story).RemainingTime.Value;
				LocalNotificationModel model = new LocalNotificationModel(CompleteType.Stamina, 0, GetMessage(CompleteType.Stamina), time);
				notificationList.Add(model);
				VELBEVEX.LHDebug.LogWarning("重油　" + string.Format("{0}:{1:D2}", time / 60, time % 60));
			}

			// 遠征
			if(SingletonClass<GameModel>.Instance.CompleteTimeKeeper.ExpeditionList != null)
			{
				// Only expeditions finishing after the current time are kept, so finished ones get
				// no notification. Each kept expedition yields its own entry keyed by FleetId.
				List<ExpeditionCompleteTimeKeeper> expeditionList = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.ExpeditionList.Where(data => data.CompleteTime > SingletonClass<Marine.TimeManager>.Instance.GetCurrentTime()).ToList();
				foreach(var data in expeditionList)
				{
					// The remaining TimeSpan is turned into whole seconds by Convert.ToInt64,
					// which rounds the fractional seconds.
					long remainingTime = Convert.ToInt64(SingletonClass<Marine.TimeManager>.Instance.GetTimeToTargetTime(data.CompleteTime).TotalSeconds);
					string message = GetMessage(CompleteType.Expedition);
					LocalNotificationModel model = new LocalNotificationModel(CompleteType.Expedition, data.FleetId, message, remainingTime);
					notificationList.Add(model);
					VELBEVEX.LHDebug.LogWarning("遠征　" + string.Format("{0}:{1:D2}", remainingTime / 60, remainingTime % 60));
				}
			}

			// 施設拡張
			List<TownCompleteTimeKeeper> townCompleteTimeKeeper = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.TownList;
			// Rebuilds are gathered town by town, and each future-completing facility gets its own
			// entry keyed by its Id.
			foreach(TownCompleteTimeKeeper town in townCompleteTimeKeeper)
			{
				if(town.RebuildFacilityList != null)
				{
					var rebuildFacilityList = town.RebuildFacilityList.Where(data => data.CompleteTime > SingletonClass<Marine.TimeManager>.Instance.GetCurrentTime());
					foreach(var rebuildFacility in rebuildFacilityList)
					{
						long remainingTime = Convert.ToInt64(SingletonClass<Marine.TimeManager>.Instance.GetTimeToTargetTime(rebuildFacility.CompleteTime).TotalSeconds);
						LocalNotificationModel model = new LocalNotificationModel(CompleteType.TownRebuild, rebuildFacility.Id, GetMessage(CompleteType.TownRebuild), remainingTime);
						notificationList.Add(model);
						VELBEVEX.LHDebug.LogWarning("施設拡張　" + string.Format("{0}:{1:D2}", remainingTime / 60, remainingTime % 60));
					}
				}
			}

			// 艦艇建造
			if(SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryShipList != null)
			{
				// Ship construction entries use each keeper's Id, and only jobs completing after
				// now are kept.
				List<FactoryCompleteTimeKeeper> factoryShipList = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryShipList.Where(data => data.CompleteTime > SingletonClass<Marine.TimeManager>.Instance.GetCurrentTime()).ToList() ;
				foreach(var data in factoryShipList)
				{
					long remainingTime = Convert.ToInt64(SingletonClass<Marine.TimeManager>.Instance.GetTimeToTargetTime(data.CompleteTime).TotalSeconds);
					LocalNotificationModel model = new LocalNotificationModel(CompleteType.FactoryShip, data.Id, GetMessage(CompleteType.FactoryShip), remainingTime);
					notificationList.Add(model);
					VELBEVEX.LHDebug.LogWarning("艦艇建造　" + string.Format("{0}:{1:D2}", remainingTime / 60, remainingTime % 60));
				}
			}
			// パーツ生産
			if(SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryPartsList != null)
			{
				// Parts production follows the same pattern as ship construction but with the
				// FactoryParts type.
				List<FactoryCompleteTimeKeeper> factoryPartsList = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryPartsList.Where(data => data.CompleteTime > SingletonClass<Marine.TimeManager>.Instance.GetCurrentTime()).ToList() ;
				foreach(var data in factoryPartsList)
				{
					long remainingTime = Convert.ToInt64(SingletonClass<Marine.TimeManager>.Instance.GetTimeToTargetTime(data.CompleteTime).TotalSeconds);
					LocalNotificationModel model = new LocalNotificationModel(CompleteType.FactoryParts, data.Id, GetMessage(CompleteType.FactoryParts), remainingTime);
					notificationList.Add(model);
					VELBEVEX.LHDebug.LogWarning("パーツ生産　" + string.Format("{0}:{1:D2}", remainingTime / 60, remainingTime % 60));
				}
			}
			// 施設(資源回収)
			ProductionFacilityCompleteTimeKeeper productionFacility = null;
			// At most one resource-collection notification is made. Each town contributes the
			// first facility in list order that completes in the future, and the one with the
			// earliest CompleteTime wins. For example, towns whose candidates finish in 300s and
			// 120s produce a single 120s entry.
			foreach(TownCompleteTimeKeeper town in townCompleteTimeKeeper)
			{
				ProductionFacilityCompleteTimeKeeper tmp = town.ProductionFacilityList.FirstOrDefault(data => data.CompleteTime > SingletonClass<Marine.TimeManager>.Instance.GetCurrentTime());
				if(tmp != null)
				{
					// A later town replaces the current pick only when its CompleteTime is
					// strictly earlier, so on ties the first town seen is kept.
					if(productionFacility == null || (productionFacility != null && productionFacility.CompleteTime > tmp.CompleteTime))
					{
						productionFacility = tmp;
					}
				}
			}
			if(productionFacility != null)
			{
				long remainingTime = Convert.ToInt64(SingletonClass<Marine.TimeManager>.Instance.GetTimeToTargetTime(productionFacility.CompleteTime).TotalSeconds);
				LocalNotificationModel model = new LocalNotificationModel(CompleteType.Facility, productionFacility.Id, GetMessage(CompleteType.Facility), remainingTime);
				notificationList.Add(model);
				VELBEVEX.LHDebug.LogWarning("資源回収　" + string.Format("{0}:{1:D2}", remainingTime / 60, remainingTime % 60));
			}

			// ここから実登録処理。
			List<LocalNotificationModel> saveList = notificationList.OrderBy(model => { return model.CompleteType; }).ToList();
			if(saveList != null)
			{
				// Entries are ordered by the CompleteType value, and OrderBy keeps insertion order
				// within a type. The badge number is the position plus one, so the first entry
				// gets 1 and the third gets 3.
				for(var i = 0; i < saveList.Count; i++)
				{
					var model = saveList[i];
					SetNotification(model.CompleteType, model.Id, model.Message, model.DelayTime, i + 1);
				}
			}
		}

		/// <summary>
		/// 通知の登録。
		/// </summary>
		/// <param name="message"></param>
		/// <param name="remainingTime"></param>
		private void SetNotification(CompleteType completeType, int id, string message, long remainingTime, int badgeNo)
		{
			// Registration always goes through the Android helper, which also records the key so
			// Clear can cancel it.
			LocalNotification_android.SetNotification(completeType, id, message, remainingTime, badgeNo);
		}

		/// <summary>
		/// メッセージを取得する。
		/// </summary>
		/// <param name="completeType"></param>
		/// <returns></returns>
		public string GetMessage(CompleteType completeType)
		{
			// A type not handled by the switch returns an empty message.
			string message = string.Empty;

			switch(completeType)
			{
				case CompleteType.Stamina:
					message = TextManager.Get(LocalNotification.Stamina);
					break;
				case CompleteType.FactoryShip:
					message = TextManager.Get(LocalNotification.FactoryShip);
					break;
				case CompleteType.FactoryParts:
					message = TextManager.Get(LocalNotification.FactoryParts);
					break;
				case CompleteType.TownRebuild:
					message = TextManager.Get(LocalNotification.TownRebuild);
					break;
				case CompleteType.Facility:
					message = TextManager.Get(LocalNotification.Facility);
					break;
				case CompleteType.Expedition:
					message = TextManager.Get(LocalNotification.Expedition);
					break;
			}
			return message;
		}

		/// <summary>
		/// クリア処理。
		/// </summary>
		public void Clear()
		{
			VELBEVEX.LHDebug.LogWarning("Clear");
			// Cancels only the keys the Android helper stored during SetNotification calls in this
			// process.
			LocalNotification_android.Clear();
		}

		/// <summary>
		/// 一時停止。
		/// </summary>
		/// <param name="isPause">true:登録 / false:クリア</param>
		public void OnPause(bool isPause)
		{
			VELBEVEX.LHDebug.LogWarning("OnPause" + isPause);
			// Going into the background schedules notifications for running timers, and returning
			// cancels them, so they only fire while the game is not in front.
			if(isPause)
			{
				CheckIsWorking();
			}
			else
			{
				Clear();
			}
		}

		/// <summary>
		/// ローカル通知保存モデルクラス。
		/// </summary>
		public class LocalNotificationModel
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="id"></param>
			/// <param name="message"></param>
			/// <param name="delayTime"></param>
			public LocalNotificationModel(CompleteType completeType, int id, string message, long delayTime)
			{
				// All properties have private setters, so a model keeps the values it was built
				// with.
				CompleteType = completeType;
				Id = id;
				Message = message;
				DelayTime = delayTime;
			}

			/// <summary>
			/// 完了種別プロパティ。
			/// </summary>
			public CompleteType CompleteType
			{
				get; private set;
			}

			/// <summary>
			/// IDプロパティ。
			/// </summary>
			public int Id
			{
				get; private set;
			}

			/// <summary>
			/// 表示テキストプロパティ。
			/// </summary>
			public string Message
			{
				get; private set;
			}

			/// <summary>
			/// 登録までの秒数プロパティ。
			/// </summary>
			public long DelayTime
			{
				get; private set;
			}
		}
	}
}
