using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// 説明用データ
	/// </summary>
	public class HelpDataView : MonoBehaviour
	{
		#region シリアライズ変数

		/// <summary>
		/// 見出し
		/// </summary>
		[SerializeField]
		private Text title;
		/// <summary>
		/// 画像
		/// </summary>
		[SerializeField]
		private Image image;
		/// <summary>
		/// 説明文
		/// </summary>
		[SerializeField]
		private Text text;
		/// <summary>
		/// 余白用オブジェクト
		/// </summary>
		[SerializeField]
		private GameObject space;

		#endregion

		#region プロパティ

		/// <summary>
		/// 見出し
		/// </summary>
		public Text Title
		{
			get
			{
				return this.title;
			}
		}

		/// <summary>
		/// 画像
		/// </summary>
		public Image Image
		{
			get
			{
				return this.image;
			}
		}

		/// <summary>
		/// 説明文
		/// </summary>
		public Text Text
		{
			get
			{
				return this.text;
			}
		}

		#endregion

		#region 処理関数

		/// <summary>
		/// データを設定する
		/// </summary>
		/// <param name="data">設定するデータ</param>
		public void SetData(HelpData.Contents data)
		{
			// 見出しを設定
			this.title.text = data.Title;
			// 説明文を設定
			this.text.text = data.Text;
			// 画像を設定
			if(data.Image == null)
			{
				// With no image the Image object is hidden but still moved to the parent below, so
				// it keeps its place in the layout.
				this.image.gameObject.SetActive(false);
			}
			else
			{
				this.image.sprite = data.Image;
				// SetNativeSize sizes the image to the sprite, so images of different sizes keep
				// their proportions.
				this.image.SetNativeSize();
			}

			// 親オブジェクトを移動
			var parent = this.transform.parent;
			// The children are moved up to the list parent in this order, title, image, text,
			// space, which sets their order on screen; reordering these lines reorders the layout.
			this.title.transform.SetParent(parent, false);
			this.image.transform.SetParent(parent, false);
			this.text.transform.SetParent(parent, false);
			this.space.transform.SetParent(parent, false);

			// 不要オブジェクトを破棄
			Destroy(this.gameObject);
		}

		#endregion
	}
}
