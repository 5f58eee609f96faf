/*
 * Scene controller for the event selection screen. On awake it loads the event list and reports
 * success or failure to the scene loader. On initialize the presenter builds its cards, and the
 * scene's completion is signaled before the card scale and fade are applied. After loading
 * completes the presenter attaches its swipe input, and the header shows the event selection
 * title.
 */
namespace Marine.Menu.Sally
{
	using VELBEVEX.Text;

	public class EventSelectManager : MenuSceneBase
	{
		public override string SceneName { get { return "EventSelect"; } }

		[UnityEngine.SerializeField] EventSelectPresenter eventSelectPresenter;

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			SingletonClass<EventModelManager>.Instance.LoadEvent(() =>
			{
				loadCompletedEvent();
			}, () =>
			{
				errorEvent();
			});
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			eventSelectPresenter.OnInitialize(()=> {
				loadCompletedEvent();
				eventSelectPresenter.SetSwipeAnimation();
			});
		}

		protected override void OnLoadCompleted()
		{
			eventSelectPresenter.OnLoadCompleted();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.EventSelect), false);
		}
	}
}
