using UnityEngine;
using UnityEngine.UI;

using Marine.Menu.Sally.Formation;

using UniRx;
using UniRx.Triggers;

using VELBEVEX.Text;
using Debug = LH.Logger.Debug;
using VELBEVEX.Network;
using Marine.Menu.Popup;
using Marine.Menu.Edit;
using Marine.Menu.Sally;
using Marine.Menu.Tutorial;
using Marine.Menu.Edit.Skill;
using Marine.Menu.Edit.Resize;
using Marine.Menu.Ship;
using VELBEVEX;
using Marine.Menu.Help;
using Marine.Menu.Encyclopedia;
using Marine.Menu.Gacha;
using LH.Audio;

namespace Marine.Menu.Fleet.Formation
{
	public class FleetFormationPresenter : FormationBasePresenter
	{
		/// <summary>
		/// 次のシーンへ遷移
		/// </summary>
		public override void GotoNextScene()
		{
			// Opens fleet editing behind a loading transition.
			SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit", null, null, false, TransitionType.Loading);
		}
	}
}
