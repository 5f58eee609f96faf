/*
 * Scene controller for friend selection, registered under the name SallyFriend. It loads the
 * friend list once and then builds the presenter. When the presenter raises OnOK, it changes scene
 * and passes the chosen friend to the battle model.
 */
using VELBEVEX.Network;
using Marine.Battle;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Menu.Sally.Friend
{
	/// <summary>
	/// フレンド選択シーン
	/// </summary>
	public class SallyFriendManager : MenuSceneBase
	{
		[SerializeField]
		private SallyFriendPresenter friendPresenter;

		/// <summary>
		/// シーン名
		/// </summary>
		public override string SceneName { get { return "SallyFriend"; } }

		protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			// The friend list is fetched only on the first visit; later visits reuse the cached
			// list.
			if( SingletonClass<SallyModelManager>.Instance.IsLoadedFriendList == false ) {
				SingletonClass<SallyModelManager>.Instance.LoadFriendList( () => {
					friendPresenter.OnInitialize();
					loadCompletedEvent();
				}, ( ex ) => {
					// Errors not at the Others level fail the load at once. Others-level errors
					// first show a network error popup and fail after it is closed.
					if( ex.ErrorLevel != ErrorLevel.Others ) {
						errorEvent();
					} else {
						PopupWindowManager.NetworkError( ex.Message, () =>
						{
							errorEvent();
						} );
					}
				} );
			} else {
				friendPresenter.OnInitialize();
				loadCompletedEvent();
			}
		}
		protected override void OnLoadCompleted()
		{
			friendPresenter.OnLoadCompleted();

			Observable.FromEvent(
				h => friendPresenter.OnOK += h,
				h => friendPresenter.OnOK -= h )
			.Subscribe( _ => {

				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene( FriendModel.NextSceneName, null, null, false );

				SingletonClass<BattleModel>.Instance.SetSelectedFriendModel( SingletonClass<SallyModelManager>.Instance.FriendModel );
			} ).AddTo( friendPresenter );
		}
		protected override void OnChangeHeader()
		{
			MenuCommon.Instance.Header.ChangeTitle( VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.SallyFriend), false );
		}
	}
}
