/*
 * Scene class for "FleetShipEdit". It forwards each lifecycle step to FleetShipEditPresenter and
 * calls loadCompletedEvent right after the presenter returns. The header title is set from
 * localized text.
 */
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Edit
{
/// <summary>
/// 艦隊-艦船編集
/// </summary>
public class FleetShipEditManager : MenuSceneBase
{
	public override string SceneName { get {return "FleetShipEdit"; } }

	[UnityEngine.SerializeField]
	FleetShipEditPresenter shipEditPresenter;
	
	/// <summary>Awake処理</summary>
	/// <param name="loadCompletedEvent">ロード完了時のコールバック</param>
	protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
	{
		// Arriving from one of these five scenes calls IgnoreSort before OnAwake, so the presenter
		// gets that setting before it sets up; arriving from any other scene skips it.
		if(
			MenuManager.PreviousMenu.SceneName == "FleetEdit" ||
			MenuManager.PreviousMenu.SceneName == "FleetAutoShip" ||
			MenuManager.PreviousMenu.SceneName == "FleetCrewSelect" ||
			MenuManager.PreviousMenu.SceneName == "FleetPartsSelect" ||
			MenuManager.PreviousMenu.SceneName == "EnhanceShipLevelUp"
		)
		{
			this.shipEditPresenter.IgnoreSort();
		}
		this.shipEditPresenter.OnAwake();
		// Completion is reported synchronously, so the next lifecycle step starts as soon as the
		// presenter's OnAwake finishes.
		loadCompletedEvent();
	}

	/// <summary>初期化</summary>
	protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
	{
		this.shipEditPresenter.OnInitialize();
		loadCompletedEvent();
	}

	/// <summary>ロード完了後処理</summary>
	protected override void OnLoadCompleted()
	{
		this.shipEditPresenter.OnLoadCompleted();
	}

    protected override void OnChangeHeader()
    {
         // The second argument is false in this call.
         SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetShipEdit), false);
    }
}
}
