/*
 * Exposes the friend list scroll and decide button. It also fills the description from a localized
 * format string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Friend
{
	#region 座標やUI部品など自動づけするスクリプト
	public class SallyFriendView : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect scroll;
		[SerializeField]
		private Text description;
		[SerializeField]
		private CommonButton decideButton;

		public ScrollRect Scroll { get { return scroll; } }
		public CommonButton DecideButton { get { return decideButton; } }

		public void SetDescription( int friendPt, int notFriendPt )
		{
			// The friend points fill {0} and the non-friend points fill {1} of the localized
			// template.
			description.text = String.Format( VELBEVEX.Text.TextManager.Get( VELBEVEX.Text.Sally.FriendPointDescription ), friendPt, notFriendPt );
		}

	}
	#endregion
}
