/*
 * One node of a country's tree: the part's server fields, its stage list fetched on demand by
 * LoadStageList, and the selected stage id that picks SelectedStageModel. TreeCountryModel treats
 * a PreviousId of 0 as a root part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX;
using VELBEVEX.Network;
using UniRx;

namespace Marine.Menu.Tree
{
    public class TreePartsModel
    {
        /// <summary>
        /// Starts at 1, so SelectedStageModel is the stage with id 1 until another id is set, or
        /// null if no stage has that id.
        /// </summary>
        private int selectedStageId = 1;

        private List<TreeStageModel> stageModelList = new List<TreeStageModel>();

        public TreePartsModel(VELBEVEX.Network.Tree.ResponseBody.BasicData.CountryData.TreeData data)
        {
            Id = data.Id;
            PosX = data.PosX;
            PosY = data.PosY;
            ShipMaster = new ShipMasterModel(data.Ship);
            PreviousId = data.PreviousId;
            State = (TreeState)data.State;
            UnlockName = data.UnlockName;
            IsNew = data.IsNew;
            ScenarioId = data.ScenarioId;
        }

        public int Id { get; private set; }

        public int PosX { get; private set; }

        public int PosY { get; private set; }

        public ShipMasterModel ShipMaster { get; private set; }

        public int PreviousId { get; private set; }

        public TreeState State { get; private set; }

        public string UnlockName { get; private set; }

        public bool IsNew { get; private set; }

        public int ScenarioId { get; private set; }

        /// <summary>
        /// False before the first load and while a load is in progress, because LoadStageList
        /// empties the list when it starts.
        /// </summary>
        public bool IsLoaded
        {
            get { return stageModelList.Count > 0; }
        }

        public List<TreeStageModel> StageModelList
        {
            get { return stageModelList; }
        }

        public int SelectedStageId
        {
            get { return selectedStageId; }
            set { selectedStageId = value; }
        }

        public TreeStageModel SelectedStageModel
        {
            get { return stageModelList.FirstOrDefault(l => l.StageId == selectedStageId); }
        }

        /// <summary>
        /// Looks up, in this part's own list, the stage id that TreeModel.SaveLastStage stored.
        /// </summary>
        public TreeStageModel LastStageModel
        {
            get { return stageModelList.FirstOrDefault(l => l.StageId == SingletonClass<TreeModel>.Instance.LastStageId); }
        }

        /// <summary>
        /// Builds a new ShipModel on each read.
        /// </summary>
        public string ShipTypeName
        {
            get { return new ShipModel(ShipMaster).ShipTypeName; }
        }

        /// <summary>
        /// Example: ScenarioId 12 with IsNew false gives true, while ScenarioId 0 gives false
        /// whatever IsNew is. ReadScenario is what turns IsNew off.
        /// </summary>
        public bool IsAlreadyRead
        {
            get { return !IsNew && HasScenario; }
        }

        public bool HasScenario
        {
            get { return ScenarioId != 0; }
        }

        /// <summary>
        /// Errors go to onError; when it is null, Others shows a popup with no retry and the other
        /// levels are dropped silently.
        /// </summary>
        public void LoadStageList(Action onCompleted, Action<NetworkException> onError = null)
        {
            // Emptied before the request so that IsLoaded reads false until the response fills the
            // list again.
            stageModelList.Clear();
            TreeStageList request = new TreeStageList(Id);
            request.OnRequestAsObservable<TreeStageList>().Subscribe(response =>
            {
                TreeStageList.ResponseBody.BasicData body = response.ResponseData;
                // Ticket items and stamina from the response update the shared item and player
                // state before the stages are rebuilt.
                for (int i = 0; i < body.Player.TicketList.Length; i++)
                {
                    SingletonClass<ItemManager>.Instance.SetData(body.Player.TicketList[i]);
                }
                SingletonClass<GameModel>.Instance.PlayerModel.Update(body.Player.Stamina);
                // Cleared again inside the response so the list holds only this response's stages.
                stageModelList.Clear();
                foreach (TreeStageList.ResponseBody.BasicData.StageData stageData in body.StageList)
                {
                    stageModelList.Add(new TreeStageModel(stageData));
                }
                // Called only after the list is filled, so callers can read StageModelList and
                // SelectedStageModel inside it.
                onCompleted();
            }, (Exception ex) =>
            {
                NetworkException networkException = (NetworkException)ex;
                if (networkException.ErrorLevel != ErrorLevel.Others || onError != null)
                {
                    if (onError != null)
                    {
                        onError(networkException);
                    }
                }
                else
                {
                    PopupWindowManager.NetworkError(networkException.Message, null);
                }
            });
        }

        /// <summary>
        /// Changes only local state; the next IsAlreadyRead read reflects it.
        /// </summary>
        public void ReadScenario()
        {
            IsNew = false;
        }
    }
}
