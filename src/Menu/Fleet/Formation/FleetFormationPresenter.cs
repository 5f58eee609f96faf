/*
 * Formation presenter that keeps the FormationBasePresenter behaviour and changes only the next
 * step, a loading transition to the "FleetEdit" scene with null for the two extra arguments.
 */
using UnityEngine;
using UnityEngine.UI;

using Marine.Menu.Sally.Formation;

using UniRx;
using UniRx.Triggers;

using VELBEVEX.Text;
using VELBEVEX.Network;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using VELBEVEX;
using Marine.Menu.Gacha;

namespace Marine.Menu.Fleet.Formation
{
	public class FleetFormationPresenter : FormationBasePresenter
	{
		/// <summary>
		/// 次のシーンへ遷移
		/// </summary>
		public override void GotoNextScene()
		{
			SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit", null, null, false, TransitionType.Loading);
		}
	}
}
