/*
 * Holds the PvP models the menu screens share and fills them through server calls. Each request
 * method builds a network API object, subscribes to its observable, stores the response as a model
 * and then calls onSuccess. On failure, a NetworkException at ErrorLevel.Others opens a popup that
 * is handed onError, while any other level calls onError directly. Ranking-info and reward models
 * are cached in dictionaries and skip the request when already present, whereas the top data,
 * sally info and previous ranking are replaced on each call. When
 * NetworkManager.Config.IsConnectServer is false, every request method reports success without
 * touching any model.
 */
using System.Collections.Generic;
using VELBEVEX.Network;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;

namespace Marine.Menu.PvP
{
    /// <summary>
    /// PvPで使用するModel郡を管理。
    /// </summary>
    public class PvPModelManager
        : SingletonClass<PvPModelManager>
    {
        /// <summary>
        /// ランキング情報(キーは「ランクID」と「ランキングのタブの種類」)
        /// </summary>
        private Dictionary<KeyValuePair<int, int>, PvPRankingInfoModel> rankingInfoModels = new Dictionary<KeyValuePair<int, int>, PvPRankingInfoModel>();

        //報酬
        private Dictionary<int, PvPPointRewardModel> pointRewardModels = new Dictionary<int, PvPPointRewardModel>();
        /// <summary>
        /// Both reward caches are keyed by rank ID alone, and pointRewardModels above works the
        /// same way. Entries are added only by PvPPointReward and PvPRankingReward and removed only
        /// by ClearRewardInfo, directly or through Clear.
        /// </summary>
        private Dictionary<int, PvPRankingRewardModel> rankingRewardModels = new Dictionary<int, PvPRankingRewardModel>();

        #region 管理するModel群郡
        /// <summary>
        /// PvPトップの情報
        /// </summary>
        public PvPModel PvPModel { get; private set; } = null;
        /// <summary>
        /// 出撃情報
        /// </summary>
        public PvPSallyInfoModel StageInfoModel { get; private set; } = null;
        /// <summary>
        /// バトルの報酬リスト
        /// </summary>
        public RewardModel[] BattleRewardList { get; private set; } = null;
        /// <summary>
        /// ランキング情報
        /// </summary>
        /// <param name="rankId">ランクID</param>
        /// <param name="type">ランキング情報の取得タイプ</param>
        public PvPRankingInfoModel GetRankingInfoModel(int rankId, PvPRankingInfoModel.DisplayType type)
        {
            // The key pairs rankId with the enum's hash code, which for an int-based enum is its
            // numeric value. So rankId 3 with TopRanker looks up (3, 2), the same key
            // PvPRankingInfo stores. The result is null when that pair was never fetched or has
            // been cleared.
            PvPRankingInfoModel retval = null;
            rankingInfoModels.TryGetValue(new KeyValuePair<int,int>(rankId, type.GetHashCode()), out retval);
            return retval;
        }

        /// <summary>
        /// 前回のランキング情報
        /// </summary>
        public PvPRankingPreviousModel RankingPreviousModel { get; private set; } = null;
        
        /// <summary>
        /// 報酬情報(ポイント報酬)を取得
        /// </summary>
        /// <param name="rankId">ランクID</param>
        public PvPPointRewardModel GetPointRewardModel(int rankId)
        {
            // Returns null until PvPPointReward has cached this rank ID, so call that method first
            // and read the model in its onSuccess.
            PvPPointRewardModel retval = null;
            pointRewardModels.TryGetValue(rankId, out retval);
            return retval;
        }
        
        /// <summary>
        /// 報酬情報(ランキング情報)を取得
        /// </summary>
        /// <param name="rankId">ランクID</param>
        public PvPRankingRewardModel GetRankingRewardModel(int rankId)
        {
            // Same contract as GetPointRewardModel, backed by rankingRewardModels: the result is
            // null until PvPRankingReward has succeeded for this rank ID.
            PvPRankingRewardModel retval = null;
            rankingRewardModels.TryGetValue(rankId, out retval);
            return retval;
        }
        #endregion

        #region 管理しているModel情報郡の取得関連
        /// <summary>開催中かどうか</summary>
        public bool IsOpen => PvPModel.Id > 0;
        /// <summary>Modelを持っているかどうか</summary>
        public bool HasPvPInfo => PvPModel != null;
        /// <summary>前回のランキング情報のModelを持っているかどうか</summary>
        public bool HasPreviousRanking => RankingPreviousModel != null;
        /// <summary>出撃情報を持っているかどうか</summary>
        public bool HasStageInfo => StageInfoModel != null;
        /// <summary>報酬情報を持っているかどうか</summary>
        public bool HasRewardList => BattleRewardList != null;
        #endregion
        
        #region API通信
        /// <summary>
        /// PvP
        /// </summary>
        public void PvP(System.Action onSuccess, System.Action onError)
        {
            // Offline (IsConnectServer false), onSuccess runs without a PvPModel being built, so
            // PvPModel keeps its previous value, which may still be null.
            if (NetworkManager.Config.IsConnectServer == true)
            {
                VELBEVEX.Network.Pvp api = new VELBEVEX.Network.Pvp ();
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        PvPModel = new PvPModel(response.ResponseData);

                        // The new PvPModel is assigned before onSuccess runs, so the callback and
                        // later readers see the fresh season data; its constructor has already
                        // updated ingot, stamina and tickets globally.
                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        // For ErrorLevel.Others, onError is handed to
                        // PopupWindowManager.NetworkError instead of being called here; for every
                        // other level onError runs immediately. The same split is repeated in each
                        // request method below.
                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(nex.Message, onError);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }

        /// <summary>
        /// PvP出撃情報取得
        /// </summary>
        public void PvPSallyInfo(int enemyId, System.Action onSuccess, System.Action onError)
        {
            // Each successful call replaces StageInfoModel; offline, onSuccess runs with whatever
            // StageInfoModel already held.
            if (NetworkManager.Config.IsConnectServer == true)
            {
                VELBEVEX.Network.PvpSallyInfo api = new VELBEVEX.Network.PvpSallyInfo(enemyId);
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        StageInfoModel = new PvPSallyInfoModel(response.ResponseData);
                        // The model's constructor leaves EnemyId at 0, so the requested enemyId is
                        // stored on it before onSuccess runs.
                        StageInfoModel.EnemyId = enemyId;

                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(nex.Message, onError);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }

        /// <summary>
        /// PvPランキング情報
        /// </summary>
        public void PvPRankingInfo(int rankId, PvPRankingInfoModel.DisplayType displayType , System.Action onSuccess, System.Action onError)
        {
            // Cache hit: a page already fetched for this rank and display type is reused, and
            // onSuccess runs synchronously before this method returns. ClearRankingInfo empties
            // the cache so that the next call requests again.
            if (rankingInfoModels.ContainsKey(new KeyValuePair<int, int>(rankId , displayType.GetHashCode())))
            {
                onSuccess();
                return;
            }
            if (NetworkManager.Config.IsConnectServer == true)
            {
                // The API receives the display type as its enum number (AroundMe 1, TopRanker 2),
                // the same number that GetHashCode yields for the cache key.
                VELBEVEX.Network.PvpRankingInfo api = new VELBEVEX.Network.PvpRankingInfo(rankId, (int)displayType);
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        rankingInfoModels.Add(new KeyValuePair<int, int>(rankId, displayType.GetHashCode()), new PvPRankingInfoModel(response.ResponseData.RankingInfo));

                        // The entry is stored under the same (rankId, type) key that the early
                        // return checks, so later calls with that pair hit the cache.
                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            // Ranking errors open a popup titled with the ranking-error text
                            // instead of the generic network-error popup, and onError is handed to
                            // that popup.
                            PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.PvP.RankingErrorPopupTitle), nex.Message, onError, false);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }

        /// <summary>
        /// PvP前回のランキング情報
        /// </summary>
        public void PvPRankingPrevious(System.Action onSuccess, System.Action onError)
        {
            // Unlike the ranking-info cache, the previous ranking is fetched on every call and
            // replaces RankingPreviousModel; ClearRankingInfo also resets it to null.
            if (NetworkManager.Config.IsConnectServer == true)
            {
                VELBEVEX.Network.PvpRankingPrevious api = new VELBEVEX.Network.PvpRankingPrevious();
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        RankingPreviousModel = new PvPRankingPreviousModel(response.ResponseData.RankingInfo);

                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            // Uses the same ranking-error popup title as PvPRankingInfo.
                            PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.PvP.RankingErrorPopupTitle), nex.Message, onError, false);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }

        /// <summary>
        /// PvP報酬情報
        /// </summary>
        public void PvPPointReward(int rankId, System.Action onSuccess, System.Action onError)
        {
            // Rewards for a rank are requested once and then served from pointRewardModels until
            // ClearRewardInfo runs; on a cache hit, onSuccess runs synchronously.
            if (pointRewardModels.ContainsKey(rankId))
            {
                onSuccess();
                return;
            }

            if (NetworkManager.Config.IsConnectServer == true)
            {
                VELBEVEX.Network.PvpPointReward api = new VELBEVEX.Network.PvpPointReward(rankId);
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        pointRewardModels.Add(rankId, new PvPPointRewardModel(response.ResponseData));

                        // GetPointRewardModel(rankId) now returns this model. The cached instance
                        // is shared, so an in-place change such as PvPPointRewardModel.Reverse is
                        // seen by every later reader.
                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(nex.Message, onError);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }
        
        /// <summary>
        /// PvPランキング報酬情報
        /// </summary>
        public void PvPRankingReward(int rankId, System.Action onSuccess, System.Action onError)
        {
            
            // Same once-per-rank caching as PvPPointReward, using rankingRewardModels.
            if (rankingRewardModels.ContainsKey(rankId))
            {
                onSuccess();
                return;
            }
            
            if (NetworkManager.Config.IsConnectServer == true)
            {
                VELBEVEX.Network.PvpRankingReward api = new VELBEVEX.Network.PvpRankingReward(rankId);
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        //データを詰める
                        rankingRewardModels.Add(rankId, new PvPRankingRewardModel(response.ResponseData));

                        onSuccess();
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(nex.Message, onError);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                onSuccess();
            };
        }


        /// <summary>
        /// PvPリストの更新
        /// </summary>
        public void PvPListUpdate(int ingot, System.Action onSuccess, System.Action onError)
        {
            if (NetworkManager.Config.IsConnectServer == true)
            {
                // The ingot value is passed to PvpListUpdate exactly as the caller gave it.
                VELBEVEX.Network.PvpListUpdate api = new VELBEVEX.Network.PvpListUpdate(ingot);
                api.OnRequestAsObservable()
                    .Subscribe(response =>
                    {
                        // The update response itself is discarded. Success chains into PvP, which
                        // fetches the whole top data again so that the new EnemyList and
                        // ListUpdate fields land in a fresh PvPModel. onSuccess and onError
                        // therefore fire from that second request, and a failure there reaches
                        // onError just as a failure here does.
                        PvP(onSuccess, onError);
                    }, ex =>
                    {
                        var nex = (ex as NetworkException);

                        if (nex.ErrorLevel == ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(nex.Message, onError);
                        }
                        else
                        {
                            onError();
                        };
                    });
            }
            else
            {
                // Offline, the list is not refreshed and onSuccess runs at once.
                onSuccess();
            }
        }
        
        #endregion

        #region インスタンスの削除関連
        /// <summary>
        /// ランキング情報Modelの削除
        /// </summary>
        public void ClearRankingInfo()
        {
            rankingInfoModels.Clear();
            // RankingPreviousModel is dropped together with the ranking-info cache, so both
            // ranking sources are fetched again on the next request.
            RankingPreviousModel = null;
        }
        
        /// <summary>
        /// 報酬情報Modelの削除
        /// </summary>
        public void ClearRewardInfo()
        {
            // Empties both reward caches, so the next PvPPointReward or PvPRankingReward for any
            // rank goes to the server.
            pointRewardModels.Clear();
            rankingRewardModels.Clear();
        }
        
        /// <summary>
        /// 出撃情報Modelの削除
        /// </summary>
        public void ClearStageInfo()
        {
            StageInfoModel = null;
        }
        
        /// <summary>
        /// リザルト情報Modelの削除
        /// </summary>
        public void ClearBattleRewardInfo()
        {
            BattleRewardList = null;
        }
        
        /// <summary>
        /// Modelを空にする
        /// </summary>
        public void Clear()
        {
            // Resets the top data and, through the three helpers, the ranking, reward and sally
            // state. BattleRewardList is not touched here; only ClearBattleRewardInfo resets it.
            PvPModel = null;
            ClearRankingInfo();
            ClearRewardInfo();
            ClearStageInfo();
        }
        #endregion

        /// <summary>
        /// 用意された報酬情報リストを渡す
        /// </summary>
        public void SetBonusRewardList(BattlePvpResult.ResponseBody.BasicData.ResultData.BonusRewardData[] data)
        {
            //値の受け渡し
            BattleRewardList = new RewardModel[data.Length];
            // Replaces BattleRewardList with a new array in the server's order. An empty input
            // still makes HasRewardList true, because only null counts as absent.
            for (int i = 0; i < data.Length; i++)
            {
                BattleRewardList[i] = new RewardModel(data[i]);
            }
        }
        
        /// <summary>
        /// 報酬情報
        /// </summary>
        public class RewardModel
        {
            /// <summary>
            /// 初期化
            /// </summary>
            public RewardModel(BattlePvpResult.ResponseBody.BasicData.ResultData.BonusRewardData data)
            {
                // Each bonus entry pairs a ranking-point value with the items it grants, each
                // converted into an ItemModel.
                RankingPoint = data.RankingPoint;
                RewardList = new ItemModel[data.RewardList.Length];
                for (int i = 0; i < data.RewardList.Length; i++)
                {
                    RewardList[i] = new ItemModel(data.RewardList[i]);
                }
            }

            public int RankingPoint { get; private set; }
            public ItemModel[] RewardList { get; private set; }
        }
    }

    /// <summary>
    /// PVPのランキングポイント報酬
    /// </summary>
    public class PvPPointRewardModel
    {
        public PvPPointRewardModel(PvpPointReward.ResponseBody.BasicData data)
        {
            // Keeps the point total and one nested RewardModel per reward tier, in server order
            // until Reverse is called.
            RankingPoint = data.RankingPoint;
            RewardList = new RewardModel[data.RewardList.Length];
            for (int i = 0; i < data.RewardList.Length; i++)
            {
                RewardList[i] = new RewardModel(data.RewardList[i]);
            }
        }
    
        public int RankingPoint { get; private set; }
        public RewardModel[] RewardList { get; private set; }

        /// <summary>
        /// リストを逆から並び変える関数
        /// </summary>
        public void Reverse()
        {
            // Reverses the array in place. Because this model is the cached instance, the new
            // order persists for every later GetPointRewardModel caller, and a second call
            // restores the server order. With tiers at 100, 200 and 300 points, the list becomes
            // 300, 200, 100.
            System.Array.Reverse(RewardList);
        }
        /// <summary>
        /// 報酬情報の中身
        /// </summary>
        public class RewardModel
        {
            /// <summary>
            /// 初期化
            /// </summary>
            public RewardModel(PvpPointReward.ResponseBody.BasicData.RewardData data)
            {
                // Items come from data.ItemList, not from a RewardList field as in the outer
                // model.
                RankingPoint = data.RankingPoint;
                RewardList = new ItemModel[data.ItemList.Length];
                for (int i = 0; i < data.ItemList.Length; i++)
                {
                    RewardList[i] = new ItemModel(data.ItemList[i]);
                }
            }

            public int RankingPoint { get; private set; }
            public ItemModel[] RewardList { get; private set; }
        }
    }
    /// <summary>
    /// PVPのランキング情報
    /// </summary>
    public class PvPRankingInfoModel
    {
        /// <summary>
        /// ランキング表示の種類
        /// </summary>
        public enum DisplayType
        {
            /// <summary>
            /// 自分付近
            /// </summary>
            AroundMe = 1,

            /// <summary>
            /// ランカー全表示
            /// </summary>
            TopRanker = 2
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public PvPRankingInfoModel(PvpRankingInfo.ResponseBody.BasicData.RankingInfoData data)
        {
            // Copies the rank name and the rank-up and rank-down bounds, then wraps each ranking
            // row in a RankingModel in server order.
            RankId = data.RankId;
            RankName = data.RankName;
            RankupName = data.RankupName;
            RankupRanking = data.RankupRanking;
            RankdownName = data.RankdownName;
            RankdownRanking = data.RankdownRanking;
            RankingList = new RankingModel[data.RankingList.Length];
            for (int i = 0; i < data.RankingList.Length; i++)
            {
                RankingList[i] = new RankingModel(data.RankingList[i]);
            }
        }
        
        public PvPRankingInfoModel()
        {
            // The parameterless constructor builds a model without server data: rank 2, rank-up
            // and rank-down rankings of 10, and ten rows built with RankingModel's own
            // parameterless constructor.
            RankId = 2;
            RankName = "ランク名";
            RankupName = "次のランク名";
            RankupRanking = 10;
            RankdownName = "一つ下のランク名";
            RankdownRanking = 10;
            RankingList = new RankingModel[10];

            for (int i = 0 ; i < RankingList.Length ; i++)
            {
                RankingList[i] = new RankingModel();
            }
            
        }

        public int RankId { get; private set; }
        public string RankName { get; private set; }
        public string RankupName { get; private set; }
        public int RankupRanking { get; private set; }
        public string RankdownName { get; private set; }
        public int RankdownRanking { get; private set; }
        public RankingModel[] RankingList { get; private set; }
    }
    /// <summary>
    /// PVPの前回のランキング情報
    /// </summary>
    public class PvPRankingPreviousModel
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public PvPRankingPreviousModel(PvpRankingPrevious.ResponseBody.BasicData.RankingInfoData data)
        {
            // StartTime and EndTime are the previous period's bounds, which
            // PvPRankingHeaderInfoPresenter.SetPrevData passes to the view for the period text.
            RankId = data.RankId;
            RankName = data.RankName;
            StartTime = data.StartTime;
            EndTime = data.EndTime;
            RankingList = new RankingModel[data.RankingList.Length];
            for (int i = 0; i < data.RankingList.Length; i++)
            {
                RankingList[i] = new RankingModel(data.RankingList[i]);
            }
        }

        public int RankId { get; private set; }
        public string RankName { get; private set; }
        public long StartTime { get; private set; }
        public long EndTime { get; private set; }
        public RankingModel[] RankingList { get; private set; }
    }
    /// <summary>
    /// PVPの報酬情報
    /// </summary>
    public class PvPRankingRewardModel
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public PvPRankingRewardModel(PvpRankingReward.ResponseBody.BasicData data)
        {
            // One RewardModel per ranking band, in server order.
            RewardList = new RewardModel[data.RewardList.Length];
            for (int i = 0; i < data.RewardList.Length; i++)
            {
                RewardList[i] = new RewardModel(data.RewardList[i]);
            }
        }

        public RewardModel[] RewardList { get; private set; }
        /// <summary>
        /// 報酬情報
        /// </summary>
        public class RewardModel
        {
            /// <summary>
            /// 初期化
            /// </summary>
            public RewardModel(PvpRankingReward.ResponseBody.BasicData.RewardData data)
            {
                // The band's two ranking bounds are copied unchanged, alongside its item list.
                TopRanking = data.TopRanking;
                UnderRanking = data.UnderRanking;
                RewardList = new ItemModel[data.ItemList.Length];
                for (int i = 0; i < data.ItemList.Length; i++)
                {
                    RewardList[i] = new ItemModel(data.ItemList[i]);
                }
            }

            public int TopRanking { get; private set; }
            public int UnderRanking { get; private set; }
            public ItemModel[] RewardList { get; private set; }
        }
    }

