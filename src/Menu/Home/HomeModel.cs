/*
 * Caches the home screen's server state in a singleton. Load sends the full home request while
 * IsLoaded is false, or the tutorial home request while the tutorial is unfinished. The matching
 * SetData overload copies the response into these properties and forwards stamina, tickets and
 * login bonus data to other singletons. Once loaded, Load reports "Home" without a request until
 * Release clears IsLoaded. Other screens read the cached results, take manuals with PopManual,
 * clear data with ClearResultData and ResetFriendResult, or refresh only the news with
 * LoadNewsModel.
 */
using System.Linq;
using System.Collections.Generic;
using VELBEVEX;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using Marine.Menu.LoginBonus;
using Marine.AssetBundle;
using Marine.Tutorial;
using Marine.Battle;
using Marine.Ship;
using Marine.Skybox;
using Marine.Menu.Sally;
using Marine.Menu.PvP;
using Marine.Menu.Competition;

namespace Marine.Menu.Home
{
	/// <summary>
	/// ホーム画面のモデル
	/// </summary>
	public class HomeModel : SingletonClass<HomeModel>
	{
		public static VELBEVEX.Spec CurrentLoadedSpec { get; set; }

		public int TotalRestorationLevel { get; private set; }
		public int PresentCount { get; private set; }
		public int ClearAchievementCount { get; private set; }
		public int FriendRequestCount { get; private set; }
		public bool IsPickupShop { get; private set; }
		public bool IsPickupGacha { get; private set; }
		public bool IsTownReleased { get; private set; }
		public List<NewsModel> NewsList { get; private set; } // お知らせ
		public List<BannerModel> NewsBannerList
		{
			get
			{
				// Takes up to 30 pickup news items with a positive Id, newest first by Time, then
				// drops banners whose own Id is not positive, so fewer than 30 can come back; it
				// reads NewsList, which only a load sets.
				return NewsList.Where(l => l.Id > 0 && l.IsPickup)
					.OrderByDescending(l => l.Time)
					.Take(30)
					.Select(l => l.Banner)
					.Where(l => l.Id > 0)
					.ToList();
			}
		} // ホーム上部「News」タグに表示するバナー
		public List<BannerModel> BannerList { get; private set; } // ホーム左部タグ
		public SallyBadgeModel SallyTopBadge { get; private set; }
		public PurchasedPassModel PurchasedPassModel { get; private set; }
		/// <summary>
		/// Counts every loaded news item, not just the pickup ones shown as banners;
		/// HomePopupManager opens the news popup when this is above zero.
		/// </summary>
		public int NewsCount { get { return this.NewsList.Count; } }
		public string[] InformationMessages { get; private set; }
		/// <summary>
		/// Only the keys matter: CheckSpecialAttack tests ship master ids against them.
		/// </summary>
		public Dictionary<long, long> SpecialAttackDictionary { get; private set; }
		public long SpecialAttackEndTime { get; private set; }
		public List<ManualModel> ManualList { get; private set; }
		public bool IsLoaded { get; private set; }
		public PvPResultModel PvPResult { set; get; }
		public CompetitionResultModel CompetitionResult { set; get; }
		public int FriendResultRequestCount { get; private set; }
		public int FriendResultGetFriendPoint { get; private set; }

		/// <summary>
		/// Static, so it survives Release: the first home request sends 1 and every later one sends
		/// 0, since either SetData overload clears it.
		/// </summary>
		private static bool isFirstAccess = true;

		public SkyboxTime TimeType
		{
			get
			{
				int time = SingletonClass<TimeManager>.Instance.GetCurrentDateTime().Hour;
				SkyboxTime timetype = SkyboxTime.Night;
				// Hours 6 through 18 map to Daytime; any other hour, such as 5 or 19, maps to
				// Night.
				if (6 <= time && time < 19)
				{
					timetype = SkyboxTime.Daytime;
				}
				else {
					timetype = SkyboxTime.Night;
				}
				return timetype;
			}
		}

		public void Load(SceneNameDelegate completedEvent)
		{
			// Before the tutorial ends, the tutorial is advanced and its own home API fills the
			// model, regardless of IsLoaded.
			if (GameManager.IsTutorialEnd)
			{
				if (this.IsLoaded == false)
				{
					// The argument flags the first home request since start-up; see isFirstAccess.
					var api = new VELBEVEX.Network.Home(isFirstAccess ? 1 : 0);
					api.OnRequestAsObservable<VELBEVEX.Network.Home>()
						.Subscribe((c) =>
						{
							this.SetData(c.ResponseData);
							// SetData has just handed the login bonus data to
							// LoginBonusModelManager, so IsGetBonus decides whether to route to
							// the LoginBonus scene instead of Home.
							if (SingletonClass<LoginBonusModelManager>.Instance.IsGetBonus == false)
							{
								completedEvent("Home");
							}
							else
							{
								completedEvent("LoginBonus");
							}
						}, (ex) =>
						{
							// An error of level Others shows a popup whose close sends the request
							// again; the network layer has already shown any other level.
							if (((NetworkException)ex).ErrorLevel != ErrorLevel.Others)
							{
								this.Load(completedEvent);
							}
							else
							{
								PopupWindowManager.NetworkError(ex.Message, () => this.Load(completedEvent));
							}
						});
				}
				else
				{
					// Cached data is reused; no request is sent until Release resets IsLoaded.
					completedEvent("Home");
				}
			}
			else
			{
				SingletonClass<TutorialModel>.Instance.Next();
				SingletonClass<TutorialModel>.Instance.LoadApi<VELBEVEX.Network.TutorialHome>((c) =>
				{
					this.SetData(c.ResponseData);
					completedEvent("Home");
				});
			}
		}

