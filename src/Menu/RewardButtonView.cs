namespace Marine.Menu
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// リワードボタンビュー
	/// </summary>
	public class RewardButtonView : MonoBehaviour
	{
		[SerializeField]
		private Text description = null;

		[SerializeField]
		private GameObject optionalImage = null;

		[SerializeField]
		private RectTransform itemBase = null;

		/// <summary>
		/// アイテムベースのトランスフォーム
		/// </summary>
		/// <value>The image base.</value>
		public RectTransform ItemBase { get { return itemBase; } }

		/// <summary>
		/// 説明文のテキスト
		/// </summary>
		/// <value>The description.</value>
		public Text Description { get { return description; } }

		/// <summary>
		/// オプションの画像を表示するか
		/// </summary>
		/// <param name="b">If set to <c>true</c> exist image.</param>
		public void SetOptionImage(bool b)
		{
			// The image is toggled with SetActive, so a hidden image also drops out of any layout.
			optionalImage.SetActive(b);
		}
	}
}
