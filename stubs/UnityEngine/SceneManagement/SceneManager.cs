// Stand-in for the engine's SceneManager (UnityEngine.SceneManagement). Scene files are not here: the host
// registers which root components a scene holds (stand-in-only RegisterScene); loading (at the next frame
// start) creates those roots and fills their serialized engine-object fields as a scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal sealed class SceneData { public int Handle; public string Name; public bool Loaded; }

		static readonly Dictionary<string, Type[][]> s_Table = new Dictionary<string, Type[][]>();
		static readonly List<SceneData> s_Scenes = new List<SceneData>();
		static readonly List<Action> s_Pending = new List<Action>();
		static int s_NextHandle = 2;
		internal const int DontDestroyHandle = -1;
		internal static int s_ActiveHandle = 1;

		static SceneManager()
		{
			s_Scenes.Add(new SceneData { Handle = 1, Name = "Untitled", Loaded = true });
			s_Scenes.Add(new SceneData { Handle = DontDestroyHandle, Name = "DontDestroyOnLoad", Loaded = true });
		}

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		// stand-in only: the scene `name` holds one GameObject per root type, each with that component (a Camera
		// root is the scene's main camera)
		public static void RegisterScene(string name, params Type[] roots)
		{
			RegisterScene(name, (roots ?? Type.EmptyTypes).Select(t => new[] { t }).ToArray());
		}

		// stand-in only: the scene `name` holds one GameObject per array, with those components on it
		public static void RegisterScene(string name, params Type[][] objects)
		{
			s_Table[name] = objects ?? new Type[0][];
		}

		// stand-in only: an object of the scene being loaded as its file would give it, with component T, filled
		// as the scene's roots are (for the arrays of objects that the scene table hands its roots); once the
		// scene's sceneLoaded handlers have run, it goes under the object that holds it (SceneFiller.Place)
		public static T NewSceneObject<T>(string name) where T : Component
		{
			var go = SceneFiller.NewObject(name, false);
			if (s_Loading != null) { go.m_Transform.SetTreeScene(s_Loading.Handle, false); s_Made.Add(go); }
			var c = go.GetComponent<T>();
			return c;
		}

		static SceneData s_Loading;
		static readonly List<GameObject> s_Made = new List<GameObject>();

		internal static SceneData Find(int handle) { return s_Scenes.FirstOrDefault(s => s.Handle == handle); }
		static string Short(string name) { int i = name.LastIndexOf('/'); name = i >= 0 ? name.Substring(i + 1) : name; return name.EndsWith(".unity") ? name.Substring(0, name.Length - 6) : name; }

		public static Scene GetActiveScene() { return new Scene(s_ActiveHandle); }
		public static Scene GetSceneByName(string name)
		{
			var d = s_Scenes.LastOrDefault(s => s.Loaded && s.Handle != DontDestroyHandle && s.Name == Short(name));
			return new Scene(d?.Handle ?? 0);
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			Queue(sceneName, mode, op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var d = scene.Data;
			if (d == null || !d.Loaded || d.Handle == DontDestroyHandle) { Debug.LogError("Scene to unload is invalid"); return null; }
			var op = new AsyncOperation();
			s_Pending.Add(() => { Unload(d); op.Complete(); });
			return op;
		}

		static void Queue(string sceneName, LoadSceneMode mode, AsyncOperation op)
		{
			string name = Short(sceneName);
			if (op != null) op.progress = 0.9f;
			Action load = null;
			load = () =>
			{
				if (op != null && !op.allowSceneActivation) { s_Pending.Add(load); return; }
				var scene = Load(name, mode);
				op?.Complete();
				s_Loading = scene.Data;
				try { sceneLoaded?.Invoke(scene, mode); }
				finally { s_Loading = null; SceneFiller.Place(s_Made, GameObject.s_All.Where(g => g.m_SceneHandle == scene.Data.Handle).ToArray()); s_Made.Clear(); }
			};
			s_Pending.Add(load);
		}

		// runs the scene loads and unloads asked for since the last frame (called by EngineLoop.Tick)
		internal static void ProcessPending()
		{
			var work = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (var a in work) a();
		}

		static void Unload(SceneData d)
		{
			if (!d.Loaded) return;
			foreach (var go in new Scene(d.Handle).GetRootGameObjects()) go.DestroyNow();
			d.Loaded = false;
			s_Scenes.Remove(d);
			if (s_ActiveHandle == d.Handle)
			{
				var next = s_Scenes.FirstOrDefault(s => s.Loaded && s.Handle != DontDestroyHandle);
				if (next != null) s_ActiveHandle = next.Handle;
			}
			sceneUnloaded?.Invoke(new Scene(d.Handle));
		}

		static Scene Load(string name, LoadSceneMode mode)
		{
			if (!s_Table.TryGetValue(name, out var roots))
			{
				Debug.LogWarning("Scene '" + name + "' has no registered roots; it loads empty.");
				roots = new Type[0][];
			}
			var old = GetActiveScene();
			if (mode == LoadSceneMode.Single)
				foreach (var s in s_Scenes.Where(s => s.Loaded && s.Handle != DontDestroyHandle).ToArray()) Unload(s);
			var data = new SceneData { Handle = s_NextHandle++, Name = name, Loaded = true };
			s_Scenes.Add(data);
			int keepActive = s_ActiveHandle;
			s_ActiveHandle = data.Handle;
			var created = new List<GameObject>();
			try
			{
				foreach (var types in roots)
				{
					var go = SceneFiller.NewObject(types[0].Name, false);
					go.m_ActiveSelf = false;
					// a Camera root is the scene's "Main Camera", tagged as such, as a new scene has it
					if (types.Contains(typeof(Camera))) { go.name = "Main Camera"; go.tag = "MainCamera"; }
					foreach (var t in types)
					{
						var c = go.GetComponent(t) ?? go.AddComponent(t);
						if (c != null) SceneFiller.Fill(c);
					}
					created.Add(go);
				}
			}
			finally
			{
				if (mode == LoadSceneMode.Additive && Find(keepActive) != null) s_ActiveHandle = keepActive;
			}
			foreach (var go in created) if (!go.m_Destroyed) go.SetActive(true);
			if (mode == LoadSceneMode.Single)
			{
			}
			return new Scene(data.Handle);
		}

		internal static void MoveToDontDestroy(GameObject root)
		{
			if (root.m_IsAsset) return;
			root.m_Transform.SetTreeScene(DontDestroyHandle, false);
		}
	}
}
