/*
 * Shows a skill board in one of several states. SetNoSkill hides the skill icon, greys the icon
 * base, blanks the name and description, and chooses the no-skill message by user type. SetView
 * clears that message, turns the base white and picks the board sprite by user type.
 * SetNoFriendView shows the no-friend icon and enables the base and gradation when isFriend is
 * false, and hides all three when it is true. The text and image components are also exposed
 * read-only.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Sally
{
	public class SkillBoardView : MonoBehaviour
	{
		[SerializeField]
		private Image boardImage;

		[SerializeField]
		private Text noSkillText;

		[SerializeField]
		private Text skillName;

		[SerializeField]
		private Text skillDescription;

		[SerializeField]
		private Image skillIconBase;

		[SerializeField]
		private Image skillIcon;

		[SerializeField]
		private VerticalGradation gradation;

		[SerializeField]
		private GameObject noFriendIcon;

		/// <summary>
		/// Index 0 is used by SetNoSkill; SetView indexes by the UserType value, so the array needs
		/// an entry for every such value.
		/// </summary>
		[SerializeField]
		private Sprite[] boardSp;

		public Image BoardImage
		{
			get {
				return this.boardImage;
			}
		}

		public Text NoSkillText
		{
			get {
				return this.noSkillText;
			}
		}

		public Text SkillName
		{
			get {
				return this.skillName;
			}
		}

		public Text SkillDescription
		{
			get {
				return this.skillDescription;
			}
		}

		public Image SkillIconBase
		{
			get {
				return this.skillIconBase;
			}
		}

		public Image SkillIcon
		{
			get {
				return this.skillIcon;
			}
		}

		public void SetNoSkill(SkillBoard.UserType userType)
		{
			this.skillIcon.enabled = false;
			this.noFriendIcon.SetActive(false);
			this.skillIconBase.color = Color.gray;
			this.boardImage.sprite = this.boardSp[0];
			// Player gets the flagship message; every other user type gets the friend-ship
			// message.
			this.noSkillText.text = ((userType != SkillBoard.UserType.Player) ? TextManager.Get(VELBEVEX.Text.Sally.NoFriendShipSkill) : TextManager.Get(VELBEVEX.Text.Sally.NoFlagShipSkill));
			this.skillName.text = string.Empty;
			this.skillDescription.text = string.Empty;
		}

		public void SetView(SkillBoard.UserType userType)
		{
			this.noSkillText.text = string.Empty;
			this.skillIconBase.color = Color.white;
			// Enum GetHashCode yields the underlying int, so a user type with value 1 selects
			// boardSp[1].
			this.boardImage.sprite = this.boardSp[userType.GetHashCode()];
		}

		public void SetNoFriendView(bool isFriend)
		{
			this.noFriendIcon.SetActive(!isFriend);
			this.skillIconBase.enabled = !isFriend;
			this.gradation.enabled = !isFriend;
		}
	}
}