		/// <summary>
		/// Every list is rebuilt rather than merged, so the previous banners, news and manuals are
		/// replaced.
		/// </summary>
		private void SetData(VELBEVEX.Network.Home.ResponseBody.BasicData data)
		{
			//プレイヤーデータ
			SingletonClass<GameModel>.Instance.PlayerModel.Update(data.Player.StaminaList);
			//チケット更新
			SingletonClass<ItemManager>.Instance.SetData(data.Player.TicketList);

			//人
			this.TotalRestorationLevel = data.TotalRestorationLevel;
			this.PresentCount = data.PresentCount;
			this.ClearAchievementCount = data.ClearAchievementCount;

			this.FriendRequestCount = data.FriendRequestCount;

			this.IsPickupShop = data.IsPickupShop;
			this.IsPickupGacha = data.IsPickupGacha;
			this.IsTownReleased = data.IsTownReleased;

			//バナー
			this.BannerList = new List<BannerModel>();
			foreach (VELBEVEX.Network.Common.BannerData bannerData in data.BannerList)
			{
				this.BannerList.Add(new BannerModel(bannerData));
			}

			//お知らせ
			this.NewsList = new List<NewsModel>();
			foreach (CommonHome.NewsData newsData in data.NewsList)
			{
				this.NewsList.Add(new NewsModel(newsData));
			}

			//ログインボーナス
			SingletonClass<LoginBonusModelManager>.Instance.SetData(data.LoginBonus);

			this.IsLoaded = true;
			isFirstAccess = false;

			//サリー
			this.SallyTopBadge = new SallyBadgeModel(data.BadgeInfo);

			//パス
			if (data.PurchasedPass != null && data.PurchasedPass.Id != 0)
			{
				this.PurchasedPassModel = new PurchasedPassModel(data.PurchasedPass);
			}
			else
			{
				this.PurchasedPassModel = null;
			}


			// An Id of 0 means there is no result; HomePopupManager shows nothing for null and
			// nulls these once their popups close.
			this.PvPResult = data.PvpResult.Id == 0 ? null : new PvPResultModel(data.PvpResult);
			this.CompetitionResult = data.CompetitionResult.Id == 0 ? null : new CompetitionResultModel(data.CompetitionResult);

			//お知らせ
			this.InformationMessages = data.InformationMessages;

			//艦種一時強化
			this.SpecialAttackDictionary = new Dictionary<long, long>();
			// Each ship id becomes a key; TryGetValue skips repeated ids so Add cannot throw on
			// them.
			foreach (int spec in data.SpecialAttackInfo.ShipIds)
			{
				long shipMasterId = spec;
				long rate = 0;
				if (this.SpecialAttackDictionary.TryGetValue(shipMasterId, out rate) == false)
				{
					this.SpecialAttackDictionary.Add(shipMasterId, shipMasterId);
				}
			}
			this.SpecialAttackEndTime = data.SpecialAttackInfo.EndTime;

			//Manual
			this.ManualList = data.ManualList.Select(x => new ManualModel(x)).ToList();

			// フレ申請系
			if (data.FriendResult != null)
			{
				this.FriendResultRequestCount = data.FriendResult.RequestCount;
				this.FriendResultGetFriendPoint = data.FriendResult.GetFriendPoint;
			}
			else
			{
				this.ResetFriendResult();
			}
		}

		/// <summary>
		/// Tutorial variant: only stamina, messages, present count and banners come from the
		/// response, while other counts and flags are forced to zero or false and the result models
		/// to null. Tickets, login bonus, special attack data, manuals and friend results keep
		/// their previous values.
		/// </summary>
		private void SetData(VELBEVEX.Network.TutorialHome.ResponseBody.BasicData data)
		{
			//プレイヤーデータ
			SingletonClass<GameModel>.Instance.PlayerModel.Update(data.Player.StaminaList);

			//お知らせ
			this.InformationMessages = data.InformationMessages;

			//人
			this.PresentCount = data.PresentCount;
			this.ClearAchievementCount = 0;
			this.FriendRequestCount = 0;

			this.IsPickupShop = false;
			this.IsPickupGacha = false;
			this.IsTownReleased = false;

			//バナー
			this.BannerList = new List<BannerModel>();
			foreach (VELBEVEX.Network.Common.BannerData bannerData in data.BannerList)
			{
				this.BannerList.Add(new BannerModel(bannerData));
			}

			//チュートリアルなのでお知らせはからにしておく
			this.NewsList = new List<NewsModel>();

			this.IsLoaded = true;
			isFirstAccess = false;

			//サリー
			this.SallyTopBadge = null;

			//パス
			this.PurchasedPassModel = null;

			this.PvPResult = null;
			this.CompetitionResult = null;
		}

