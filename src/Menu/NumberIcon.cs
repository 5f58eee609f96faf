/*
 * Shows images[no] on numIcon; no must be a valid index into images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class NumberIcon : MonoBehaviour
    {

        [SerializeField] private Image numIcon;
        [SerializeField] private Sprite[] images;

        public void SetNo(int no)
        {
            numIcon.sprite = images[no];
        }
    }
}
