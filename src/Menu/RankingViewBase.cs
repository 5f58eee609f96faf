/*
 * Exposes the tab container and the scroll rect; ranking presenters pass Scroll to their
 * ScrollAssistant.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class RankingViewBase : MonoBehaviour
    {

        [SerializeField] private RectTransform tabBase;
        public RectTransform TabBase { get { return tabBase; } }

        [SerializeField] private ScrollRect scroll;
        public ScrollRect Scroll { get { return scroll; } }
    }
}
