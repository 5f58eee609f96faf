/*
 * Creates the PvP result popup from a prefab, fills it for one of three appearances, and opens it
 * through PopupWindowManager. The Top and Next appearances reuse the banner and description
 * fields, and ChangeRank hands the rank name to the view's rank display. The popup object is
 * destroyed by the window's close callback, and the close button both closes the window and then
 * runs the optional onClose callback.
 */
using System;
using UnityEngine;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.Popup
{
    public class PvPResultPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private PvPResultPopupView view;
        public static void Create(PvPResultPopupPresenter prefab, Marine.Menu.PvP.PvPResultModel model, AppearanceType appearanceType, Action onClose = null)
        {
            var popup = Instantiate(prefab);
            // No default branch: an AppearanceType outside these three cases opens the popup with
            // the prefab's contents untouched.
            switch (appearanceType)
            {
                case AppearanceType.Top:
                    popup.SetResultTopView(popup, model);
                    break;
                case AppearanceType.ChangeRank:
                    popup.SetRankView(popup, model);
                    break;
                case AppearanceType.Next:
                    popup.SetNextEventView(popup, model);
                    break;
            }

            // The close callback owns the instance's lifetime: the popup GameObject is destroyed
            // only when the window closes.
            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });

            popup.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                window.Close();
                // onClose is optional, so it runs only when a callback was passed, and always
                // after window.Close.
                if (onClose != null)
                {
                    onClose();
                }
            });
        }

        public enum AppearanceType
        {
            Top,
            ChangeRank,
            Next
        }

        public void SetResultTopView(PvPResultPopupPresenter instance, Marine.Menu.PvP.PvPResultModel model)
        {
            // A zero duration hides the banner at once, so the placeholder never shows while the
            // texture loads; the callback then fades it in over 0.2 seconds.
            instance.view.Banner.CrossFadeAlpha(0, 0, false);

            model.LoadBanner((tex) =>
            {
                instance.view.Banner.texture = tex;
                instance.view.Banner.CrossFadeAlpha(1, 0.2f, false);
            });

            instance.view.Description.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.HomeResultTop), model.Ranking);
        }

        public void SetRankView(PvPResultPopupPresenter instance, Marine.Menu.PvP.PvPResultModel model)
        {
            // Any state other than Up is shown as not up, so no separate case exists for unchanged
            // or down ranks.
            var isUp = model.ChangeRankState == Marine.Menu.PvP.PvPResultModel.RankState.Up;
            instance.view.SetRankAppearance(isUp, model.ChangeRankName);
        }

        public void SetNextEventView(PvPResultPopupPresenter instance, Marine.Menu.PvP.PvPResultModel model)
        {
            instance.view.Banner.CrossFadeAlpha(0, 0, false);

            model.LoadBanner((tex) =>
            {
                instance.view.Banner.texture = tex;
                instance.view.Banner.CrossFadeAlpha(1, 0.2f, false);
            });

            // The next event's period comes from TimeManager as one string built from its start
            // and end times, and it fills the HomeResultNext format.
            var longDurationString = SingletonClass<TimeManager>.Instance.GetLongDurationString(model.NextStartTime, model.NextEndTime);
            instance.view.Description.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.HomeResultNext), longDurationString);
        }
    }
}
