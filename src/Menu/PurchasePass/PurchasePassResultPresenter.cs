/*
 * Fills the post-purchase popup with the ingot count stored in the model and a title for the pass
 * type. On close, if the player data says the VIP rank went up, the rank-up display runs first and
 * the caller's close event fires after it finishes. Otherwise the close event fires right away.
 */
using UnityEngine;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.PurchasePass
{
    public class PurchasePassResultPresenter : PopupPresenterBase
    {
        [SerializeField] private PurchasePassResultView view;
        [SerializeField] private VipRankup vipRankup;

        public void Init(PassType type, System.Action closeEvent)
        {
            view.SetData(SingletonClass<PassModel>.Instance.PurchasedGetIngot);
            switch (type)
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
                // An unknown type raises a critical error popup and leaves both titles as they
                // were.
                default:
                    {
                        PopupWindowManager.ErrorCritical("存在しないパスタイプが選択されています");
                        break;
                    }
            }
            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                //vipのランクアップしているかの判定
                PassModel.PlayerData player = SingletonClass<PassModel>.Instance.Player;
                if (player.IsRankup)
                {
                    vipRankup.Init(player.VipRank, player.IconId, () =>
                    {
                        closeEvent();
                    });
                }
                else
                {
                    closeEvent();
                }


            });
        }
    }
}
