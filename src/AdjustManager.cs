using UnityEngine;
using com.adjust.sdk;
using VELBEVEX;

namespace Marine
{
	/// <summary>
	/// Adjust管理
	/// </summary>
	public class AdjustManager : MonoBehaviour
	{
		/// <summary>
		/// Adjustオブジェクトプレハブ(trackSessionEnd用)
		/// </summary>
		[SerializeField]
		private Adjust adjustPrefab;

		/// <summary>
		/// Adjust対象アプリトークン(iOS用)
		/// </summary>
		[SerializeField]
		private string iosAppToken;

		/// <summary>
		/// Adjust対象アプリトークン(Android用)
		/// </summary>
		[SerializeField]
		private string androidAppToken;

		/// <summary>
		/// インスタンス
		/// </summary>
		private static AdjustManager instance;

		public static AdjustManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Instantiate(Resources.Load<AdjustManager>("AdjustManager"));
					DontDestroyOnLoad(instance);
				}

				return instance;
			}
		}

		/// <summary>
		/// Adjust初期化処理
		/// </summary>
		public void Initialize()
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				Adjust adjust = Instantiate(adjustPrefab);

				string appToken = string.Empty;
				AdjustEnvironment adjustEnvironment = VELBEVEX.BasicConfig.Instance.IsProduction ? AdjustEnvironment.Production : AdjustEnvironment.Sandbox;
#if UNITY_IOS
				appToken = iosAppToken;
#else
				appToken = androidAppToken;
#endif

				AdjustConfig adjustConfig = new AdjustConfig(appToken, adjustEnvironment, true);
				adjustConfig.setAttributionChangedDelegate(this.AttributionChangedDelegate, "Adjust");
				adjustConfig.setEventSuccessDelegate(this.EventSuccessCallback, "Adjust");
				adjustConfig.setEventFailureDelegate(this.EventFailureCallback, "Adjust");
				adjustConfig.setSessionSuccessDelegate(this.SessionSuccessCallback, "Adjust");
				adjustConfig.setSessionFailureDelegate(this.SessionFailureCallback, "Adjust");
				adjustConfig.setLaunchDeferredDeeplink(true);
				adjustConfig.setDeferredDeeplinkDelegate(this.DeferredDeeplinkCallback, "Adjust");

				Adjust.start(adjustConfig);

				LHDebug.Log("Adjust Initialized.");
			}
		}

		/// <summary>
		/// Tutorial終了Event送信
		/// </summary>
		public void TrackTutorialEndEvent()
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_TUTORIAL_END");
				Adjust.trackEvent(adjustEvent);
				LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);
			}
		}

		/// <summary>
		/// インゴッド課金Event送信
		/// </summary>
		/// <param name="price">課金額</param>
		public void TrackPurchaseIngotEvent(int price)
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				TrackFirstPurchasingEvent();

				AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_PURCHASE_INGOT");
#if UNITY_IOS
				adjustEvent.setRevenue(price, "JPY");
#else
				adjustEvent.setRevenue(price, "JPY");
#endif
				Adjust.trackEvent(adjustEvent);
				LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);
			}
		}

		/// <summary>
		/// パス課金Event送信
		/// </summary>
		/// <param name="price">課金額</param>
		public void TrackPurchasePassEvent(int price)
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				TrackFirstPurchasingEvent();

				AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_PURCHASE_PASS");
#if UNITY_IOS
				adjustEvent.setRevenue(price, "JPY");
#else
				adjustEvent.setRevenue(price, "JPY");
#endif
				Adjust.trackEvent(adjustEvent);
				LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);
			}
		}

		/// <summary>
		/// ファーストチャージEvent送信
		/// </summary>
		public void TrackFirstPurchasingEvent()
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode && PlayerPrefs.GetInt("IsFirstPurchasing", 0) == 0)
			{
				AdjustEvent adjustEvent = new AdjustEvent("ADJUST_EVENT_TOKEN_FIRST_PURCHASE");
				Adjust.trackEvent(adjustEvent);
				LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);

				PlayerPrefs.SetInt("IsFirstPurchasing", 1);
			}
		}

		/// <summary>
		/// 主の階級Event送信
		/// </summary>
		/// <param name="nowLevel">現在の主階級</param>
		public void TrackPlayerLevelEvent(int nowLevel)
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				EventTrackInfo[] eventTrackInfos = new[]
				{
					new EventTrackInfo()
					{
						Condition = 10,
						Token = "ADJUST_EVENT_TOKEN_PLAYER_LEVEL_10"
					},
				};

				for (int i = 0; i < eventTrackInfos.Length; i++)
				{
					EventTrackInfo eventTrackInfo = eventTrackInfos[i];
					string eventKey = string.Format("PlayerLevel_{0}", eventTrackInfo.Condition);

					if (PlayerPrefs.GetInt(eventKey, 0) == 0 && nowLevel >= eventTrackInfo.Condition)
					{
						AdjustEvent adjustEvent = new AdjustEvent(eventTrackInfo.Token);
						Adjust.trackEvent(adjustEvent);
						LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);

						PlayerPrefs.SetInt(eventKey, 1);
					}
				}
			}
		}

		/// <summary>
		/// Vipランク上昇Event送信
		/// </summary>
		/// <param name="nowVipRank">現在のVipランク</param>
		public void TrackVipRankupEvent(int nowVipRank)
		{
			if (!VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				EventTrackInfo[] eventTrackInfos = new[]
			{
					new EventTrackInfo()
					{
						Condition = 1,
						Token = "ADJUST_EVENT_TOKEN_VIP_RANK_1"
					},
					new EventTrackInfo()
					{
						Condition = 5,
						Token = "ADJUST_EVENT_TOKEN_VIP_RANK_5"
					},
				};

				for (int i = 0; i < eventTrackInfos.Length; i++)
				{
					EventTrackInfo eventTrackInfo = eventTrackInfos[i];
					string eventKey = string.Format("VipRank_{0}", eventTrackInfo.Condition);

					if (PlayerPrefs.GetInt(eventKey, 0) == 0 && nowVipRank >= eventTrackInfo.Condition)
					{
						AdjustEvent adjustEvent = new AdjustEvent(eventTrackInfo.Token);
						Adjust.trackEvent(adjustEvent);
						LHDebug.LogFormat("Adjust Event {0} has been sent.", adjustEvent.eventToken);

						PlayerPrefs.SetInt(eventKey, 1);
					}
				}
			}
		}

		private struct EventTrackInfo
		{
			public int Condition;
			public string Token;
		}

		public void AttributionChangedDelegate(AdjustAttribution attribution)
		{
			LHDebug.Log("Adjust AttributionChangedDelegate.");
		}

		public void EventSuccessCallback(AdjustEventSuccess eventSuccessData)
		{
			LHDebug.Log("Adjust EventSuccessCallback.");
		}

		public void EventFailureCallback(AdjustEventFailure eventFailureData)
		{
			LHDebug.Log("Adjust EventFailureCallback.");
		}

		public void SessionSuccessCallback(AdjustSessionSuccess sessionSuccessData)
		{
			LHDebug.Log("Adjust SessionSuccessCallback.");
		}

		public void SessionFailureCallback(AdjustSessionFailure sessionFailureData)
		{
			LHDebug.Log("Adjust SessionFailureCallback.");
		}

		private void DeferredDeeplinkCallback(string deeplinkURL)
		{
			LHDebug.Log("Adjust DeferredDeeplinkCallback.");
		}
	}
}
