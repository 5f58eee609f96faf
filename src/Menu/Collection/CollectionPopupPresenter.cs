/*
 * Wires the collection popup: the ship, crew, story and chronology buttons each switch the menu to
 * a named scene, and the close button runs the callback given to Init.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.Collection
{
    public class CollectionPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private CollectionPopupView view = null;

        public void Init(System.Action closeEvent)
        {
            SetJumpButton(view.ShipCollection, "CollectionShipList");
            SetJumpButton(view.CrewCollection, "CollectionCrewList");
            SetJumpButton(view.StoryCollection, "CollectionStoryList");
            SetJumpButton(view.ChronologyCollection, "CollectionChronology");

            view.CloseButton.OnClickAsObservableWithTime()
                .Subscribe(x =>
                {
                    // The null check lets Init be called without a close callback.
                    if (closeEvent != null) closeEvent();
                });
        }

        /// <summary>
        /// Each click calls ChangeScene with the scene name captured here.
        /// </summary>
        public void SetJumpButton(Button button, string name)
        {
            button.OnClickAsObservableWithTime()
                .Subscribe(x => 
                {
                    MenuManager.Instance.ChangeScene(name, null, null, false);
                });
        }
    }
}
