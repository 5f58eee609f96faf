using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu
{
	/// <summary>
	/// The parts shared by all menu screens, held by the MenuCommon scene: the boards the screens
	/// open on and the back button.
	/// </summary>
	public class MenuCommon : SingletonMonoBehaviour<MenuCommon>
	{
		/// <summary>
		/// Indexed by CommonBoardType.
		/// </summary>
		[SerializeField] private CommonBoard[] boards;
		[SerializeField] private Button backButton;
		[SerializeField] private MenuHeaderPresenter header;

		private Action backEvent;

		/// <summary>
		/// Points the boards at the menu's UI camera and sends both the back button and the
		/// device back key to backEvent.
		/// </summary>
		public void Initialize(Camera cameraUI, Action backEvent)
		{
			this.backEvent = backEvent;
			foreach (var board in boards)
			{
				board.SetCamera(cameraUI);
			}
			backButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				if (this.backEvent != null)
				{
					this.backEvent();
				}
			});
			BackButtonManager.SetBackMenu();
		}

		/// <summary>
		/// The header over every menu screen (title, player data).
		/// </summary>
		public MenuHeaderPresenter Header { get { return header; } }

		public CommonBoard GetBoard(CommonBoardType type)
		{
			return boards[(int)type];
		}

		/// <summary>
		/// Applies the settings of the screen that becomes active.
		/// </summary>
		public void SetCommonElement(CommonElement element)
		{
			header.Setting(element.headerState, element.hasTopButton);
			backButton.gameObject.SetActive(element.hasBackButton);
		}
	}
}
