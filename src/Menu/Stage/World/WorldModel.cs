/*
 * Holds the quest menu's world state as a singleton. It keeps the sea models keyed by sea id, the
 * highlighted and decided sea ids, the world mask texture and a snapshot of the last stage played.
 * LoadStart requests quest data for the decided sea and rebuilds the sea models from the response.
 * It then chooses the next screen from the release info, calling its callback with "StageWorld",
 * "StageSea" or "StageArea" once the needed data is loaded, or with "Home" on failure.
 * SaveLastStage records the stage before a battle so that a later LoadStart with no release can
 * reopen it, and Release and ReleaseOnLogout undo the loaded data and the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VELBEVEX.Network;
using VELBEVEX.AssetBundle;
using System.Linq;
using VELBEVEX;
using UniRx;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.World
{
    /// <summary>
    /// ワールドモデル
    /// </summary>
    public class WorldModel : SingletonClass<WorldModel>
    {
        // マップマスクパス
        private const string WorkMapMaskPathFormat = "WorldMaps/Mask/world_mask_{0:D2}";
        /// <summary>
        /// selectedSeaId is the sea highlighted on the world map and decisionSeaId the one
        /// confirmed. A value of 0 counts as nothing chosen yet, and UpdateWorldData replaces it
        /// with the highest loaded sea.
        /// </summary>
        int selectedSeaId = 0;
        int decisionSeaId = 0;
        /// <summary>
        /// Set only by LoadWorldData and cleared by Release.
        /// </summary>
        Texture2D maskTexture = null;

        // 開始時（１度だけ）クエストリリースクエストリリース情報
        public QuestReleaseInfoModel ReleaseInfoModel
        {
            get;
            set;
        }

        /// <summary>
        /// マップがロードされているかどうか
        /// </summary>
        /// <value><c>true</c> if is loaded; otherwise, <c>false</c>.</value>
        public bool IsLoaded
        {
            get
            {
                // True once any sea model has been built from a response; Release empties the
                // dictionary and makes this false again.
                return 0 < seaModelList.Count;
            }
        }

        /// <summary>
        /// 海域へのモデルリスト
        /// </summary>
        /// <value>The sea model list.</value>
        public Dictionary<int, SeaModel> SeaModelList
        {
            get
            {
                // Returns the live dictionary, so callers see each rebuild that LoadStart and its
                // helpers perform.
                return seaModelList;
            }
        }
        /// <summary>
        /// Keyed by the Id from the response's sea list and rebuilt from scratch on each response,
        /// so SeaModel instances held elsewhere are no longer the ones in the dictionary after a
        /// reload.
        /// </summary>
        Dictionary<int, SeaModel> seaModelList = new Dictionary<int, SeaModel>();

        int _stageid;
        public int SelectedStageId
        {
            get
            {
                return _stageid;
            }

            set
            {
                _stageid = value;
            }
        }

        /// <summary>
        /// LastSeaId, LastAreaId, LastDifficulty and LastStageId are written together by
        /// SaveLastStage. LoadStart passes LastDifficulty to the sea loaders in every branch except
        /// a sea release, even after ClearLastStage, while it reads LastSeaId only when
        /// HasLastStage is true.
        /// </summary>
        int lastSeaId;
        public int LastSeaId
        {
            get
            {
                return lastSeaId;
            }
            set
            {
                lastSeaId = value;
            }
        }

        int lastAreaId;

        public int LastAreaId
        {
            get
            {
                return lastAreaId;
            }
            set
            {
                lastAreaId = value;
            }
        }

        Sea.AreaDifficulty lastDifficulty;

        public Sea.AreaDifficulty LastDifficulty
        {
            get
            {
                return lastDifficulty;
            }
            set
            {
                lastDifficulty = value;
            }
        }

        int lastStageId;

        public int LastStageId
        {
            get
            {
                return lastStageId;
            }
            set
            {
                lastStageId = value;
            }
        }

        /// <summary>
        /// 選択中の海域
        /// </summary>
        /// <value>The selected sea id.</value>
        public int SelectedSeaId
        {
            get
            {
                return selectedSeaId;
            }
        }

        /// <summary>
        /// 決定済の海域
        /// </summary>
        /// <value>The decision sea identifier.</value>
        public int DecisionSeaId
        {
            get
            {
                return decisionSeaId;
            }
        }

        /// <summary>
        /// 選択中の海域モデル
        /// </summary>
        /// <value>The selected sea model.</value>
        public SeaModel SelectedSeaModel
        {
            get
            {
                // Throws KeyNotFoundException when selectedSeaId is not a key, so read it only
                // after a response has filled the dictionary.
                return seaModelList[selectedSeaId];
            }
        }

        /// <summary>
        /// 決定済の海域モデル
        /// </summary>
        /// <value>The decision sea model.</value>
        public SeaModel DecisionSeaModel
        {
            get
            {
                return seaModelList[decisionSeaId];
            }
        }

        /// <summary>
        /// マスクテクスチャ
        /// </summary>
        /// <value>The mask texture.</value>
        public Texture2D MaskTexture
        {
            get
            {
                return maskTexture;
            }
        }

        /// <summary>
        /// 再生成が必要なムービー再生
        /// </summary>
        public bool MovieFlag
        {
            // Set by LoadStart when a sea is released and cleared only by ResetMovieFlag.
            get;
            private set;
        }
        /// <summary>
        /// バトルから戻ってきた時の記録フラグ
        /// </summary>
        public bool HasLastStage
        {
            // Set by SaveLastStage and cleared by ClearLastStage, which LoadStart calls whenever
            // the response reports any release, and by ReleaseOnLogout.
            get;
            private set;
        }

        /// <summary>
        /// ロードしはじめ
        /// </summary>
        public void LoadStart(SceneNameDelegate completedEvent, bool isFromBattle = true)
        {
            // A highlighted but unconfirmed sea is dropped, so the request and every branch below
            // work on the decided sea.
            if (selectedSeaId != decisionSeaId)
            {
                selectedSeaId = decisionSeaId;
            }
            Quest questAPI = new Quest(selectedSeaId);
            questAPI.OnRequestAsObservable<Quest>()
            // ネットワーク通信が成功した場合の処理を定義
                .Subscribe(result =>
                {
                    // ReleaseInfoModel must be assigned before UpdateWorldData, which reads
                    // IsSeaReleased from it.
                    ReleaseInfoModel = new QuestReleaseInfoModel(result.ResponseData.ReleasedInfo);
                    Quest.ResponseBody.BasicData.WorldData worldData = result.ResponseData.World;
                    UpdateWorldData(worldData);

                    // リリース情報があるときは前回ステージを見ないようにする
                    if (ReleaseInfoModel.ReleasedType != ReleasedType.None)
                    {
                        // Because this runs first, the Stage case below reaches LoadSelectedArea
                        // with HasLastStage false, so it opens the last area of the selected
                        // difficulty rather than the saved one.
                        ClearLastStage();
                    }

                    // リリース情報から次の画面を選択
                    switch (ReleaseInfoModel.ReleasedType)
                    {
                        case ReleasedType.Sea:
                            // リリースがあるとき
                            MovieFlag = true;
                            // The mask texture is loaded before the world screen is named, since
                            // WorldView reads MaskTexture when it initializes.
                            LoadWorldData(() =>
                            {
                                completedEvent("StageWorld");
                            });
                            break;

                        case ReleasedType.Area:

                            LoadSelectedSea(selectedSeaId, worldData, completedEvent, LastDifficulty);
                            break;

                        case ReleasedType.Difficulty:
                            // ハードモードまでしかクリアしていなかったら最新のものを取得する
                            if (ReleaseInfoModel.ReleasedDifficulty == Sea.AreaDifficulty.Hard ||
                                ReleaseInfoModel.ReleasedDifficulty == Sea.AreaDifficulty.VeryHard)
                            {
                                // Example: a response releasing Hard makes LastDifficulty Hard, so
                                // the sea screen opens on it; any other released difficulty keeps
                                // the earlier LastDifficulty.
                                LastDifficulty = ReleaseInfoModel.ReleasedDifficulty;
                            }
                            LoadSelectedSea(selectedSeaId, worldData, completedEvent, LastDifficulty);
                            break;

                        case ReleasedType.Stage:
                        // With no stage-level release, isFromBattle picks the area screen (true)
                        // or the sea screen (false); LoadSeaData passes false.
                        case ReleasedType.None:
                            // リリースが無いとき
                            if (isFromBattle)
                            {
                                // HasLastStageには直前に戦闘を行っていないとき(開発時の途中から始めた場合など)は入らない
                                if (HasLastStage)
                                {
                                    // バトル直前のデータでメニューを読み込む
                                    selectedSeaId = LastSeaId;
                                    // Both ids move together so SelectedSeaModel and
                                    // DecisionSeaModel point at the sea that was fought in.
                                    decisionSeaId = selectedSeaId;
                                }

                                LoadSelectedArea(selectedSeaId, worldData, completedEvent, LastDifficulty);
                            }
                            else
                            {
                                LoadSelectedSea(selectedSeaId, worldData, completedEvent, LastDifficulty);
                            }
                            break;
                    }

                }, // ネットワーク通信が失敗した場合の処理を定義
                ex =>
                {
                    // A failed request falls back to the home screen, so the caller still goes on.
                    completedEvent("Home");
                });
        }

        /// <summary>
        /// Opens a chosen sea at a chosen difficulty. It requests quest data for targetSeaId,
        /// rebuilds the sea models, drops the saved last stage and reports "StageSea" once that
        /// sea's assets load. The release info is replaced by a model built without response data.
        /// On failure the menu changes to the "Top" scene and completedEvent is never called.
        /// </summary>
        public void LoadSelectedDifficultySea(SceneNameDelegate completedEvent, int targetSeaId, Sea.AreaDifficulty targetDifficulty)
        {

            Quest questAPI = new Quest(targetSeaId);
            questAPI.OnRequestAsObservable<Quest>()
            // ネットワーク通信が成功した場合の処理を定義
                .Subscribe(result =>
                {
                    ReleaseInfoModel = new QuestReleaseInfoModel();
                    Quest.ResponseBody.BasicData.WorldData worldData = result.ResponseData.World;
                    UpdateWorldData(worldData);
                    ClearLastStage();
                    // The sea opened is targetSeaId, which also becomes the selected and decided sea.
                    selectedSeaId = targetSeaId;
                    decisionSeaId = selectedSeaId;
                    LoadSelectedSea(selectedSeaId, worldData, completedEvent, targetDifficulty);

                }, // ネットワーク通信が失敗した場合の処理を定義
                ex =>
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Top", null, null, false, TransitionType.Loading);
                });
        }


        /// <summary>
        /// 海域データの読み込み(直近の２つの海域と常設のストーリーのマップキャッシュを行う)
        /// </summary>
        /// <param name="completedEvent">Completed event.</param>
        public void LoadSeaData(Action completedEvent)
        {
            // The highlighted sea becomes the decided one before anything loads, so a LoadStart
            // triggered below keeps it instead of reverting.
            decisionSeaId = selectedSeaId;
            if (DecisionSeaModel.IsLoaded)
            {
                LoadSeaAssetData(completedEvent);
            }
            else
            {
                // データが読みこまれていない場合
                LoadStart((stageName) =>
                {
                    // The scene name from LoadStart is ignored and the asset load then runs for
                    // the decided sea; passing false keeps LoadStart on its sea-screen branch when
                    // there is no release.
                    LoadSeaAssetData(completedEvent);
                }, false);
            }
        }

        /// <summary>
        /// 海域データのアセット読み込み
        /// </summary>
        public void LoadSeaAssetData(Action completedEvent)
        {
            // Indexes by decisionSeaId, so the dictionary must already be built and the id set.
            // The loaded asset is discarded and only completion is passed on.
            seaModelList[decisionSeaId].LoadAsset(d =>
            {
                completedEvent();
            });
        }

        /// <summary>
        /// 海域のモデル情報の読み込み
        /// </summary>
        /// <param name="seaId">Sea identifier.</param>
        /// <param name="worldData">World data.</param>
        /// <param name="completedEvent">Completed event.</param>
        private void LoadSelectedSea(int seaId, Quest.ResponseBody.BasicData.WorldData worldData, SceneNameDelegate completedEvent, Sea.AreaDifficulty difficulty = Sea.AreaDifficulty.None)
        {
            // Rebuilds the models again from worldData; a duplicate Id in SeaList would make
            // Dictionary.Add throw ArgumentException.
            seaModelList.Clear();

            for (int i = 0; i < worldData.SeaList.Length; i++)
            {
                var model = new SeaModel(worldData.SeaList[i]);
                seaModelList.Add(worldData.SeaList[i].Id, model);
            }

            seaModelList[seaId].LoadAsset(d =>
            {
                // The difficulty is chosen only after the sea's assets load: a given difficulty is
                // selected, while None falls back to ChaneHardestDifficulty.
                if (difficulty != Sea.AreaDifficulty.None)
                {
                    seaModelList[seaId].ChangeSelectedDifficulty(difficulty);
                }
                else
                {
                    seaModelList[seaId].ChaneHardestDifficulty();
                }

                // completedEvent may be null here, unlike in LoadSelectedArea, which calls it
                // unchecked.
                if (completedEvent != null)
                {
                    completedEvent("StageSea");
                }

            });
        }

        /// <summary>
        /// 海域のモデル情報とエリアの読み込み
        /// </summary>
        /// <param name="seaId">Sea identifier.</param>
        /// <param name="worldData">World data.</param>
        /// <param name="completedEvent">Completed event.</param>
        private void LoadSelectedArea(int seaId, Quest.ResponseBody.BasicData.WorldData worldData, SceneNameDelegate completedEvent, Sea.AreaDifficulty difficulty = Sea.AreaDifficulty.None)
        {
            seaModelList.Clear();

            for (int i = 0; i < worldData.SeaList.Length; i++)
            {
                var model = new SeaModel(worldData.SeaList[i]);
                seaModelList.Add(worldData.SeaList[i].Id, model);
            }

            // Unlike LoadSelectedSea, the difficulty is applied before any load, and None leaves
            // the model's current selection unchanged.
            if (difficulty != Sea.AreaDifficulty.None)
            {
                seaModelList[seaId].ChangeSelectedDifficulty(difficulty);
            }

            // AreaModelを取得するバージョンでの処理
            Area.AreaModel areaModel = SingletonClass<WorldModel>.Instance.HasLastStage ?
                seaModelList[seaId].LastDifficultyModel.LastAreaModel :
                seaModelList[seaId].SelectedDifficultyModel.AreaModels.LastOrDefault();
            // AreaModelをSelectedAreaIdに登録。ここで登録された情報が次画面で取得できる
            if (SingletonClass<WorldModel>.Instance.HasLastStage)
            {
                // With a saved stage the area comes from LastDifficultyModel; otherwise it is the
                // last area of the selected difficulty. Its id is stored on that same difficulty
                // model.
                seaModelList[seaId].LastDifficultyModel.SetSelectedAreaId(areaModel.AreaId);
            }
            else
            {
                seaModelList[seaId].SelectedDifficultyModel.SetSelectedAreaId(areaModel.AreaId);
            }

            // Only the area's stages are loaded before "StageArea" is reported; the sea's
            // LoadAsset is not called on this path.
            areaModel.LoadStage(() =>
            {
                completedEvent("StageArea");
            }, null);

        }

        /// <summary>
        /// ワールドデータのロード
        /// </summary>
        /// <param name="completedEvent">Completed event.</param>
        public void LoadWorldData(Action completedEvent)
        {
            // 解放最大値まで読み込む
            AssetLoader.LoadAsObservable<Texture2D>(string.Format(WorkMapMaskPathFormat, seaModelList.Values.Max(l => l.SeaId)), true, null)
                .Subscribe(asset => { maskTexture = asset; completedEvent(); },
                ex =>
                {
                    // The mask chosen is for the highest SeaId in the dictionary, so seas 1 to 5
                    // load world_mask_05, and the dictionary must not be empty. Any error shows a
                    // popup whose callback restarts LoadWorldData with the same completedEvent, so
                    // completedEvent runs only after a successful load.
                    PopupWindowManager.AssetLoadError(ex.Message, () => { LoadWorldData(completedEvent); });

                }
                );
        }

        /// <summary>
        /// 引き継いだ情報を更新
        /// </summary>
        /// <param name="worldData">World data.</param>
        private void UpdateWorldData(Quest.ResponseBody.BasicData.WorldData worldData)
        {
            // Runs before the selection check below so that the check sees the new models.
            seaModelList.Clear();

            for (int i = 0; i < worldData.SeaList.Length; i++)
            {
                var model = new SeaModel(worldData.SeaList[i]);
                seaModelList.Add(worldData.SeaList[i].Id, model);
            }

            // With no selection yet (0) or a newly released sea, the selection jumps to the
            // highest SeaId among models whose IsLoaded is true. Example: seas 1 to 4 with seas 1
            // to 3 loaded picks 3. Max throws when no model qualifies. Otherwise the existing
            // selection is kept.
            if (selectedSeaId == 0 || ReleaseInfoModel.IsSeaReleased)
            {
                // リリースが最新の分であるとき
                selectedSeaId = seaModelList.Values
                    .Where(l => l.IsLoaded)
                    .Max(l => l.SeaId);
                decisionSeaId = selectedSeaId;
            }
        }

        /// <summary>
        /// 選択している海の変更
        /// </summary>
        /// <param name="id">Seaid.</param>
        public void SetSelectSeaId(int id)
        {
            // Only the highlighted id changes; decisionSeaId stays until LoadSeaData or a
            // LoadStart branch sets it.
            selectedSeaId = id;
        }

        public void SetBattleModel(Area.AreaModel areaModel, int stageId)
        {
            // Sets up the battle singletons for a quest stage: the quest id comes from areaModel,
            // and the enemy info comes from areaModel.StageList indexed by stageId.
            SingletonClass<Battle.BattleModel>.Instance.SetBattleType(Battle.BattleModel.BattleType.Quest);
            SingletonClass<Battle.BattleModel>.Instance.SetSelectedQuestAndStageId(areaModel.QuestId, stageId);
            SingletonClass<Sally.SallyModelManager>.Instance.EnemyInfo = areaModel.StageList[stageId].Enemy;
        }

        /// <summary>
        /// データを開放する
        /// </summary>
        public void Release()
        {
            // Each model is released before the dictionary is emptied, which makes IsLoaded false.
            foreach (var model in seaModelList.Values)
            {
                model.Release();
            }
            seaModelList.Clear();

            maskTexture = null;
        }

        /// <summary>
        /// ログアウト時のデータ解放
        /// </summary>
        public void ReleaseOnLogout()
        {
            // Resetting both ids to 0 makes the next UpdateWorldData pick the highest loaded sea
            // again.
            selectedSeaId = 0;
            decisionSeaId = 0;

            ClearLastStage();
        }

        /// <summary>
        /// 直前にやったステージ情報を記録
        /// </summary>
        public void SaveLastStage()
        {
            // Requires a selected sea that has a selected area on its selected difficulty;
            // LoadStart reads this snapshot back after a battle.
            HasLastStage = true;
            // 艦隊編成から戻ってきた時にワールド、ステージ選択を直前のものにするための情報保持
            LastSeaId = SelectedSeaModel.SeaId;
            LastAreaId = SelectedSeaModel.SelectedDifficultyModel.SelectedAreaModel.AreaId;
            LastDifficulty = SelectedSeaModel.SelectedDifficultyModel.Difficulty;
            LastStageId = SelectedStageId;
        }

        /// <summary>
        /// 直前にやったステージ情報を破棄
        /// </summary>
        public void ClearLastStage()
        {
            HasLastStage = false;
        }

        /// <summary>
        /// ムービーフラグを解除する
        /// </summary>
        public void ResetMovieFlag()
        {
            MovieFlag = false;
        }

        /// <summary>
        /// ムービー再生
        /// </summary>
        /// <param name="seaId">SeaId.</param>
        /// <param name="onComplete">On complete.</param>
        public void PlayMovie(int seaId, System.Action onComplete)
        {
            // Example: sea 3 appends "movie/sea_03.mp4" to GameManager.ResourceServerAddress.
            // onComplete is called as soon as PlayFullScreenMovie returns.
            string url = string.Format("{0}movie/sea_{1:D2}.mp4", GameManager.ResourceServerAddress, seaId);
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            onComplete();
        }

    }
}
