/*
 * Shows a number as digit sprites: all children are hidden, then one image per decimal digit gets
 * the sprite for that digit and has its parent reactivated. For 305, images 0 to 2 get sprites 3,
 * 0 and 5.
 */
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    public class BattleDamageImage : MonoBehaviour
    {
        [SerializeField]
        private Image[] numberImageArray = null;

        [SerializeField]
        private Sprite[] numberSpriteArray = null;

        public void Show(int count)
        {
            foreach (var go in gameObject.Children())
            {
                go.gameObject.SetActive(false);
            }

            var countStr = count.ToString();

            for (int i = 0; i < countStr.Length; i++)
            {
                numberImageArray[i].transform.parent.gameObject.SetActive(true);

                var c = countStr[i];
                numberImageArray[i].sprite = numberSpriteArray[int.Parse(c.ToString())];
                numberImageArray[i].SetNativeSize();
            }
        }
    }
}
