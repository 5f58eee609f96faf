using UnityEngine;

namespace Marine.Menu.Fleet
{
    /// <summary>
    /// 一覧に使うボタン
    /// </summary>
    public class CommonSelectButton : ScrollItemBase
	{
		#region SerializeField
		/// <summary> View </summary>
		[SerializeField]	protected	CommonSelectButtonView	view;
		#endregion

		#region private
		/// <summary>
		/// Changed only through SetFocus, and only when a button image exists.
		/// </summary>
		bool isFocus = false; //選ばれているか
		#endregion

		#region Public method

		#region ItemBase
		/// <summary>
		/// すべてリセットしてフォーカスを外す
		/// </summary>
		public override	void ResetFocus() {SetFocus( false );}
		/// <summary>
		/// フォーカスを当てる
		/// </summary>
		/// <param name="bForcus">is Forcus</param>
		public override	void SetFocus( bool bForcus )
		{
            // With no image the call does nothing at all, and isFocus keeps its old value.
            if (view.ButtonImage == null) return;
			isFocus = bForcus;

            view.ButtonImage.sprite = isFocus ? view.OnSprite : view.OffSprite;
        }

		/// <summary>
		/// フォーカスを取る
		/// </summary>
		/// <returns>is Forcus</returns>
		public bool	GetFocus() { return isFocus; }
		#endregion

		/// <summary>
		/// ボタンの画像を設定し、ラベルを非表示にする
		/// </summary>
		/// <param name="sprite">(Sprite)button image.</param>
		public void	SetButtonImage( Sprite sprite )
		{
			// The label is hidden because the sprite is meant to carry the button's meaning.
			view.ButtonImage.sprite = sprite;
			view.Label.gameObject.SetActive( false );
		}
		/// <summary>
		/// ボタンにつけるタイトルの設定
		/// </summary>
		/// <param name="label">(string) button label.</param>
		public void	SetLabel( string label ) { view.Label.text = label; }
		#endregion
    }
}
