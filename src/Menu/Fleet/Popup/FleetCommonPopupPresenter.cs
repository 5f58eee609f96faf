/*
 * Popup whose only behaviour is its close button. SetCloseObserver adds a click subscription that
 * runs the given action, and each call adds another one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using Marine;

namespace Marine.Menu.Fleet.Popup
{
	public class FleetCommonPopupPresenter :PopupPresenterBase
	{
		[SerializeField]
		Button closeButton;
		
		public void SetCloseObserver(System.Action onClick)
		{
			closeButton.OnClickAsObservable().Subscribe( x => {
				
				onClick();			
			});
		}
	}
}
