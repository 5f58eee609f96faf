/*
 * Wraps a button together with its image and label. Callers can change the label text and color,
 * the image tint and material, and whether the button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Stage
{
    public class TransColorButton : MonoBehaviour
    {
        [SerializeField]
        Button button;
        [SerializeField]
        Image buttonImage;
        [SerializeField]
        Text buttonName;

        public Button Button
        {
            get { return button; }
        }
        /// <summary>ボタン名をセット</summary>
        public void SetButtonName(string name)
        {
            buttonName.text = name;
        }

        /// <summary>ボタンをアクティブに変更</summary>
        public void SetEnable(bool b)
        {
            button.interactable = b;
        }

        public void ChangeMaterial(Material material)
        {
            buttonImage.material = material;
        }

        /// <summary>
        /// Affects only the label's text color; ChangeImageColor tints the image instead.
        /// </summary>
        public void ChangeColor(Color color)
        {
            buttonName.color = color;
        }

        public void ChangeImageColor(Color color)
        {
            buttonImage.color = color;
        }
    }
}
