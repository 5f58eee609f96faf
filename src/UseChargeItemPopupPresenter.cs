/*
 * Presenter for a confirmation popup about spending a charge item. It has two entry paths. Setup
 * fills the title, message, icons and counts from an ItemModel and a required count. Initialize
 * sets only the stock and cost numbers and the icon, and leaves the title and message untouched.
 * Both paths subscribe Yes and No to caller callbacks and never close the popup themselves.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;
namespace Marine
{
    public class UseChargeItemPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private UseChargeItemPopupView view;


        public void Setup(string title, string message, ItemModel ownedItem , int requiredCount ,System.Action OnOKPushed , System.Action OnCancelPushed)
        {

            view.ShowInfo(title,message,ownedItem,requiredCount);
            
            // Setup passes 1 to the click observable, while Initialize uses the default argument.
            view.YesButton.OnClickAsObservableWithTime(1).Subscribe(_=> {
                OnOKPushed();
            });
            view.NoButton.OnClickAsObservableWithTime(1).Subscribe(_=> {
                OnCancelPushed();
            });

            
        }

        public void Initialize(System.Action decisionEvent, System.Action canselEvent, int stock, int cost, Sprite iconImage) 
        {
           

            // Numbers are written as plain integers, e.g. stock 12 shows "12".
            view.Stock.text = string.Format("{0}",stock);
            view.Cost.text = string.Format("{0}", cost);
            view.SetIcon(iconImage);
            
            view.NoButton.OnClickAsObservableWithTime().Subscribe(_=> {
                canselEvent();
            });
           
            view.YesButton.OnClickAsObservableWithTime().Subscribe(_=> {
                decisionEvent();
            });

        }

    }
}
