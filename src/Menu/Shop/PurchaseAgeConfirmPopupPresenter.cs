/*
 * Opens an age confirmation popup before a purchase and reports whether the player confirmed or
 * cancelled. Create instantiates the prefab and opens it through the popup window manager. It then
 * gives Init callbacks that close that window before calling the caller's handlers; when the
 * window's completion runs, the instance is destroyed. Init fills the view. On OK it checks the
 * entered birth date and sends it through a new purchase model. On success it shows a completion
 * popup, and the success path runs only after that popup completes.
 */
using System;
using UniRx;
using UnityEngine;
using MsgPack;
using MsgPack.Serialization;
using VELBEVEX.Text;

namespace Marine.Menu.Shop
{
    public class PurchaseAgeConfirmPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private PurchaseAgeConfirmPopupView view;

        /// <summary>
        /// PurchaseAgeConfirmPopupPresenter を生成して開く.
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="onInputSucceeded">年齢確認成功後に呼ばれるコールバック</param>
        /// <param name="onCanceled">年齢確認キャンセルで閉じる時に呼ばれるコールバック</param>
        public static void Create(PurchaseAgeConfirmPopupPresenter prefab, string tryToBuyItemName, Action onInputSucceeded, Action onCanceled)
        {
            //ポップアップのプレハブを生成したコピーを作り、参照を継承
            PurchaseAgeConfirmPopupPresenter popup = Instantiate(prefab);

            // Disables the back button for this popup, leaving the OK and cancel buttons wired in
            // Init as its exits.
            popup.SetBackButtonDisable(true);

            //コールバック関数をセットし、生成したポップアップのインスタンスを渡して、ポップアップを表示、ウィンドウを生成
            PopupWindow window = PopupWindowManager.Open(
                presenter: popup,
                completedEvent:
                () => {
                    // Runs once the window completes; only the instantiated copy is destroyed,
                    // never the prefab.
                    UnityEngine.Object.Destroy(popup.gameObject);
                    popup = null;
                }
            );

            // Init is called after Open so these callbacks can capture window. Each one closes the
            // window first, then calls the caller's handler.
            popup.Init(
                tryToBuyItemName: tryToBuyItemName,
                onInputSucceeded: () =>
            {
                window.Close();
                onInputSucceeded();
            },
                onCanceled: () =>
            {
                window.Close();
                onCanceled();
            }
            );
        }

        public void Init(string tryToBuyItemName, Action onInputSucceeded, Action onCanceled)
        {
            view.Setup(tryToBuyItemName);

            view.OKButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // Invalid input shows an error and leaves the popup open, so the user can correct
                // the date and press OK again.
                if (view.IsDateOfBirthValid())
                {
                    var dateOfBirth = view.DateOfBirth;
                    var purchaseModel = new PurchaseModel();
                    purchaseModel.SendPurchaseConfirmRequest(dateOfBirth, () =>
                    {
                        //年齢確認に成功し
                        //生年月日が保存されたのでコールバックを呼ぶ
                        var title = "年齢確認";
                        var message = "年齢確認完了しました";
                        // The age popup stays open under this message; it closes, and the caller
                        // is told, only when this message popup completes.
                        PopupWindowManager.Open(title, message, () =>
                        {
                            onInputSucceeded();
                        });
                    });
                }
                else
                {
                    var message = "入力した値が適切ではありません";
                    PopupWindowManager.Error(message);
                }
            });

            view.CancelButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onCanceled());
        }
    }
}
