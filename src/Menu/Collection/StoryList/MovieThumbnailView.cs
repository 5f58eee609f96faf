/*
 * Holds the widgets of one thumbnail item and applies the read gate. Unread stories show the
 * localized NoRelease text instead of their name. SetThumbnail leaves the image untouched for
 * unread stories, so the sprite the prefab already carries remains. SetSelectFrame shows or hides
 * the highlight object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.StoryList
{
    public class MovieThumbnailView : MonoBehaviour
    {
        [SerializeField]
        private Button       button;
        [SerializeField]
        private Text         label;
        [SerializeField]
        private Image        thumbnail;
        [SerializeField]
        private GameObject   selectFrame;

        public Button Button { get { return button; } }

        public void SetLabel(string text, bool isAlreadyRead)
        {
            if (isAlreadyRead)
            {
                label.text = text;
            }
            else
            {
                label.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Collection.NoRelease);
            }
        }

        public void SetThumbnail(Sprite sprite, bool isAlreadyRead)
        {
            if (isAlreadyRead)
            {
                thumbnail.sprite = sprite;
            }
        }

        public void SetSelectFrame(bool isSelect)
        {
            selectFrame.SetActive(isSelect);
        }
    }
}
