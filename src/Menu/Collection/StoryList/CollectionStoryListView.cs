/*
 * Exposes the story list screen's widgets to the presenter and fills its texts from the localized
 * text table. The title formats the release and total counts into the MovieTitle text. SetNoneText
 * toggles the empty-list message and rewrites its text on every call, whether the message is shown
 * or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.StoryList
{
    public class CollectionStoryListView : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect scroll;

        [SerializeField]
        private Text noneText;

        [SerializeField]
        private Text title;

        [SerializeField]
        private CommonButton playButton;

        public ScrollRect Scroll { get { return scroll; } }
        public CommonButton PlayButton { get { return playButton; } }

        public void SetTitleLabel(int release, int total)
        {
            System.Enum textId = VELBEVEX.Text.Collection.MovieTitle;

            title.text = string.Format(VELBEVEX.Text.TextManager.Get(textId), release, total);
        }

        public void SetNoneText(bool isNone)
        {
            noneText.gameObject.SetActive(isNone);

            System.Enum textId = VELBEVEX.Text.Collection.NoMovieList;
            noneText.text = VELBEVEX.Text.TextManager.Get(textId);
        }
    }
}
