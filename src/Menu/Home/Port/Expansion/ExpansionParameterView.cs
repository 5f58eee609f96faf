/*
 * Draws one row of the expansion result list in one of three styles, each held in a CanvasGroup: a
 * parameter increase, a time reduction or a released content. Each setup call sets the three
 * alphas so that one style is fully visible and the other two are transparent, while all objects
 * stay active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Marine.Menu.Home.Port.Expansion
{
    public class ExpansionParameterView : MonoBehaviour
    {
        [SerializeField]
        CanvasGroup parameterUpGroup = null;

        [SerializeField]
        CanvasGroup timeShortenGroup = null;

        [SerializeField]
        CanvasGroup contentReleaseGroup = null;

        [SerializeField]
        Text parameterNameText = null;

        [SerializeField]
        Text parameterColonText = null;

        [SerializeField]
        Image vipIconImage = null;

        [SerializeField]
        Text parameterAfterValueText = null;

        [SerializeField]
        Text timeShortenNameText = null;

        [SerializeField]
        Text timeShortenAfterValueText = null;

        [SerializeField]
        Text diffValueText = null;

        [SerializeField]
        Text releaseMessageText = null;

        [SerializeField]
        GameObject[] lines = null;

        /// <summary>
        /// The label is fixed text, and the value shows afterLv followed by its difference from
        /// beforeLv, so afterLv 4 and beforeLv 3 give "4(+1)"; the VIP icon is always hidden on the
        /// level row.
        /// </summary>
        public void SetupAsLv(int afterLv, int beforeLv, bool isBGColorBlack = false)
        {
            parameterUpGroup.alpha = 1.0f;
            timeShortenGroup.alpha = 0;
            contentReleaseGroup.alpha = 0.0f;
            vipIconImage.enabled = false;
            parameterNameText.text = "施設Lv";
            parameterAfterValueText.text = string.Format("{0}(+{1})", afterLv, (afterLv - beforeLv));
        }

        public void Setup(FacilityModel.ReleaseContent releaseContent, bool isBGColorBlack = false)
        {
            // The content type chooses the style; any other type reaches default and leaves the
            // alphas and texts as they were.
            switch (releaseContent.Type)
            {
                case FacilityModel.ReleaseContentType.RaiseLimit:
                    parameterUpGroup.alpha = 1.0f;
                    timeShortenGroup.alpha = 0;
                    contentReleaseGroup.alpha = 0.0f;
                    // Only a raised limit shows the VIP icon, driven by IsVip; a limit going from
                    // 20 to 25 shows "25(+5)".
                    vipIconImage.enabled = releaseContent.IsVip;
                    parameterNameText.text = releaseContent.Name;
                    var diff = releaseContent.AfterPoint - releaseContent.CurrentPoint;
                    parameterAfterValueText.text = string.Format("{0}(+{1})", releaseContent.AfterPoint, diff);
                    break;
                case FacilityModel.ReleaseContentType.SpeedUp:
                    parameterUpGroup.alpha = 0.0f;
                    timeShortenGroup.alpha = 1.0f;
                    contentReleaseGroup.alpha = 0.0f;
                    timeShortenNameText.text = releaseContent.Name;
                    // AfterPoint is read as seconds and shown in TimeSpan's default format, so 480
                    // gives "00:08:00".
                    timeShortenAfterValueText.text = TimeSpan.FromSeconds(releaseContent.AfterPoint).ToString();
                    // span is current minus after, so a shorter time gives a positive span; 600 to
                    // 480 s gives 120 s, and TimeSpan text then follows the literal "-" without a
                    // sign of its own.
                    var span = releaseContent.CurrentPoint - releaseContent.AfterPoint;
                    diffValueText.text = string.Format("(-{0})", TimeSpan.FromSeconds(span).ToString());
                    break;
                // Unlock, Open and Item share the release style, which shows only the content's
                // name.
                case FacilityModel.ReleaseContentType.Unlock:
                case FacilityModel.ReleaseContentType.Open:
                case FacilityModel.ReleaseContentType.Item:
                    parameterUpGroup.alpha = 0.0f;
                    timeShortenGroup.alpha = 0.0f;
                    contentReleaseGroup.alpha = 1.0f;
                    releaseMessageText.text = releaseContent.Name;
                    break;
                default:
                    break;
            }
        }

        public void SetFontColorWhite()
        {
            // Names and the colon take MenuConfig's default color, and the values take its
            // highlight color.
            parameterNameText.color = MenuConfig.DefaultColor;
            parameterColonText.color = MenuConfig.DefaultColor;
            parameterAfterValueText.color = MenuConfig.HighColor;
            timeShortenNameText.color = MenuConfig.DefaultColor;
            timeShortenAfterValueText.color = MenuConfig.HighColor;
            releaseMessageText.color = MenuConfig.DefaultColor;
        }

        public void DisableLine()
        {
            // Every object in lines is deactivated; calling gameObject on a GameObject returns the
            // object itself.
            foreach (var line in lines)
            {
                line.gameObject.SetActive(false);
            }
        }
    }
}
