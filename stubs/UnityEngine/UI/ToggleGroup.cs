// Stand-in for the engine's ToggleGroup (UnityEngine.UI): of the toggles whose group it is, at most one is on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		private IEnumerable<Toggle> Members()
		{
			return FindObjectsOfType<Toggle>().Where(t => t.group == this);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in Members().ToArray())
				if (t != toggle && t.isOn) t.isOn = false;
		}

		public bool AnyTogglesOn() { return Members().Any(t => t.isOn); }

		internal bool AnyTogglesOn(Toggle except) { return Members().Any(t => t != except && t.isOn); }
	}
}
