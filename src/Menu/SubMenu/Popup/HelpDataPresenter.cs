using UnityEngine;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// 説明用データ
	/// </summary>
	public class HelpDataPresenter : MonoBehaviour
	{
		#region シリアライズ変数

		/// <summary>
		/// 制御対象のView
		/// </summary>
		[SerializeField]
		private HelpDataView view = null;

		#endregion

		#region 処理関数

		/// <summary>
		/// データを適応する
		/// </summary>
		/// <param name="data">適応するデータ</param>
		public void Initialize(HelpData.Contents data)
		{
			// SetData destroys the view's own object, so this view reference must not be used
			// after the call.
			this.view.SetData(data);
		}

		#endregion
	}
}
