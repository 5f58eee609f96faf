// Stand-in for the engine's Scene and LoadSceneMode (UnityEngine.SceneManagement): a handle to a loaded scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }

		internal SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }

		public int handle { get { return m_Handle; } }
		public string name { get { return Data?.Name; } }
		public string path { get { return Data == null ? "" : "Assets/Scenes/" + Data.Name + ".unity"; } }
		public int buildIndex { get { return Data == null ? -1 : SceneManager.BuildIndex(Data.Name); } }
		public bool isLoaded { get { return Data != null && Data.Loaded; } }
		public bool IsValid() { return Data != null; }
		public int rootCount { get { return GetRootGameObjects().Length; } }

		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return GameObject.s_All.Where(g => g.m_SceneHandle == h && g.m_Transform.m_Parent == null && !g.m_Destroyed).ToArray();
		}
		public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }

		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public override bool Equals(object o) { return o is Scene s && s.m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
	}
}
