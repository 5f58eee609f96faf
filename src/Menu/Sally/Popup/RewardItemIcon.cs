using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Popup
{
    /// <summary>
    /// 評価報酬のアイコン. The complete image marks a reward whose conditions are all met.
    /// </summary>
    public class RewardItemIcon : ItemIcon
    {
        [SerializeField] private Image completeImage = null;

        public void SetCompleteImage(bool isComplete)
        {
            completeImage.gameObject.SetActive(isComplete);
        }
    }
}
