/*
 * Creates facility popups from prefabs. An info popup is chosen by facility type, and the
 * expansion-complete popup runs the caller's callback and destroys itself when its window closes.
 */
using System.Linq;
using DG.Tweening;
using VELBEVEX.Text;
using Marine.Menu.Home.Port.Expansion.Popup;
using MsgPack.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.Home.Port
{
    public class FacilityPopupPresenter : MonoBehaviour
    {
        [SerializeField] private FacilityInfomationPopupPresenterBase[] infomationPopupPrefabList;
        [SerializeField] private CompleteExpansionPresenter completeExpansion;

        public void OpenInfomationPopup(FacilityModel model)
        {
            // The model's Id is cast to a facility type and the first prefab listing it wins. With
            // no match, nothing opens.
            var presenter = infomationPopupPrefabList.FirstOrDefault(o => o.TypeList.Contains((FacilityModel.FacilityType)model.Id));
            if (presenter)
            {
                var presenterInstance = Instantiate(presenter);
                presenterInstance.Open(model);
            }
        }

        public void OpenExpansionCompletePopup(FacilityModel model, System.Action onClosed)
        {
            var popup = Instantiate<CompleteExpansionPresenter>(completeExpansion);
            // On close, onClosed runs first and the popup object is destroyed afterwards.
            var window = PopupWindowManager.Open(popup, () => {
                onClosed();
                Destroy(popup.gameObject);        // 後片付け
            });
            
            popup.Initialize(model, model.RebuildReleasedContentList, ()=> window.Close());
        }
    }
}
