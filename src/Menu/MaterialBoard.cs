using System.Collections.Generic;
using UnityEngine;

namespace Marine.Menu
{
    /// <summary>
    /// List of required materials, one CostBoard row each, with the owned amount beside the
    /// required amount.
    /// </summary>
    public class MaterialBoard : MonoBehaviour
    {
        [SerializeField]
        private CostBoard costBoardPrefab;
        [SerializeField]
        private Transform costBoardLayer;

        private List<CostBoard> costBoards = new List<CostBoard>();

        /// <summary>
        /// True when at least one material of the last Setup is owned in a smaller amount than
        /// required.
        /// </summary>
        public bool IsShort { get; private set; }

        /// <summary>
        /// Each item's Quantity is the required amount. The rows of an earlier Setup are replaced,
        /// so it can be called again after the owned amounts change.
        /// </summary>
        public void Setup(List<ItemModel> requiredItemModelList)
        {
            foreach (var board in costBoards)
            {
                Destroy(board.gameObject);
            }
            costBoards.Clear();

            IsShort = false;
            for (int i = 0; i < requiredItemModelList.Count; i++)
            {
                var required = requiredItemModelList[i];
                var board = Instantiate(costBoardPrefab, costBoardLayer, false);
                board.Setup(required);
                // Separators only go between rows.
                board.ShowSeparator(i < requiredItemModelList.Count - 1);
                costBoards.Add(board);

                var owned = SingletonClass<ItemManager>.Instance.GetItemModel(required.Type, required.Id);
                if (owned == null || owned.Quantity < required.Quantity)
                {
                    IsShort = true;
                }
            }
        }
    }
}
