/*
 * Reward-receipt popup view. It handles title toggling, remaining-receipt text, a notice shown on
 * the final receipt, and an ingot icon layered over the main canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.PurchasePass
{
    public class ReceivePassRewardView : MonoBehaviour
    {
        [SerializeField] private Image titleRegular;
        [SerializeField] private Image titleGold;
        [SerializeField] private ItemIcon itemIcon;
        [SerializeField] private Text receiveCount;
        [SerializeField] private Text lastReceiveInfo;
        [SerializeField] private Canvas mainCanvas;
        [SerializeField] private Canvas iconCanvas;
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

        /// <summary>
        /// remain is format argument 0 and max is argument 1.
        /// </summary>
        public void SetReceiveCount(int remain, int max)
        {
            receiveCount.text = string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainReceiveCount), remain, max);
        }
        public void SetLastReceiveInfo(int remainCount, int remainDay, PassType type)
        {
            // The notice appears when either days or receipts have run out; for example, RestCount
            // 0 with RestDate 5 still shows it, while both positive hides it. The text is specific
            // to the pass, and an unrecognized type hides the notice.
            if (remainDay <= 0 || remainCount <= 0)
            {
                lastReceiveInfo.gameObject.SetActive(true);

                switch (type)
                {
                    case PassType.RegularPass:
                        {
                            lastReceiveInfo.text = TextManager.Get(VELBEVEX.Text.PurchasePass.LastReceiveRegularPassReward);
                            break;
                        }
                    case PassType.GoldPass:
                        {
                            lastReceiveInfo.text = TextManager.Get(VELBEVEX.Text.PurchasePass.LastReceiveGoldPassReward);
                            break;
                        }
                    default:
                        {
                            lastReceiveInfo.gameObject.SetActive(false);
                            break;
                        }
                }
            }
            else
            {
                lastReceiveInfo.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same layering as the result view but without a rank-up canvas: with main at 10, the
        /// effects get 11 and the icon canvas 12.
        /// </summary>
        public void SetData(int ingot)
        {
            ItemModel iteminfo = ItemManager.CreateImportantItem(ImportantItem.IngotTotal, ingot);
            //エフェクトの優先順の設定
            iconCanvas.sortingOrder = mainCanvas.sortingOrder + 2;
            foreach (var effect in iconEffects)
            {
                // Every effect object needs a Renderer for this lookup to return a component.
                effect.gameObject.GetComponent<Renderer>().sortingOrder = mainCanvas.sortingOrder + 1;
            }
            itemIcon.Init(iteminfo, true);
        }
    }
}
