/*
 * Fills the reward-receipt popup from a purchased-pass model: remaining count out of the maximum,
 * a last-receipt notice, the ingot amount, and a title chosen by pass Id. Closing just calls
 * closeEvent.
 */
using UnityEngine;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.PurchasePass
{
    public class ReceivePassRewardPresenter : PopupPresenterBase
    {
        [SerializeField] private ReceivePassRewardView view;

        public void Init(PurchasedPassModel model, System.Action closeEvent)
        {

            view.SetReceiveCount(model.RestCount, model.MaxCount);
            view.SetLastReceiveInfo(model.RestCount, model.RestDate, (PassType)model.Id);
            view.SetData(model.GetIngot);

            //タイトル
            switch ((PassType)model.Id)
            {
                case PassType.RegularPass:
                    {
                        view.ShowRegularTitle();
                        break;
                    }
                case PassType.GoldPass:
                    {
                        view.ShowGoldTitle();
                        break;
                    }
                // An unknown Id raises a critical error popup, and the title images stay
                // unchanged.
                default:
                    {
                        PopupWindowManager.ErrorCritical("存在しないパスタイプが選択されています");
                        break;
                    }
            }
            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                closeEvent();
            });
        }
    }
}
