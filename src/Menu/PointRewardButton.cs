/*
 * Shows one point-reward row: the point threshold, an achieved marker and one present icon for
 * each reward item, created under the view's item container and destroyed along with the row.
 */
using VELBEVEX;
using Marine.Menu.PvP;
using UniRx;
using UnityEngine;

namespace Marine.Menu
{
    public class PointRewardButton : ScrollItemBase
    {
        [SerializeField] private RewardButtonView view;

        [SerializeField] private PresentIcon itemPrefab;

        [SerializeField] private RectTransform rect;

        public RectTransform Rect { get { return rect; } }

        private bool alreadyGet;
        public bool AlreadyGet { get { return alreadyGet; } }

        public void SetData(PvPPointRewardModel.RewardModel model, int rankingPoint, bool isMyRank)
        {
            // A reward counts as achieved only on the player's own rank and once the points reach
            // the threshold. For example, a threshold of 500 with 620 points gives true. On any
            // other rank's page it is always false.
            alreadyGet = isMyRank && model.RankingPoint <= rankingPoint;
            view.Description.text = string.Format("{0}pt", model.RankingPoint);
            view.SetOptionImage(alreadyGet);
            Create(model.RewardList);
        }

        public void Create(ItemModel[] models)
        {
            for (int i = 0; i < models.Length; i++)
            {
                var icon = Instantiate(itemPrefab, view.ItemBase, false);
                icon.Init(models[i]);
            }
        }

        private void OnDestroy()
        {
            foreach (Transform t in view.ItemBase)
            {
                Destroy(t.gameObject);
            }
        }
    }
}
