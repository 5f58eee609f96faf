// Stand-in for the engine's Behaviour (UnityEngine): a component that can be enabled and disabled
// (OnEnable/OnDisable follow).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_EnabledSelf = true;

		public bool enabled
		{
			get { return m_EnabledSelf; }
			set
			{
				if (m_EnabledSelf == value) return;
				m_EnabledSelf = value;
				Lifecycle.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_EnabledSelf && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
