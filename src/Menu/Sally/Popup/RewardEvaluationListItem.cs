using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Popup
{
    /// <summary>
    /// 評価条件の1行: the condition text and whether it has been met.
    /// </summary>
    public class RewardEvaluationListItem : MonoBehaviour
    {
        [SerializeField] private Text label = null;
        [SerializeField] private GameObject doneMark = null;

        public void SetLabel(string text)
        {
            label.text = text;
        }

        public void SetDone(bool isDone)
        {
            doneMark.SetActive(isDone);
        }
    }
}
