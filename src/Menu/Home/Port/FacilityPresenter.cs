/*
 * Builds the facility layout for a town. OnInitialized clears all layout roots, spawns one button
 * per facility model at its placement, registers it by model id, adds smoke, orders the buttons by
 * height for drawing, and adds the optional sea and book prefabs. Button clicks are forwarded to
 * one of two public callbacks depending on whether an expansion has finished. Later calls
 * (production refresh, smoke removal, book checks) look the buttons up in the same id dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Marine;
using Unity.Linq;

namespace Marine.Menu.Home.Port
{
    public class FacilityPresenter : MonoBehaviour
    {
        // ----------------------
        // インスペクタ アタッチ
        // ----------------------
        [SerializeField] private FacilityButtonPresenter facilityPrefab;
        [SerializeField] private RectTransform seaRoot;
        [SerializeField] private RectTransform bookRoot;        // 図鑑の置き場
        [SerializeField] private RectTransform effectsRoot;     // エフェクトの置き場
        [SerializeField] private RectTransform facilityRoot;
        [SerializeField] private FacilityEffectData facilityEffectData;
        [SerializeField] private RectTransform basicUIHolderTr;      // 通常時に出るUI
        [SerializeField] private RectTransform productionUIHolderTr; // 生産時に出るUI

        /// <summary>
        /// Both callbacks start as no-ops so clicks before a listener is assigned do nothing
        /// instead of failing.
        /// </summary>
        public Action<FacilityModel> OnClickFacility = (FacilityModel _) => {};
        public Action<FacilityModel> OnClickFacilityCompleteExpansion = (FacilityModel _) => {};

        /// <summary>
        /// Keyed by facility model Id; filled in OnInitialized and used by the refresh and smoke
        /// methods.
        /// </summary>
        private Dictionary<int, FacilityButtonPresenter> facilityList = new Dictionary<int, FacilityButtonPresenter> {};

        TownBookController bookController;

        /// <summary>
        /// Prefabインスタンスを生成し、施設施設レイアウトを作成します
        /// </summary>
        /// <param name="facilityModels"></param>
        /// <param name="townImageId"></param>
        public void OnInitialized(int townId, int townImageId, List<FacilityModel> facilityModels, FacilityPlacementDataSet facilityPlacementDataSet)
        {
            // Clearing the dictionary before destroying children means a rebuild starts with no
            // stale entries.
            facilityList.Clear();

            // 初期化時にroot配下のGameObjectは削除しておく
            facilityRoot.gameObject.Children().Destroy();
            // Both UI holders are emptied too, because each facility moves its UI into them below.
            basicUIHolderTr.gameObject.Children().Destroy();
            productionUIHolderTr.gameObject.Children().Destroy();
            // Sea, book and effect roots are optional and cleared only when assigned.
            if (seaRoot != null) seaRoot.gameObject.Children().Destroy();
            if (bookRoot != null) bookRoot.gameObject.Children().Destroy();
            if (effectsRoot != null) effectsRoot.gameObject.Children().Destroy();

            // 施設を設置する
            foreach (var facilityModel in facilityModels)
            {
                // Placement is looked up by facility type and supplies the type used for naming
                // below.
                var placement = facilityPlacementDataSet.FindFacilityPlacementData(facilityModel.Type);
                // 施設の配置
                var facilityInstance = Instantiate(facilityPrefab, facilityRoot, false);
                facilityInstance.Initialize(facilityModel, placement);
                // The GameObject is named after the placement type, e.g. FacilityButton_<type>.
                facilityInstance.gameObject.name = $"FacilityButton_{placement.Type}";

                // 親ボタンに名前付け
                var button = facilityInstance.gameObject.Children().FirstOrDefault(x => x.name.Equals("Button"));
                if (button != null)
                {
                    button.name = $"{placement.Type}Button";
                }
                // Moves the facility's UI out of its own hierarchy into the basic or production
                // holder.
                facilityInstance.MoveUIToAnotherParent(facilityModel, placement, basicUIHolderTr, productionUIHolderTr);

                // 施設を押したとき通知されるように
                facilityInstance.OnClickFacilityButton = OnClickFacilityButton;
                
                // Model.IDと一緒に保管して、残りはソート
                facilityList.Add(facilityModel.Id, facilityInstance);
                    
                // 施設の場所に煙をだす
                facilityEffectData.GenerateSmoke(facilityInstance.transform,
                    facilityModel.Type,
                    facilityModel.ImageId);
            }

            // 生成した施設一覧
            FacilityButtonPresenter[] sortedFacilityList = facilityList.Select(x => x.Value).OrderByDescending(x => x.transform.position.y).ToArray<FacilityButtonPresenter>();

            // 大きいposition.yのGameObjectから順に原点から近い順でソートしていく    
            for (var i = 0; i < sortedFacilityList.Length; i++)
            {
                // Sibling order sets draw order: higher y comes first and is drawn first, so lower
                // facilities draw over higher ones.
                sortedFacilityList[i].transform.SetSiblingIndex(i);
            }

            // 海を表示
            if (facilityPlacementDataSet.SeaPrefab != null)
            {
                // The sea prefab is placed under seaRoot only when the placement data set provides
                // one.
                Instantiate(facilityPlacementDataSet.SeaPrefab, seaRoot, false);
            }

            // 施設の裏に置けるエフェクトを発動(魔法陣など)
            facilityEffectData.GenerateBackgroundSmoke(base.transform, townId, townImageId);

            // 特定施設の画像を表示する
            if (facilityPlacementDataSet.BookPrefab != null)
            {
                // The book controller is kept so CheckBookDisp can update it later, and every
                // model is checked once right after creation.
                bookController = Instantiate(facilityPlacementDataSet.BookPrefab, bookRoot, false);
                // 施設リストを元に更新
                foreach (var facilityModel in facilityModels)
                {
                    CheckBookDisp(facilityModel);
                }
            }
        }

        private void OnClickFacilityButton(FacilityModel model)
        {
            // A completed expansion takes priority over the normal click callback.
            if (model.IsExpansionCompleted())
            {
                OnClickFacilityCompleteExpansion(model);
            }
            else
            {
                OnClickFacility(model);
            }
        }

        /// <summary>
        /// 施設から発生する煙を無くす
        /// </summary>
        public void RemoveAllFacilitiesSmoke()
        {
            // Only facilities registered by the last OnInitialized are affected.
            foreach (var f in facilityList)
            {
                f.Value.RemoveSmoke();
            }
        }

        /// <summary>
        /// 生産施設の生産状況の変化を通知する
        /// </summary>
        /// <param name="model"></param>
        public void RefreshProducition(FacilityModel model)
        {
            FacilityButtonPresenter outResult = null;
            // A model whose Id was not registered is ignored.
            if (facilityList.TryGetValue(model.Id, out outResult))
            {
                outResult.RefreshProductionBalloon(model); 
            }
        }

        /// <summary>
        /// 施設モデルをもとに図鑑の画像の表示非表示を調整する
        /// </summary>
        /// <param name="model"></param>
        public void CheckBookDisp(FacilityModel model)
        {
            // Does nothing when the placement set had no book prefab.
            if (bookController != null)
            {
                bookController.Check(model);
            }
        }
    }
}
