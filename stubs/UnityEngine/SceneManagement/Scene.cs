// Stand-in for the engine's Scene and LoadSceneMode (UnityEngine.SceneManagement): a handle to a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }

		internal SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }

		public string name { get { return Data?.Name; } }
		public bool isLoaded { get { return Data != null && Data.Loaded; } }

		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return GameObject.s_All.Where(g => g.m_SceneHandle == h && g.m_Transform.m_Parent == null && !g.m_Destroyed).ToArray();
		}
	}
}
