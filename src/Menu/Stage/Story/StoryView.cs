/*
 * Exposes the title and body text labels of the story screen as read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Stage.Story
{
    public class StoryView : MonoBehaviour
    {
        [SerializeField]
        Text storyTitle;
        [SerializeField]
        Text storyContents;
        
        public Text StoryTitle
        {
            get { return storyTitle; }
        }

        public Text StoryContens
        {
            get { return storyContents; }
        }
    }
}