		/// <summary>
		/// パスモデルを更新
		/// </summary>
		public void UpdatePassModel(VELBEVEX.Network.PurchasePassBuy.ResponseBody.BasicData.PlayerData.PurchasedPassData data)
		{
			// Replaces the pass model from a purchase response without reloading the home data.
			this.PurchasedPassModel = new PurchasedPassModel(data);
		}

		/// <summary>
		/// 艦船の舷側モデルをロードする
		/// </summary>
		/// <param name="shipImageId">画像ID</param>
		/// <param name="loadCompletedEvent">ロード完了時に実行する処理</param>
		public void LoadShipModel(int shipImageId, System.Action<GameObject> loadCompletedEvent)
		{
			// Always requests the high quality model; the lambda only forwards the created object.
			SingletonClass<ShipModelLoader>.Instance.LoadAndCreate(
				shipImageId,
				ShipModelQuality.High,
				(ship) => { loadCompletedEvent(ship); });
		}

		/// <summary>
		/// お知らせのみ更新する
		/// </summary>
		/// <param name="completeEvent">完了時イベント</param>
		public void LoadNewsModel(System.Action completeEvent, System.Action<VELBEVEX.Network.NetworkException> errorEvent)
		{
			// Replaces only NewsList and leaves every other field as it was. On failure the list
			// is unchanged and the error is passed on cast with as, so an error that is not a
			// NetworkException arrives as null.
			var api = new VELBEVEX.Network.HomeNewsList();
			api.OnRequestAsObservable<VELBEVEX.Network.HomeNewsList>()
					.Subscribe((c) =>
					{
						this.NewsList = new List<NewsModel>();
						foreach (CommonHome.NewsData newsData in c.ResponseData.NewsList)
						{
							this.NewsList.Add(new NewsModel(newsData));
						}
						completeEvent();
					}, (ex) =>
					{
						errorEvent(ex as NetworkException);
					});
		}

		/// <summary>
		/// 明示的に解放された時に呼ばれる
		/// </summary>
		public void Release()
		{
			// Only clears IsLoaded, so the next Load requests fresh data; cached values stay
			// readable until then.
			this.IsLoaded = false;
		}

		/// <summary>
		/// 結果データを消す
		/// </summary>
		public void ClearResultData()
		{
			this.PvPResult = null;
			this.CompetitionResult = null;
		}

		/// <summary>
		/// 艦種一時強化を持っているかどうか
		/// カレント画面が遷移出来ない画面なら強制的に無いものとして扱う
		/// </summary>
		public bool CheckSpecialAttack(long masterId)
		{
			//イベントが発生してなかったら
			if (SpecialAttackDictionary == null)
			{
				return false;
			}

			//特例処理
			//サリー、フレンド画面だったら常にスキルが無いものとして扱う
			var menuMgr = SingletonMonoBehaviour<MenuManager>.Instance;
			// This checks the scene being moved to, not the current one; these four scenes always
			// report no special attack.
			if (menuMgr != null)
			{
				var nextMenu = menuMgr.NextMenu;
				if (nextMenu != null)
				{
					switch (nextMenu.SceneName)
					{
						case "Friend":
						case "SallyFriend":
						case "Vip":
						case "CollectionShipList":
							{
								return false;
							}
					}
				}
			}
			//戦闘クラスが素通り出来る画面だったら
			if (MenuManager.IsThroughScene("Tree"))
			{
				return false;
			}
			if (MenuManager.IsThroughScene("StageSea"))
			{
				return false;
			}
			if (MenuManager.IsThroughScene("PvPTop"))
			{
				return false;
			}
			if (MenuManager.IsThroughScene("DailyStageSelect"))
			{
				return false;
			}

			//終了時間より現在時間が遅かったらスキルが無いものとして扱う
			if (SpecialAttackEndTime < SingletonClass<TimeManager>.Instance.GetCurrentTime())
			{
				return false;
			}

			// Example: with ship ids 101 and 205 loaded and the end time not yet passed, 205
			// returns true and 300 returns false.
			return this.SpecialAttackDictionary.ContainsKey(masterId);
		}

		/// <summary>
		/// マニュアル一つ取得する
		/// </summary>
		public ManualModel PopManual(ManualType type)
		{
			// Returns null before any full home response or when no manual of that type is left.
			if (this.ManualList == null) return null;
			ManualModel model = this.ManualList.FirstOrDefault(x => type == x.Id);
			if (model != null)
			{
				// Each call removes the first match, so a manual is handed out once until the next
				// full home response rebuilds the list.
				ManualList.Remove(model);
			}
			return model;
		}

		/// <summary>
		/// HomePopupManager calls this right after opening the friend point popup, so that popup
		/// shows once per result.
		/// </summary>
		public void ResetFriendResult()
		{
			this.FriendResultRequestCount = 0;
			this.FriendResultGetFriendPoint = 0;
		}
	}
}
