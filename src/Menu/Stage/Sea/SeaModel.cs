/*
 * Holds one sea from the quest world response: its id, name, state and description, and one
 * SeaDifficultyModel per difficulty keyed by AreaDifficulty, with Normal selected at start.
 * SeaData is loaded from an asset bundle on first request and cached until Release. The selected
 * difficulty can be cycled, set to a requested one limited by the last key, or set to the hardest.
 */
using Marine.Menu.Stage.Area;
using Marine.Menu.Stage.World;
using VELBEVEX.AssetBundle;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using System;
using System.Text;

namespace Marine.Menu.Stage.Sea {
    /// <summary>
    /// 海域情報
    /// </summary>
    public class SeaModel {
        /// <summary>
        /// {0:D2} pads the id to at least two digits, e.g. sea 3 gives SeaData_03.
        /// </summary>
        private const string SeaAssetsPathFormat = "Menu/Quest/SeaDatas/SeaData_{0:D2}";
        private const string SeaAssetsNameFormat = "SeaData_{0:D2}";

        public int SeaId {
            get;
            private set;
        }

        public string SeaName {
            get;
            private set;
        }

        public SeaState State {
            get;
            private set;
        }

        public string Description {
            get;
            private set;
        }

        /// <summary>
        /// 最初に選択される難易度
        /// </summary>
        public AreaDifficulty SelectedDifficulty {
            get;
            private set;
        }

        public SeaData SeaData {
            get;
            private set;
        }

        private Dictionary<AreaDifficulty, SeaDifficultyModel> difficultyModelList = new Dictionary<AreaDifficulty, SeaDifficultyModel>();

        public bool IsLoaded {
            get {
                return 0 < difficultyModelList.Count;
            }
        }

        public SeaDifficultyModel[] DifficultyModels {
            get {
                // Sorts by the enum's integer value and builds a new array on every read.
                return difficultyModelList.Values.OrderBy(l => l.Difficulty.GetHashCode()).ToArray();
            }
        }

        public SeaDifficultyModel SelectedDifficultyModel {
            get {
                // Throws KeyNotFoundException when the selected difficulty has no loaded entry.
                return difficultyModelList[SelectedDifficulty];
            }
        }

        public SeaDifficultyModel LastDifficultyModel {
            get {
                return difficultyModelList[WorldModel.Instance.LastDifficulty];
            }
        }

        public SeaModel(VELBEVEX.Network.Quest.ResponseBody.BasicData.WorldData.SeaData data) {
            SelectedDifficulty = AreaDifficulty.Normal;
            SeaId = data.Id;
            SeaName = data.Name;
            Description = data.Description;
            State = (SeaState)data.State;
            difficultyModelList.Clear();
            for (int i = 0; i < data.DifficultyList.Length; i++) {
                SeaDifficultyModel difData = new SeaDifficultyModel(data.DifficultyList[i]);
                // Dictionary.Add throws if two entries map to the same difficulty.
                difficultyModelList.Add(difData.Difficulty, difData);
            }
        }

        public void LoadAsset(Action<SeaData> completedEvent) {
            // A cached asset is passed back at once; a new load happens only after Release clears
            // it.
            if (null != SeaData) {
                completedEvent(SeaData);
                return;
            }

            var name = new StringBuilder();
            name.AppendFormat(SeaAssetsPathFormat, SeaId);

            var path = new StringBuilder();
            path.AppendFormat(SeaAssetsNameFormat, SeaId);

            // The completion callback runs only after a successful load.
            AssetLoader.LoadAsObservable<SeaData>(name.ToString(), path.ToString()).Subscribe(asset => {
                SeaData = asset;
                completedEvent(SeaData);
            }, (ex) => {
                // On failure an error popup offers a retry, which calls LoadAsset again with the
                // same callback.
                PopupWindowManager.AssetLoadError(ex.Message, () => {
                    LoadAsset(completedEvent);
                });
            });
        }

        /// <summary>
        /// 海域の難易度を次の難易度に変更
        /// （最後の難易度からはNormalに戻る）
        /// </summary>
        public bool ChangeSelectedDifficulty() {
            bool flag = false;
            AreaDifficulty refDifficulty = SelectedDifficulty;
            // When the selected difficulty's integer value equals the number of loaded
            // difficulties, the choice wraps to Normal. Otherwise Normal steps to Hard, Hard steps
            // to VeryHard, and any other value stays as it is.
            if (difficultyModelList.Count == refDifficulty.GetHashCode()) {
                refDifficulty = AreaDifficulty.Normal;
            } else {
                switch (SelectedDifficulty) {
                    case AreaDifficulty.Normal:
                        refDifficulty = AreaDifficulty.Hard;
                        break;
                    case AreaDifficulty.Hard:
                        refDifficulty = AreaDifficulty.VeryHard;
                        break;
                    default:
                        break;
                }
            }

            //まだリストが解放されているか確認する
            if (refDifficulty.GetHashCode() <= difficultyModelList.Count) {
                SelectedDifficulty = refDifficulty;
                flag = true;
            }

            return flag;
        }
        
        /// <summary>
        /// 海域の難易度を取得した難易度に変更
        /// </summary>
        public void ChangeSelectedDifficulty(AreaDifficulty nextDifficulty) {
            // Uses the requested difficulty unless it is above the key of the last enumerated
            // entry, in which case that key is used. With no entries, LastOrDefault yields the
            // default key.
            SelectedDifficulty = nextDifficulty < difficultyModelList.LastOrDefault().Key ? nextDifficulty : difficultyModelList.LastOrDefault().Key;
        }

        /// <summary>
        /// 最難易度に変更 難易度ボタンの操作用
        /// </summary>
        public void ChaneHardestDifficulty() {
            // Treats the key of the last enumerated entry as the hardest difficulty.
            SelectedDifficulty = difficultyModelList.LastOrDefault().Key;
        }

        public void Release() {
            // Drops the cached asset so the next LoadAsset loads it again.
            SeaData = null;
        }
    }
}
