/*
 * Fills a large crew icon from a CrewModel. Init writes name, lock state, flag, position name and
 * assigned ship name into the view, wires a long press on the detail button to open the crew
 * detail popup, and loads the large sprite asynchronously. SetLockEvent separately binds the lock
 * button so it toggles the model's lock and redraws the lock sprite once the update completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu
{
    public class CrewIconLarge : IconLargeBase
    {
        protected override IconLargeBaseView BaseView { get { return view; } }

        [SerializeField]
        private CrewIconLargeView view = null;

        [SerializeField]
        private Popup.DetailCrewPopupPresenter detailPrefab;

        public void Init(CrewModel model, bool isMine)
        {
            view.SetName(model.Name);
            view.SetLock(model.IsLock);
            view.SetNationFlag(model.CountryFlagL);
            view.SetType(model.PositionName);
            // An empty ship name also hides the belong area (see SetBelongName).
            view.SetBelongName(model.GetAssignShipName());

            // Goes through IconLargeBase, which disposes any earlier long-press subscription
            // first, so re-running Init leaves one handler.
            this.SetDetailButtonEvent(() =>
            {
                Popup.DetailCrewPopupPresenter.Show(detailPrefab, model);
            });

            view.SetMine(isMine);

            model.LoadIconLarge(gameObject, sp =>
            {
                view.SetIcon(sp);              
            });
        }

        public void SetActiveBelongArea(bool active)
        {
            view.SetActiveBelongArea(active);
        }

        public void SetLockEvent(CrewModel model)
        {
            view.LockButton.OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    model.UpdateLock(() =>
                    {
                        // The sprite is redrawn only in the UpdateLock callback, after the model
                        // reports its new IsLock value.
                        view.SetLock(model.IsLock);
                    });
                });
        }
    }
}
