/*
 * Shows a confirmation before a gacha draw. Show clones the prefab and opens it through
 * PopupWindowManager with a callback that destroys the clone. It then initializes the clone so
 * that No closes the window. Init adds a cost board for the package's material and quantity and
 * writes the material's name into the question.
 */
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaConfirmPopup : PopupPresenterBase
    {
        [SerializeField]
        private Text askText;
        [SerializeField]
        private Button yesButton;
        [SerializeField]
        private Button noButton;
        [SerializeField]
        private Transform costBoardParent;
        [SerializeField]
        private CostBoard costBoardPrefab;

        public static void Show(GachaConfirmPopup prefab, GachaPackageModel model, System.Action onYes)
        {
            GachaConfirmPopup popup = Instantiate(prefab);
            PopupWindow window = PopupWindowManager.Open(popup, () => {
                Destroy(popup.gameObject);
            });

            // Init runs after Open, so the window variable the No callback captures is already
            // assigned.
            popup.Init(model, onYes, () => {
                window.Close();
            });
        }

        public void Init(GachaPackageModel model, System.Action onYes, System.Action onNo)
        {
            ItemModel item = model.GetMaterial();

            CostBoard costBoard = Instantiate(this.costBoardPrefab, this.costBoardParent, false);
            costBoard.Setup(item, model.CostQuantity);

            this.askText.text = $"{item.Name}を消費してサルベージします\nよろしいですか？";

            // Both buttons pass a 0.5-second guard to their click streams.
            var ys = 0.5f; //Yesボタン誤タップ防止時間
            var ns = 0.5f; //Noボタン誤タップ防止時間
            this.yesButton.OnClickAsObservableWithTime(ys).Subscribe(_ => { onYes(); });
            this.noButton.OnClickAsObservableWithTime(ns).Subscribe(_ => { onNo(); });
        }
    }
}
