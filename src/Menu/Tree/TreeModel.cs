/*
 * Loads the tree menu's country list from the server and keeps the selected country as a reactive
 * id; each country holds its parts and each part its stages. LoadData either reloads everything
 * or, after returning from a battle without a completed tree, reloads only the selected part's
 * stages, and it reports the scene to show through its callback. SetBattleModel passes the chosen
 * part and stage to BattleModel before a battle, and SetCompleteModel records the result
 * afterwards. SaveLastStage and the last-stage fields remember which stage was played.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UniRx;
using VELBEVEX;
using VELBEVEX.Network;
using Marine.Menu.Sally;
using Marine.Battle;

namespace Marine.Menu.Tree
{
    public class TreeModel : SingletonClass<TreeModel>
    {
        /// <summary>
        /// -1 means there is no current stage. ClearCurrentStage resets it, and every LoadData call
        /// starts by doing so.
        /// </summary>
        public int CurrentStageId = -1;
        /// <summary>
        /// -1 until SelectCountryId is called; SelectedCountryModel is null while no country has
        /// this id.
        /// </summary>
        private ReactiveProperty<int> selectedCountryIdProp = new ReactiveProperty<int>(-1);
        private List<TreeCountryModel> countryModelList = new List<TreeCountryModel>();
        private bool isReturnedBattle;
        private bool hasLastStage;

        public TreeModel()
        {
        }

        /// <summary>
        /// True once a response has filled the list. LoadData empties the list before requesting,
        /// so this is false during a full reload.
        /// </summary>
        public bool IsLoaded
        {
            get { return countryModelList.Count > 0; }
        }

        public int[] CountryIds
        {
            get { return countryModelList.Select(l => l.Id).ToArray(); }
        }

        public int OpenedRarity { get; private set; }

        public bool IsReleased { get; private set; }

        public TreeCompleteModel CompleteModel { get; private set; }

        public TreeCountryModel SelectedCountryModel
        {
            get { return countryModelList.FirstOrDefault(l => l.Id == selectedCountryIdProp.Value); }
        }

        public IObservable<TreeCountryModel> OnChangedModelAsObservable
        {
            get
            {
                return selectedCountryIdProp.AsObservable()
                    .Select(p => countryModelList.FirstOrDefault(l => l.Id == p))
                    .Where(model => model != null);
            }
        }

        public int LastStageId { get; set; }

        public bool WasClearedStage { get; set; }

        public bool HasLastStage
        {
            get { return hasLastStage; }
        }

        public bool HasCurrentStage
        {
            get { return CurrentStageId != -1; }
        }

        public void ClearCurrentStage()
        {
            CurrentStageId = -1;
        }

        public int TempPartsModelId { get; set; }

        /// <summary>
        /// Example: after a battle where SetCompleteModel got no completed info, isReturnedBattle
        /// is true and CompleteModel is null, so only the selected part's stages are fetched and
        /// the scene name is TreeStage. In every other case all countries are fetched and the name
        /// is Tree. Errors with a level other than Others retry at once; Others shows a network
        /// error popup whose action retries.
        /// </summary>
        public void LoadData(SceneNameDelegate onCompleted)
        {
            ClearCurrentStage();
            if (isReturnedBattle && CompleteModel == null)
            {
                // Needs a selected country and part, since both are dereferenced here.
                SelectedCountryModel.SelectedPartsModel.LoadStageList(() =>
                {
                    // onCompleted runs before ClearLastStage, so the handler can still read the
                    // HasLastStage value set by SaveLastStage.
                    onCompleted("TreeStage");
                    ClearLastStage();
                }, ex =>
                {
                    if (ex.ErrorLevel != ErrorLevel.Others)
                    {
                        LoadData(onCompleted);
                    }
                    else
                    {
                        PopupWindowManager.NetworkError(ex.Message, () => LoadData(onCompleted));
                    }
                });
            }
            else
            {
                // A full reload drops the remembered last stage and empties the list, so IsLoaded
                // stays false until the response arrives.
                ClearLastStage();
                countryModelList.Clear();
                VELBEVEX.Network.Tree request = new VELBEVEX.Network.Tree();
                request.OnRequestAsObservable<VELBEVEX.Network.Tree>().Subscribe(response =>
                {
                    countryModelList = new List<TreeCountryModel>();
                    foreach (VELBEVEX.Network.Tree.ResponseBody.BasicData.CountryData countryData in response.ResponseData.CountryList)
                    {
                        countryModelList.Add(new TreeCountryModel(countryData));
                    }
                    OpenedRarity = response.ResponseData.OpenedRarity;
                    IsReleased = response.ResponseData.IsReleased;
                    onCompleted("Tree");
                }, (Exception ex) =>
                {
                    NetworkException networkException = ex as NetworkException;
                    if (networkException.ErrorLevel != ErrorLevel.Others)
                    {
                        LoadData(onCompleted);
                    }
                    else
                    {
                        PopupWindowManager.NetworkError(ex.Message, () => LoadData(onCompleted));
                    }
                });
            }
            // Cleared once the request has been started, so a retry that runs after this point
            // takes the full reload branch.
            isReturnedBattle = false;
        }

        public void SelectCountryId(int countryId)
        {
            selectedCountryIdProp.Value = countryId;
        }

        public TreeCountryModel GetCountryModel(int countryId)
        {
            return countryModelList.FirstOrDefault(l => l.Id == countryId);
        }

        /// <summary>
        /// Needs a selected country, part and loaded stage. The part's id is passed as the quest id
        /// along with its selected stage id, and the part id is also kept in TempPartsModelId.
        /// </summary>
        public void SetBattleModel()
        {
            TreePartsModel partsModel = SelectedCountryModel.SelectedPartsModel;
            SingletonClass<BattleModel>.Instance.SetBattleType(BattleModel.BattleType.Tree);
            SingletonClass<BattleModel>.Instance.SetSelectedQuestAndStageId(SelectedCountryModel.SelectedPartsModel.Id, partsModel.SelectedStageId);
            SingletonClass<SallyModelManager>.Instance.EnemyInfo = partsModel.SelectedStageModel.Enemy;
            TempPartsModelId = partsModel.Id;
        }

        /// <summary>
        /// The battle-return flag is set even when no complete model is built, for example with
        /// CountryId 0, and that steers the next LoadData to the stage-only reload.
        /// </summary>
        public void SetCompleteModel(BattleTreeResult.ResponseBody.BasicData.CompletedInfoData data)
        {
            if (data != null && data.CountryId > 0)
            {
                CompleteModel = new TreeCompleteModel(data);
            }
            isReturnedBattle = true;
        }

        public void ReleaseCompletedModel()
        {
            CompleteModel = null;
        }

        public void Release()
        {
        }

        /// <summary>
        /// hasLastStage becomes true when the selected stage's State is anything other than
        /// NotCleared. The stage id is stored either way, and a part's LastStageModel looks it up.
        /// </summary>
        public void SaveLastStage()
        {
            hasLastStage = SelectedCountryModel.SelectedPartsModel.SelectedStageModel.State != StageState.NotCleared;
            LastStageId = SelectedCountryModel.SelectedPartsModel.SelectedStageId;
        }

        public void ClearLastStage()
        {
            hasLastStage = false;
        }
    }
}
