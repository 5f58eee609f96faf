/*
 * Sizes one log entry to its text. After the string is assigned, the text's preferred height is
 * copied to this rect, the text rect and the LayoutElement's minimum height, so a parent layout
 * gives the entry room for all its lines.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    public class BattleLogController : MonoBehaviour
    {
        [SerializeField]
        private Text logText = null;

        public void Setup(string text)
        {
            logText.text = text;

            var layoutElement = GetComponent<LayoutElement>();
            var rt = GetComponent<RectTransform>();
            var textRt = logText.GetComponent<RectTransform>();

            var preferredHeight = logText.preferredHeight;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, preferredHeight);
            textRt.sizeDelta = new Vector2(textRt.sizeDelta.x, preferredHeight);
            layoutElement.minHeight = preferredHeight;
        }
    }
}
