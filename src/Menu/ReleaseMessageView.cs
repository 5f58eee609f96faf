/*
 * Fills one text label with a localized unlock message and exposes the animator that plays it.
 * Each Set method overwrites the label, so the last call before the animation starts is the one
 * shown. Town, tree rarity and difficulty messages are each built by formatting a localized
 * template with the given values.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;


namespace Marine.Menu
{
    public class ReleaseMessageView : MonoBehaviour
    {
        [SerializeField]
        Text message;
        [SerializeField]
        Animator anime;

        public Animator Anime
        {
            get { return anime; }
        }

        public void SetTownMessage(int townId)
        {
            // Looks up the town's country resource by id and inserts its Name into the town
            // template.
            string name = GameManager.Instance.BasicAssets.GetCountryResource(townId).Name;
            message.text = string.Format(TextManager.Get(VELBEVEX.Text.Sally.TownName), name);
        }

        public void SetTreeMessage(int rarity)
        {
            message.text = string.Format(TextManager.Get(VELBEVEX.Text.Tree.TreeRarity), rarity);
        }

        public void SetDifficultyMessage(string seaName, Menu.Stage.Sea.AreaDifficulty difficulty)
        {
            // Stays empty for any difficulty other than Hard or VeryHard, so the template then
            // receives an empty difficulty name.
            var difficultyName = string.Empty;
            switch (difficulty)
            {
            case Menu.Stage.Sea.AreaDifficulty.Hard:
                difficultyName = TextManager.Get(VELBEVEX.Text.Stage.Hard);
                break;
            case Menu.Stage.Sea.AreaDifficulty.VeryHard:
                difficultyName = TextManager.Get(VELBEVEX.Text.Stage.VeryHard);
                break;
            }
            message.text = string.Format(TextManager.Get(VELBEVEX.Text.Stage.ReleaseDifficultyMessage), seaName, difficultyName);
        }
    }
}
