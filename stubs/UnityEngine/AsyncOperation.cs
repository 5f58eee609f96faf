// Stand-in for the engine's AsyncOperation (UnityEngine): progress and completion of a background job
// (scene load, resource load, web request); completion is seen at a frame boundary.

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;

		public bool isDone { get { return m_Done; } }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete()
		{
			if (m_Done) return;
			progress = 1f;
			m_Done = true;
		}
	}
}
