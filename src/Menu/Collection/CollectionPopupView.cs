/*
 * Exposes the popup's four collection buttons and its close button, assigned in the Unity
 * inspector, as read-only properties that CollectionPopupPresenter subscribes to.
 */
using UnityEngine;

using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.Collection
{
    public class CollectionPopupView : MonoBehaviour
    {
        /// <summary>
        /// These stay null unless set in the inspector.
        /// </summary>
        [SerializeField]
        private Button shipCollection = null;

        [SerializeField]
        private Button crewCollection = null;

        [SerializeField]
        private Button storyCollection = null;

        [SerializeField]
        private Button chronologyCollection = null;

        [SerializeField]
        private Button closeButton = null;

        public Button ShipCollection { get { return this.shipCollection; } }
        public Button CrewCollection { get { return this.crewCollection; } }
        public Button StoryCollection { get { return this.storyCollection; } }
        public Button ChronologyCollection { get { return this.chronologyCollection; } }
        public Button CloseButton { get { return this.closeButton; } }
    }
}
