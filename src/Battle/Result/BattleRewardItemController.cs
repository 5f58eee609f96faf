/*
 * Shows one reward icon: ItemIcon plus a quantity label and an Animator. Initialize must run
 * before ShowStart, ShowLoop or IsComplete, because it fetches the Animator they use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VELBEVEX;
using Marine.Menu;

namespace Marine.Battle.Result
{
    public class BattleRewardItemController : ItemIcon
    {
        [SerializeField]
        [Header("アイテム個数のテキスト")]
        Text itemCountText;

        Animator animator;

        bool isRare;


        /// <summary>
        /// True once layer 0 is in the Loop state, meaning the start animation has finished.
        /// </summary>
        public bool IsComplete()
        {
            int hash = Animator.StringToHash("Loop");

            return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == hash;
        }

        public void Initialize(ItemModel itemModel)
        {
            base.Init(itemModel, false);

            // A quantity of 3 shows "×3".
            itemCountText.text = string.Format("×{0}", itemModel.Quantity);

            isRare = false;

            animator = GetComponent<Animator>();
        }


        public void ShowStart()
        {
            gameObject.SetActive(true);
            animator.SetTrigger("Start");

        }

        public void ShowLoop()
        {
            gameObject.SetActive(true);
            animator.Play("Loop");
        }

    }
}
