/*
 * Menu scene for the collection chronology screen: it forwards the awake and initialize steps to
 * its presenter and sets the header title from the text table.
 */
using VELBEVEX.Text;

namespace Marine.Menu.Collection.Chronology
{
	public class CollectionChronologyManager : MenuSceneBase
	{
		public override string SceneName => "CollectionChronology";
		[UnityEngine.SerializeField]
		CollectionChronologyPresenter presenter = null;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			presenter.OnAwake();
			// Completion is reported as soon as the presenter's OnAwake returns, since that work
			// runs synchronously.
			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// The presenter receives the completion callback and decides when the scene counts as
			// initialized.
			presenter.OnInitialize(loadCompletedEvent);
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.CollectionChronology), false);
		}
	}
}