    /// <summary>
    /// Home画面のモデル情報
    /// </summary>
    public class PvPResultModel
    {
        /// <summary>
        /// The values match the integer the server sends in ChangeRankState (1 for Stay, 2 for Up);
        /// the cast below accepts any other number as well.
        /// </summary>
        public enum RankState
        {
            /// <summary>
            /// 変動なし
            /// </summary>
            Stay = 1,
            
            /// <summary>
            /// アップ
            /// </summary>
            Up = 2,
        }

        public PvPResultModel()
        {
            // Builds a result without server data: Id 1, ranking 2, rank state Up, and fixed next
            // start and end times.
            Id = 1;
            Banner = new BannerModel();
            Ranking = 2;
            ChangeRankState = RankState.Up;
            ChangeRankName = "ランク名";
            NextStartTime = 100000000L;
            NextEndTime = 130000000L;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public PvPResultModel(VELBEVEX.Network.Home.ResponseBody.BasicData.PvpResultData data)
        {
            Id = data.Id;
            Banner = new BannerModel(data.Banner);
            Ranking = data.Ranking;
            // Cast straight from the server integer, so a 2 becomes RankState.Up.
            ChangeRankState = (RankState)data.ChangeRankState;
            ChangeRankName = data.ChangeRankName;
            NextStartTime = data.NextStartTime;
            NextEndTime = data.NextEndTime;
        }
        
        public int Id { get; private set; }
        public BannerModel Banner { get; private set; }
        public int Ranking { get; private set; }
        public RankState ChangeRankState { get; private set; }
        public string ChangeRankName { get; private set; }
        public long NextStartTime { get; private set; }
        public long NextEndTime { get; private set; }

        public void LoadBanner(System.Action<Texture> onComplete)
        {
            // Same pass-through as PvPModel.LoadBanner: the loaded texture goes straight to
            // onComplete.
            this.Banner.LoadTexture(tex =>
            {
                onComplete(tex);
            });
        }
    }
    
