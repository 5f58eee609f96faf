/*
 * Builds the data for one difficulty of a sea from the quest response. Each area becomes an
 * AreaModel keyed by its AreaId, and a copy sorted by id is kept for display. The first area in
 * response order becomes the default selection. The selected and last-visited area models are
 * looked up in the dictionary by id.
 */
using System.Linq;
using System.Collections.Generic;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.Area {
    /// <summary>
    /// 海域の難易度ごとの情報
    /// </summary>
    public class SeaDifficultyModel {
        /// <summary>
        /// 難易度（Easy,Normal,Hard）
        /// </summary>
        public AreaDifficulty Difficulty {
            get;
            private set;
        }

        /// <summary>
        /// 選択されているエリアのID
        /// </summary>
        public int SelectedAreaId {
            get;
            private set;
        }


        private AreaModel[] sortedAreaModel;
        public AreaModel[] AreaModels {
            get {
                return sortedAreaModel;
            }
        }

        public bool IsAreaLoaded {
            get {
                return 0 < areaModelList.Count;
            }
        }

        public AreaModel SelectedAreaModel {
            get {
                // Throws KeyNotFoundException if SelectedAreaId is not a loaded area id. With an
                // empty area list the id stays 0.
                return areaModelList[SelectedAreaId];
            }
        }

        public AreaModel LastAreaModel {
            get {
                // Reads the last area id from the WorldModel singleton, so it fails the same way
                // when that id is not in this difficulty.
                return areaModelList[Menu.Stage.World.WorldModel.Instance.LastAreaId];
            }
        }

        private Dictionary<int, AreaModel> areaModelList = new Dictionary<int, AreaModel>();

        public SeaDifficultyModel(VELBEVEX.Network.Quest.ResponseBody.BasicData.WorldData.SeaData.DifficultyData data) {
            Difficulty = (AreaDifficulty)data.Id;

            for (int i = 0; i < data.AreaList.Length; i++) {
                var areaModel = new AreaModel(data.AreaList[i]);
                // Dictionary.Add throws if two areas share an AreaId.
                areaModelList.Add(areaModel.AreaId, areaModel);
            }

            // Sorted by AreaId ascending whatever the response order, e.g. ids 3, 1, 2 give 1, 2,
            // 3.
            sortedAreaModel = areaModelList.Values.OrderBy(l => l.AreaId).ToArray();

            if (0 < data.AreaList.Length) {
                // Uses the first entry in response order, which need not be the lowest id in
                // AreaModels.
                SelectedAreaId = data.AreaList[0].Id;
            }
        }

        /// <summary>
        /// 選択しているエリアのIDを設定する
        /// </summary>
        /// <param name="id">選択されているエリアID</param>
        public void SetSelectedAreaId(int id) {
            // The id is not checked here; an unknown id only fails when SelectedAreaModel or
            // LastAreaModel is read.
            SelectedAreaId = id;
        }
    }
}
