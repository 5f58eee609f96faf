/*
 * Holds one country's tree parts, built from the server data, and tracks which part is selected as
 * a reactive id. Views can follow selection changes through OnChangedModelAsObservable.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX;
using UniRx;

namespace Marine.Menu.Tree
{
    public class TreeCountryModel
    {
        private List<TreePartsModel> partsList = new List<TreePartsModel>();

        /// <summary>
        /// -1 means no part is selected, and SelectedPartsModel returns null then.
        /// </summary>
        private ReactiveProperty<int> selectedPartsIdProp = new ReactiveProperty<int>(-1);

        public TreeCountryModel(VELBEVEX.Network.Tree.ResponseBody.BasicData.CountryData data)
        {
            Id = data.Id;
            partsList = new List<TreePartsModel>();
            foreach (VELBEVEX.Network.Tree.ResponseBody.BasicData.CountryData.TreeData treeData in data.TreeList)
            {
                partsList.Add(new TreePartsModel(treeData));
            }
            // The id is still -1 at construction, so this picks the first root part, one whose
            // PreviousId is 0. If there is no root part, the selection stays -1.
            if (selectedPartsIdProp.Value < 0)
            {
                TreePartsModel firstParts = partsList.FirstOrDefault(l => l.PreviousId == 0);
                if (firstParts != null)
                {
                    selectedPartsIdProp.Value = firstParts.Id;
                }
            }
        }

        public int Id { get; private set; }

        public List<TreePartsModel> PartsList
        {
            get { return partsList; }
        }

        public TreePartsModel SelectedPartsModel
        {
            get { return partsList.FirstOrDefault(l => l.Id == selectedPartsIdProp.Value); }
        }

        /// <summary>
        /// Emits the current selection on subscribe and again whenever the id changes. Ids with no
        /// matching part are filtered out instead of emitting null.
        /// </summary>
        public System.IObservable<TreePartsModel> OnChangedModelAsObservable
        {
            get
            {
                return selectedPartsIdProp.AsObservable()
                    .Select(p => partsList.FirstOrDefault(l => l.Id == p))
                    .Where(model => model != null);
            }
        }

        public void SelectPartsId(int partsId)
        {
            selectedPartsIdProp.Value = partsId;
        }

        /// <summary>
        /// Falls back to the first root part when nothing is selected, then returns the selected
        /// part.
        /// </summary>
        public TreePartsModel GetPartsModel()
        {
            if (selectedPartsIdProp.Value < 0)
            {
                selectedPartsIdProp.Value = partsList.FirstOrDefault(l => l.PreviousId == 0).Id;
            }
            return SelectedPartsModel;
        }

        /// <summary>
        /// Searches the country currently selected in TreeModel rather than this instance, and
        /// yields null when no part there has the given PreviousId as its id.
        /// </summary>
        public TreePartsModel GetPreviousModel(TreePartsModel model)
        {
            return SingletonClass<TreeModel>.Instance.SelectedCountryModel.PartsList.FirstOrDefault(l => l.Id == model.PreviousId);
        }
    }
}
