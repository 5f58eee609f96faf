/*
 * Fills a bonus popup. It sets the title to the gacha name plus a fixed suffix, clones the present
 * template once per item into itemParent and hides the template. It calls onClose when the close
 * button is clicked. An empty models array leaves only the hidden template.
 */
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaBonusPopup : PopupPresenterBase
    {
        [SerializeField]
        private Transform itemParent;
        [SerializeField]
        private PresentIcon present;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Text title;

        public void Init(string gachaName, ItemModel[] models, System.Action onClose)
        {
            this.title.text = gachaName + "おまけ受け取り";

            // コピー
            for (int i = 0; i < models.Length; i++)
            {
                PresentIcon icon = Instantiate(present, this.itemParent, false);
                icon.Init(models[i], false);
            }

            // コピー元を非表示に
            present.gameObject.SetActive(false);

            // 完了時イベント
            this.closeButton.OnClickAsObservableWithTime().Subscribe(_ => {
                onClose();
            });

            // コピー元を非表示に
            this.present.gameObject.SetActive(false);
        }
    }
}
