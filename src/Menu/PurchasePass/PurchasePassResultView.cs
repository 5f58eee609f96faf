/*
 * Result popup view: title toggling, plus an ingot icon whose layers are stacked above the main
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassResultView : MonoBehaviour
    {
        [SerializeField] private Image titleRegular;
        [SerializeField] private Image titleGold;
        [SerializeField] private ItemIcon itemIcon;
        [SerializeField] private Canvas mainCanvas;
        [SerializeField] private Canvas iconCanvas;
        [SerializeField] private Canvas vipRankupCanvas;
        [SerializeField] private ParticleSystem[] iconEffects;
        [SerializeField] private Button closeButton;

        public Button CloseButton { get { return closeButton; } }

        public void ShowRegularTitle()
        {
            titleRegular.gameObject.SetActive(true);
            titleGold.gameObject.SetActive(false);
        }

        public void ShowGoldTitle()
        {
            titleRegular.gameObject.SetActive(false);
            titleGold.gameObject.SetActive(true);
        }

        public void SetData(int ingot)
        {
            ItemModel iteminfo = ItemManager.CreateImportantItem(ImportantItem.IngotTotal, ingot);
            //エフェクトの優先順の設定
            vipRankupCanvas.sortingOrder = mainCanvas.sortingOrder + 3;
            iconCanvas.sortingOrder = mainCanvas.sortingOrder + 2;
            foreach (var effect in iconEffects)
            {
                // Each effect's object must carry a Renderer component, or GetComponent returns
                // null here.
                effect.gameObject.GetComponent<Renderer>().sortingOrder = mainCanvas.sortingOrder + 1;
            }
            itemIcon.Init(iteminfo, true);
        }
    }
}
