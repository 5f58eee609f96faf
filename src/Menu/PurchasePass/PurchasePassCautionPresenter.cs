/*
 * Fills the caution popup shown when a pass is still held: remaining days, remaining receipt count
 * out of the maximum, and a title picked by the held pass's Id. It then forwards the close button
 * to the caller.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassCautionPresenter : PopupPresenterBase
    {
        [SerializeField] private PurchasePassCautionView view;

        public void Init(PassModel.PlayerData.PurchasedPassData data, Action closeEvent)
        {
            view.SetLimit(data.RestDate);
            view.SetReceiveCount(data.RestCount, data.MaxCount);

            //タイトル
            switch ((PassType)data.Id)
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
                // An unknown Id is logged and falls back to the regular pass title, so the popup
                // still shows a heading.
                default:
                    {
                        Debug.LogError("存在しないPassId: " + data.Id);
                        view.ShowRegularTitle();
                        break;
                    }
            }

            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                if (closeEvent != null)
                {
                    closeEvent();
                }
            });
        }
    }
}
