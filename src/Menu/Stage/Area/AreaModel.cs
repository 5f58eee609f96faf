/*
 * Holds one area of a quest difficulty, built from the server's area data, and fetches its stages
 * on demand. LoadStage sends a stage list request for the area's quest Id. On success it refreshes
 * shared state (consecutive sortie data in SallyModelManager, ticket items in ItemManager, and
 * player stamina) and then rebuilds StageList keyed by stage Id. When the network config says
 * there is no server connection, StageList is left untouched and success is reported at once.
 */
namespace Marine.Menu.Stage.Area
{
    using System.Collections.Generic;
    using VELBEVEX.Network;
    using Marine.Menu.Sally;
    using UniRx;
    using AreaData = VELBEVEX.Network.Quest.ResponseBody.BasicData.WorldData.SeaData.DifficultyData.AreaData;

    /// <summary>
    /// エリア情報
    /// </summary>
    public class AreaModel
    {
        /// <summary>
        /// ステージ情報一覧
        /// </summary>
        public Dictionary<int, AreaStageModel> StageList = new Dictionary<int, AreaStageModel>();

        /// <summary>
        /// コンストラクト
        /// </summary>
        /// <param name="data">エリア情報</param>
        public AreaModel(AreaData data)
        {
            this.AreaId = data.Id;
            this.QuestId = data.QuestId;
            this.AreaName = data.Name;
            // The raw state number is cast directly to AreaState, so the server's numbering must
            // match the enum's values.
            this.State = (AreaState)data.State;
            this.CompletedRate = data.CompletedRate;
        }

        /// <summary>
        /// 海域のID
        /// </summary>
        /// <value>海域ID</value>
        public int AreaId { get; private set; }

        /// <summary>
        /// クエストIDを取得
        /// </summary>
        /// <value>クエストID</value>
        public int QuestId { get; private set; }

        /// <summary>
        /// 海域の名前
        /// </summary>
        /// <value>海域の名前</value>
        public string AreaName { get; private set; }

        /// <summary>
        /// 海域の出撃状態
        /// </summary>
        /// <value>クリア状態</value>
        public AreaState State { get; private set; }

        /// <summary>
        /// 海域の達成率
        /// </summary>
        /// <value>達成率</value>
        public int CompletedRate { get; private set; }

        /// <summary>
        /// 全ステージクリア済みかどうか
        /// </summary>
        /// <value>クリア済みならtrue</value>
        public bool IsAllStageCleared => (this.State.GetHashCode() > 1);

        /// <summary>
        /// ステージ情報の取得
        /// </summary>
        /// <param name="onSuccess">ステージ情報一覧取得成功時</param>
        /// <param name="onError">ロード失敗時のイベント</param>
        public void LoadStage(System.Action onSuccess, System.Action<NetworkException> onError = null)
        {
            if (NetworkManager.Config.IsConnectServer)
            {
                var request = new QuestStageList(this.QuestId);
                request
                    .OnRequestAsObservable<QuestStageList>()
                    .Subscribe(
                        response =>
                        {
                            // StageList is emptied before it is refilled, so a repeated load
                            // replaces the stages instead of merging them. Dictionary.Add throws
                            // if the response contains two stages with the same Id.
                            this.StageList.Clear();
                            var body = response.ResponseData;

                            SallyModelManager.Instance.UpdateConsecutive(
                                body.Player.ConsecutiveCount,
                                body.Player.ConsecutiveVipRank);

                            // Each ticket in the player data is written to ItemManager, which
                            // later lets the stamina popup on the area screen see the current
                            // ticket counts.
                            for (int i = 0; i < body.Player.TicketList.Length; i++)
                            {
                                ItemManager.Instance.SetData(body.Player.TicketList[i]);
                            }

                            GameModel.Instance.PlayerModel.Update(body.Player.Stamina);

                            for (int i = 0; i < body.StageList.Length; i++)
                            {
                                var stageModel = new AreaStageModel(body.StageList[i]);
                                this.StageList.Add(stageModel.Id, stageModel);
                            }

                            // onSuccess runs only after the shared models and the stage dictionary
                            // are updated, so callers can read StageList inside it.
                            onSuccess();
                        },
                        ex =>
                        {
                            // Errors at any level other than Others go to onError when a handler
                            // was given, and are dropped when it is null. Errors at the Others
                            // level show the network error popup with the exception message and
                            // never reach the caller.
                            var networkException = (NetworkException)ex;
                            if (networkException.ErrorLevel != ErrorLevel.Others)
                            {
                                onError?.Invoke(ex as NetworkException);
                            }
                            else
                            {
                                PopupWindowManager.NetworkError(networkException.Message, null);
                            }
                        });
            }
            else
            {
                onSuccess();
            }
        }
    }
}
