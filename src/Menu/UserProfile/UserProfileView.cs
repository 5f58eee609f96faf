/*
 * Shows a UserProfileModel on the profile screen and exposes its buttons and input fields to the
 * presenter, which subscribes to them. SetData writes each text, sprite and the experience gauge
 * in one pass. Only the user icon arrives later, through the loader's callback.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.UserProfile
{
    public class UserProfileView : MonoBehaviour
    {
        [SerializeField]
        private Image userIcon;
        [SerializeField]
        private Text grade;

        [SerializeField]
        private Image gradeIcon;
        [SerializeField]
        private Text lv;
        [SerializeField]
        private Button changeIconButton;
        [SerializeField]
        private Text exp;
        [SerializeField]
        private Slider expGuage;

        [SerializeField]
        private Text userID;
        [SerializeField]
        private Button idCopyButton;
        [SerializeField]
        private Button nameEditButton;

        [SerializeField]
        private Button commentEditButton;

        [SerializeField]
        private PvpInfo pvp;
        [SerializeField]
        private GvgInfo gvg;

        [SerializeField]
        private InputField nameInputField;
        [SerializeField]
        private InputField descriptionInputField;

        public Button ChangeIconButton
        {
            get
            {
                return this.changeIconButton;
            }
        }

        public Button IDCopyButton
        {
            get
            {
                return this.idCopyButton;
            }
        }

        public Button NameEditButton
        {
            get
            {
                return this.nameEditButton;
            }
        }

        public Button DescriptionEditButton
        {
            get
            {
                return this.commentEditButton;
            }
        }

        public InputField NameInputField
        {
            get
            {
                return this.nameInputField;
            }
        }

        public InputField DescriptionInputField
        {
            get
            {
                return this.descriptionInputField;
            }
        }

        /// <summary>
        /// Must run after the model's data is loaded, since GradeName and GradeIcon read the
        /// model's grade resource.
        /// </summary>
        public void SetData(UserProfileModel model)
        {
            // The sprite is set whenever the loader's callback fires, which may be after the rest
            // of SetData has finished.
            model.LoadIcon(base.gameObject, delegate (Sprite sp) {
                this.userIcon.sprite = sp;
            });
            this.NameInputField.text = model.Name;
            this.grade.text = model.GradeName;
            this.gradeIcon.sprite = model.GradeIcon;
            this.lv.text = model.Level.ToString();
            this.exp.text = string.Format("{0}/{1}", model.CurrentExp, model.MaxExp);
            // The gauge is CurrentExp / MaxExp computed as floats, so 30/120 gives 0.25. A MaxExp
            // of 0, as in the offline profile, shows an empty gauge instead of dividing by zero.
            if (model.MaxExp != 0)
            {
                this.expGuage.value = (float)model.CurrentExp / (float)model.MaxExp;
            }
            else
            {
                this.expGuage.value = 0f;
            }
            this.descriptionInputField.text = model.Description;
            this.userID.text = model.Code;
            this.pvp.Rank.text = model.PvpInfo.RankName;
            // A ranking of 0 is shown as "-" through GetStringOrEmpty, while the win count is
            // shown as is, including 0.
            this.pvp.Ranking.text = string.Format(TextManager.Get(VELBEVEX.Text.UserProfile.PvpCurrentRanking), this.GetStringOrEmpty(model.PvpInfo.Ranking));
            this.pvp.WinCount.text = string.Format(TextManager.Get(VELBEVEX.Text.UserProfile.PvpWinCount), model.PvpInfo.MaxConsecutiveWinCount);
            this.gvg.GuildName.text = model.GuildInfo.Name;
            this.gvg.Ranking.text = string.Format(TextManager.Get(VELBEVEX.Text.UserProfile.GvgCurrentRanking), 999);
            this.gvg.MaxRanking.text = string.Format(TextManager.Get(VELBEVEX.Text.UserProfile.GvgMaxRanking), 999);
            this.gvg.MVPCount.text = string.Format(TextManager.Get(VELBEVEX.Text.UserProfile.GvgMvpCount), 999);
        }

        /// <summary>
        /// Returns "-" for 0 and the decimal number otherwise, so negative values are still printed
        /// as numbers.
        /// </summary>
        public string GetStringOrEmpty(int no)
        {
            if (no == 0)
            {
                return "-";
            }
            return no.ToString();
        }
    }
}
