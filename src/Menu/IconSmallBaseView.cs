using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// データ小アイコンベース.
	/// </summary>
	public class IconSmallBaseView : MonoBehaviour
	{
		[SerializeField]
		private Image icon;
		/// <summary>
		/// レアリティ.
		/// </summary>
		[SerializeField]
		private Text rarity;
		/// <summary>
		/// 名前.
		/// </summary>
		[SerializeField]
		private Text iconName;
        /// <summary>
        /// 効果テキスト.
        /// </summary>
		[SerializeField]
		private Text effectText;

		/// <summary>
		/// Shown when the icon is disabled; SetEnable inverts its flag.
		/// </summary>
		[SerializeField]
		private Image disablePlane;

		/// <summary>
		/// Rarity Background.
		/// </summary>
		[SerializeField]
		private Image backGround;

		/// <summary>
		/// アイコンのセット.
		/// </summary>
		public void SetIcon(Sprite icon)
		{
			this.icon.sprite = icon;
		}

		/// <summary>
		/// レアリティのセット.
		/// </summary>
		public void SetRarity(int rarity)
		{
			this.rarity.text = rarity.ToString();
		}

		/// <summary>
		/// Sets the color of the rarity background.
		/// </summary>
		public void SetRarityBackground(Sprite bg)
		{
			backGround.sprite = bg;
		}

		/// <summary>
		/// 名前のセット.
		/// </summary>
		public void SetName(string name)
		{
			iconName.text = name;
		}

	    public void SetEffectText(bool enable, string text = null)
	    {
	        effectText.gameObject.SetActive(enable);
	        // The text is set even when hidden, so disabling with no text also clears the old one.
	        effectText.text = text;
	    }

		/// <summary>
		/// Sets the enable.
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public void SetEnable(bool enable)
		{
			disablePlane.gameObject.SetActive(!enable);
		}
	}
}
