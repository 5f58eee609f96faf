/*
 * Scene entry for the shop top screen. On awake it readies the presenter and reports completion at
 * once. On initialize it loads the shop list from the server and only then initializes the
 * presenter, so the presenter reads a filled ShopModel.
 */
using UnityEngine;

namespace Marine.Menu.Shop
{
	public class ShopManager : MenuSceneBase
	{
		/// <summary>
		/// ショッププレゼンター
		/// </summary>
		[SerializeField]
		private ShopTopPresenter topPresenter = default;

		/// <summary>
		/// シーン名
		/// </summary>
		public override string SceneName { get { return "Shop"; } }

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="loadCompletedEvent">初期化が完了したら実行するイベント</param>
		/// <param name="errorEvent">エラーが発生した場合に実行するイベント</param>
		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			topPresenter.OnAwake();
			loadCompletedEvent();
		}

		/// <summary>
		/// 初期化（サーバー通信を挟む場合はこちらに書く）
		/// </summary>
		/// <param name="loadCompletedEvent">初期化が完了したら実行するイベント</param>
		/// <param name="errorEvent">エラーが発生した場合に実行するイベント</param>
		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// The presenter initialization and load completion wait for the shop list to arrive.
			SingletonClass<ShopModel>.Instance.LoadShopList(
			() => 
			{
				topPresenter.OnInitialize();
				loadCompletedEvent();

			},
			ex =>
			{
				// Errors of any other level go straight to errorEvent. Level Others first shows a
				// network-error popup and reports the error only after it is dismissed.
				if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
				{
					errorEvent();
				}
				else
				{
					PopupWindowManager.NetworkError(ex.Message, () =>
					{
						errorEvent();
					});
				}
			});
		}

		/// <summary>
		/// ヘッダーを変更する
		/// </summary>
		protected override void OnChangeHeader()
		{
			MenuCommon.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.ShopTop), false);
		}
	}
}