    /// <summary>
    /// 出撃情報
    /// </summary>
    public class PvPSallyInfoModel
    {
        public PvPSallyInfoModel(VELBEVEX.Network.PvpSallyInfo.ResponseBody.BasicData data)
        {
            // Clear runs first, then Player and Enemy are built from the response. The master
            // ration recipe list is handed to the shared SallyModelManager rather than kept on
            // this model.
            Clear();
            Player = new PlayerModel(data.Player);
            Enemy = new PvPEnemyModel(data.Enemy);
            SingletonClass<Sally.SallyModelManager>.Instance.SetRationList(data.Master.RationRecipeList);
        }

        /// <summary>
        /// プレイヤー情報
        /// </summary>
        public PlayerModel Player { get; private set; }
        
        /// <summary>
        /// 対戦相手の情報
        /// </summary>
        public PvPEnemyModel Enemy { get; private set; }

        /// <summary>
        /// マスターデータ
        /// </summary>
        public MasterModel Master { get; private set; }
        
        /// <summary>
        /// 相手のID(記録用)
        /// </summary>
        public int EnemyId { get; set; }

        public void Clear()
        {
            Player = null;
            Enemy = null;
            Master = null;
        }
        
        /// <summary>
        /// プレイヤー
        /// </summary>
        public class PlayerModel
        {
            public PlayerModel(VELBEVEX.Network.PvpSallyInfo.ResponseBody.BasicData.PlayerData data)
            {
                // Besides keeping its own copies, the constructor pushes the food item and the
                // ticket data into the global ItemManager, so building a sally model updates
                // shared item counts. Stamina is wrapped with true passed as StaminaModel's second
                // argument.
                Food = new ItemModel(data.Food);
                SingletonClass<ItemManager>.Instance.SetData(data.Food);
                Stamina = new StaminaModel(data.Stamina, true);
                MainFleetId = data.MainFleetId;
                SingletonClass<ItemManager>.Instance.SetData(data.Ticket);
                RationRecipeIds = data.RationRecipeIds;
            }

            public ItemModel Food { get; private set; }
            public StaminaModel Stamina { get; private set; }
            public int MainFleetId { get; private set; }
            public int[] RationRecipeIds { get; private set; }
        }
    }
}
