/*
 * Shows why a tree part is not yet available. Show instantiates the prefab and fills its view,
 * then opens it as a popup window that destroys the instance on close. Finally it wires the view's
 * close button to that window.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX;
using Marine;

namespace Marine.Menu.Tree
{
    public class NotConditionPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private NotConditionPopupView view;

        /// <summary>
        /// Init runs before the window opens, so the content is already set when the popup first
        /// appears.
        /// </summary>
        public static void Show(NotConditionPopupPresenter prefab, TreePartsModel partsModel)
        {
            NotConditionPopupPresenter popup = Instantiate(prefab);
            popup.Init(partsModel);
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });
            popup.SetCloseObserver(() => window.Close());
        }

        /// <summary>
        /// The previous part is found through the country currently selected in TreeModel, not
        /// through partsModel itself.
        /// </summary>
        public void Init(TreePartsModel partsModel)
        {
            TreePartsModel previousModel = SingletonClass<TreeModel>.Instance.SelectedCountryModel.GetPreviousModel(partsModel);
            view.SetData(partsModel, previousModel);
        }

        public void SetCloseObserver(Action onClick)
        {
            view.CloseButton.OnClickAsObservable().Subscribe(_ => onClick());
        }
    }
}
