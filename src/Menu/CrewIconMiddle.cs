/*
 * Binds a CrewModel to a middle-sized crew icon built on IconMiddleBase. Init handles a null model
 * by showing the empty state and skipping every field update, but still clears the disable panel,
 * filter data and focus before handing off to SetDetailButton. SetDetailButton chooses how the
 * crew detail popup opens: by tap, by long press, or not at all. After the popup closes, name and
 * lock are redrawn from the model and the close callback registered through SetOnDetailClose runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class CrewIconMiddle : IconMiddleBase
    {
        [SerializeField]
        private CrewIconMiddleView view = null;

        [SerializeField]
        private Popup.DetailCrewPopupPresenter detailPrefab = null;


        protected override IconMiddleBaseView BaseView { get { return view; } }

        public void Init(CrewModel model, DetailButtonMode detailButtonMode = DetailButtonMode.LongPress)
        {
            // The empty state is set first so a null model shows the blank slot; the block below
            // runs only for a real model.
            SetEmpty(model == null);

            if (model != null)
            {
                view.SetName(model.Name);
                view.SetRarity(model.Rarity, model.Rarity, model.RarityResource.IconMiddleBlank);
                view.SetRarityBg(model.RarityResource.IconMiddleBg);
                view.SetRarityFrame(model.RarityResource.IconMiddleFrame);
                view.SetLock(model.IsLock);
                view.SetNationFlag(model.CountryFlagM);
                view.SetTypeImage(model.PositionIcon);
                view.SetActiveBelongArea(model.IsBelong);
                view.SetCapabilityAlways(model.Capability);
                view.SetActiveLockArea(model.IsMine);

                // For crews not owned by the player the belong area is hidden again, overriding
                // the IsBelong value set above, just as the lock area was hidden through IsMine.
                if (!model.IsMine)
                {
                    view.SetActiveBelongArea(false);
                }

                // The sprite arrives asynchronously; the view starts its fade before the sprite is
                // assigned.
                model.LoadIconMiddle(gameObject, sp =>
                {
                    view.FadeIn();
                    view.SetIcon(sp);                  
                });

                view.SetDisablePanel(false);
                view.SetSkillList(model.SkillModels);
            }

            // Runs for null and non-null models alike, so after Init the icon is enabled,
            // unfocused and has no filter data.
            SetDisablePanel(false);
            view.ResetFilterData();
            SetFocus(false);

            // The mode defaults to LongPress; for a null model SetDetailButton wires nothing.
            SetDetailButton(model, detailButtonMode);   
        }

        public void SetDetailButton(CrewModel model,DetailButtonMode mode)
        {
            if(model != null)
            {
                switch (mode)
                {
                    case DetailButtonMode.None:
                        break;

                    // Press opens the popup on a normal click through SetObserver.
                    case DetailButtonMode.Press:
                        SetObserver(() =>
                        {
                            Popup.DetailCrewPopupPresenter.Show(detailPrefab, model, () =>
                            {
                                // Redraws name and lock from the model after the popup closes,
                                // then runs the callback set through SetOnDetailClose.
                                this.view.SetName(model.Name);
                                this.view.SetLock(model.IsLock);
                                this.OnDetailClose();
                            });
                        });
                        break;

                    // LongPress goes through SetLongPressObserver, which disposes the previous
                    // long-press subscription before adding this one.
                    case DetailButtonMode.LongPress:
                        SetLongPressObserver(() =>
                        {
                            Popup.DetailCrewPopupPresenter.Show(detailPrefab, model, () =>
                            {
                                this.view.SetName(model.Name);
                                this.view.SetLock(model.IsLock);
                                this.OnDetailClose();
                            });
                        });
                        break;
                }
            }          
        }
    }
}
