/*
 * Fills a skill board with a flagship skill, either the player's own ship's or a friend's, by
 * telling a SkillBoardView which layout to use and writing the skill's name, description and icon
 * into it. SetData and SetFriendData pick the no-skill or skill layout, then SetSkillData fills
 * the text and starts an icon load whose callback shows the sprite.
 */
namespace Marine.Menu.Sally
{
    using UnityEngine;

    // NOTE: モデルに関係なく「比較的」静的な処理の記述を想定したView。
    /// <summary> <para> UserTypeにより、表示方法を分けている。 </para> </summary>
    public class SkillBoard : MonoBehaviour
    {
        public SkillBoard()
        {
        }

        public enum UserType
        {
            None,
            Player,
            Friend
        }

        [SerializeField]
        private SkillBoardView view;
        /// <summary>
        /// Starts true and only SetFriendData sets it false, so it stays true while only SetData
        /// has been called.
        /// </summary>
        private bool isInit = true;

        public bool IsInit => isInit;

        public void SetData(ShipModel ship)
        {
            // A ship whose Id is 0 gets the no-skill layout, the same as a null ship.
            if (ship == null ||
                ship.Id == 0 ||
                ship.FlagshipSkill == null ||
                ship.FlagshipSkill.IsEmpty)
            {
                view.SetNoSkill(UserType.Player);
            }
            else
            {
                view.SetView(UserType.Player);
                SetSkillData(ship.FlagshipSkill, UserType.Player);
            }
        }

        public void SetFriendData(FriendModel friend)
        {
            isInit = false;
            if (friend == null ||
                friend.Flagship.FlagshipSkill == null ||
                friend.Flagship.FlagshipSkill.IsEmpty)
            {
                view.SetNoSkill(UserType.Friend);
            }
            else
            {
                view.SetView(UserType.Friend);
                SetSkillData(friend.Flagship.FlagshipSkill, UserType.Friend);
                // Runs only in the skill branch, so with no skill the friend icon keeps whatever
                // state it had.
                SetFriendIcon(friend.IsFriend);
            }
        }

        public void SetFriendIcon(bool isFriend)
        {
            view.SetNoFriendView(isFriend);
        }

        private void SetSkillData(SkillModel skill, UserType userType)
        {
            if (skill == null ||
                skill.IsEmpty)
            {
                // Blanks the text and hides the icon so nothing from a previously shown skill
                // remains.
                view.SetNoSkill(userType);
                view.SkillName.text = string.Empty;
                view.SkillDescription.text = string.Empty;
                view.SkillIcon.enabled = false;
                return;
            }
            view.SkillName.text = skill.Name;
            view.SkillDescription.text = skill.Description;
            // The icon stays hidden until LoadIcon calls back with a sprite, and the callback then
            // enables it and fades it in.
            view.SkillIcon.enabled = false;
            skill.LoadIcon(this.gameObject, (Sprite sp) =>
            {
                view.SkillIcon.enabled = true;
                IconUtility.FadeInIcon(view.SkillIcon);
                view.SkillIcon.sprite = sp;
            });
        }
    }
}
