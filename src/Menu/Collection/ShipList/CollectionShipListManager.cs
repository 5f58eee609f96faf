/*
 * Scene entry for the ship collection list. On awake it has the presenter wire the page buttons
 * and reports completion at once. On initialize it passes the completion callback on, so it fires
 * only after the list has loaded and been built. The header shows the collection-ship title.
 */
namespace Marine.Menu.Collection.ShipList
{
	using VELBEVEX.Text;
	using UnityEngine;

	/// <summary>
	/// コレクションメニューの艦船一覧を管理するマネージャークラス
	/// </summary>
	public class CollectionShipListManager : MenuSceneBase
	{
		[SerializeField]
		private CollectionShipListPresenter listPresenter;

		public override string SceneName { get { return "CollectionShipList"; } }

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			this.listPresenter.OnAwake();
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			this.listPresenter.OnInitialize(loadCompletedEvent);
		}

		protected override void OnChangeHeader()
		{
			MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.CollectionShip));
		}

		/// <summary>
		/// ロード完了通知
		/// </summary>
		protected override void OnLoadCompleted()
		{
		}
	}
}
