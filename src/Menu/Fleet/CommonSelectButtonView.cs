using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
    /// <summary>
    /// Holds the sprites for the focused and unfocused states that CommonSelectButton swaps between
    /// on the button image.
    /// </summary>
    public class CommonSelectButtonView : MonoBehaviour
    {

		/// <summary> (Image) ボタンのバック画像 </summary>
		[SerializeField]
		private Image buttonImage;
		public Image ButtonImage { get { return this.buttonImage; } }

		/// <summary> (Text) ボタンのラベル </summary>
		[SerializeField]
		private Text label;
		public Text Label { get { return this.label; } }

		/// <summary> (Sprite) フォーカス時のボタン画像 </summary>
		[SerializeField]
		private Sprite onSprite;
		public Sprite OnSprite { get { return this.onSprite; } }

		/// <summary> (Sprite) 非フォーカス時のボタン画像 </summary>
		[SerializeField]
		private Sprite offSprite;
		public Sprite OffSprite { get { return this.offSprite; } }
	}
}
