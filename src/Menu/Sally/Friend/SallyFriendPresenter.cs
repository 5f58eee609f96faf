/*
 * Fills a scroll list with one button per friend plus one empty entry, and restores the saved
 * scroll position. Tapping an entry selects it and records its code; tapping the already-selected
 * entry saves the scroll position and raises OnOK.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Friend
{
	public class SallyFriendPresenter : MonoBehaviour
	{
		[SerializeField]
		private SallyFriendView view;
		[SerializeField]
		private RectTransform viewport;
		[SerializeField]
		private FriendAccountButton buttonPrefab;

		/// <summary>
		/// Starts as an empty delegate, so it can be invoked without a null check.
		/// </summary>
		public System.Action OnOK = () => { };

		ScrollAssistant<FriendAccountButton> scroll = new ScrollAssistant<FriendAccountButton>();

		public void OnInitialize()
		{
			view.SetDescription( SingletonClass<SallyModelManager>.Instance.FriendGetPoint,
								SingletonClass<SallyModelManager>.Instance.OthersGetPoint );
			CreateButtons();
			
			viewport.anchorMax = new Vector2( 1f, 1f );

			// The saved scroll position is applied one frame later, followed by CheckActive.
			this.DelayFrame( 1 ).Subscribe( _ => {
				view.Scroll.verticalNormalizedPosition = SingletonClass<SallyModelManager>.Instance.FriendListScroll;
				scroll.CheckActive();
			} );

		}

		public void OnLoadCompleted()
		{
			view.DecideButton.OnClickAsObservable().Subscribe( _ =>
				{
					SingletonClass<SallyModelManager>.Instance.FriendListScroll = view.Scroll.verticalNormalizedPosition;
					OnOK.Invoke();
				} );
		}

		public void CreateButtons()
		{
			SallyFriendModel[] friendList = SingletonClass<SallyModelManager>.Instance.FriendList.Values.ToArray();

			scroll.Init( view.Scroll, buttonPrefab, true );
			// One item more than the friend count; that last item is set empty.
			scroll.Add( friendList.Length + 1 );

			scroll.ForLoop( ( item, index ) => {
				if( index < friendList.Length ) {
					SallyFriendModel accountRivalModel = friendList[index];
					item.SetData( accountRivalModel );
					item.SetEnable( true );
				} else {
					item.SetEmpty();
					item.SetEnable( true );
				}
				// Focus is restored for the item whose code matches the saved FriendCode.
				item.SetFocus( SingletonClass<SallyModelManager>.Instance.FriendCode == item.Code );

				item.SetObserver( () => {
					// A first tap only selects the item and moves focus to it; a second tap on the
					// same item confirms.
					if( SingletonClass<SallyModelManager>.Instance.FriendCode == item.Code ) {
						SingletonClass<SallyModelManager>.Instance.FriendListScroll = view.Scroll.verticalNormalizedPosition;
						OnOK();
					} else {
						SingletonClass<SallyModelManager>.Instance.FriendCode = item.Code;
						foreach( FriendAccountButton account in scroll.Items ) {
							account.SetFocus( account == item );
						}
					}

				} );
			} );
		}

		private void OnDestroy()
		{
			scroll.Clear();
		}
	}
}
