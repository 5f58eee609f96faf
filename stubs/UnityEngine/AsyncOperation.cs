// Stand-in for the engine's AsyncOperation (UnityEngine): progress and completion of a background job
// (scene load, resource load, web request); completion is seen at a frame boundary.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		Action<AsyncOperation> m_Completed;

		public bool isDone { get { return m_Done; } }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add { if (m_Done) value(this); else m_Completed += value; }
			remove { m_Completed -= value; }
		}

		internal void Complete()
		{
			if (m_Done) return;
			progress = 1f;
			m_Done = true;
			var c = m_Completed; m_Completed = null;
			c?.Invoke(this);
		}
	}
}
