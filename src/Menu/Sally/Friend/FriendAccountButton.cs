using System;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Sally.Friend
{
	/// <summary>
	/// One row of the support list on the sally friend screen: a player whose flagship supports
	/// the sortie, or the empty row at the end for a sortie without support.
	/// </summary>
	public class FriendAccountButton : ScrollItemBase
	{
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Text userName;
		[SerializeField]
		private Text userLevel;
		[SerializeField]
		private Text lastLoginDay;
		[SerializeField]
		private Transform iconLayer;
		[SerializeField]
		private ShipIconMini iconPrefab;
		/// <summary>フレンドの印 (フレンド以外は非表示)</summary>
		[SerializeField]
		private GameObject friendLabel;
		/// <summary>アカウント情報の表示 (空の行では非表示)</summary>
		[SerializeField]
		private GameObject accountLayer;
		/// <summary>支援なしの表示</summary>
		[SerializeField]
		private GameObject emptyLayer;
		[SerializeField]
		private GameObject selectedFrame;

		private ShipIconMini shipIcon;

		/// <summary>
		/// The friend code of the row; the empty row has the empty string, the code of a sortie
		/// without support.
		/// </summary>
		public string Code { get; private set; }

		public void SetData( SallyFriendModel model )
		{
			Code = model.FriendCode;
			accountLayer.SetActive( true );
			emptyLayer.SetActive( false );
			friendLabel.SetActive( model.IsFriend );

			model.LoadIcon( gameObject, sp => {
				IconUtility.FadeInIcon( icon );
				icon.sprite = sp;
			} );
			userName.text = model.Name;
			userLevel.text = model.Level.ToString();

			// Shows only the largest unit of the time since the last login, as the friend list does.
			TimeSpan span = SingletonClass<TimeManager>.Instance.GetCurrentDateTime() - TimeManager.GetUnixDateTime( model.LoginTime );
			if( span.Days > 0 ) {
				lastLoginDay.text = string.Format( TextManager.Get( VELBEVEX.Text.Friend.LoginDays ), span.Days );
			} else if( span.Hours > 0 ) {
				lastLoginDay.text = string.Format( TextManager.Get( VELBEVEX.Text.Friend.LoginHours ), span.Hours );
			} else {
				lastLoginDay.text = string.Format( TextManager.Get( VELBEVEX.Text.Friend.LoginMinutes ), span.Minutes );
			}

			// The flagship icon is made once and filled again when the row is reused.
			if( shipIcon == null ) {
				shipIcon = Instantiate( iconPrefab, iconLayer, false );
			}
			shipIcon.Init( model.Flagship );
		}

		public void SetEmpty()
		{
			Code = string.Empty;
			accountLayer.SetActive( false );
			emptyLayer.SetActive( true );
		}

		public override void SetFocus( bool bForcus )
		{
			selectedFrame.SetActive( bForcus );
		}

		public override void SetEnable( bool bEnable )
		{
			Button.interactable = bEnable;
		}
	}
}
