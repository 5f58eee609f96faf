/*
 * Lights as many star images as there are true flags in the rank array. For example, {true, false,
 * true} shows the first two stars and hides the rest.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace Marine.Menu.Stage {
    /// <summary>
    /// 海域・エリア遷移時のボタンのランク制御
    /// </summary>
    public class RankStar : MonoBehaviour {
        [SerializeField]
        private Image[] rankStar = null;

        /// <summary>
        /// ランクの制御
        /// </summary>
        public void SetRankStar(bool[] rank) {

            int trueCount = rank.Count(b => b);

            for (int i = 0; i < rankStar.Length; i++) {
                // The position of the true flags is ignored; only their count matters.
                rankStar[i].gameObject.SetActive(i < trueCount);
            }
        }
    }
}
