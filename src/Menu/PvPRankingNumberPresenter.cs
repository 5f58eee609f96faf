/*
 * Passes a rank number to its PvPRankingNumberView, which picks image digits or plain text.
 */
using UnityEngine;

namespace Marine.Menu
{
    public class PvPRankingNumberPresenter : MonoBehaviour
    {
        [SerializeField]
        private PvPRankingNumberView view = null;

        public void Init(int num)
        {
            view.SetNumber(num);
        }
    }
}
