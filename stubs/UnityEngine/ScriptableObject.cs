// Stand-in for the engine's ScriptableObject (UnityEngine): data object; CreateInstance runs Awake and
// OnEnable, Destroy runs OnDisable and OnDestroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal static readonly List<ScriptableObject> s_All = new List<ScriptableObject>();

		public ScriptableObject() { }

		// fill (stand-in only use: resources and scenes) runs on the new object before Awake, as loading an asset does
		internal static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> fill)
		{
			if (type == null || type.IsAbstract) return null;
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.m_Name = "";
			fill?.Invoke(so);
			s_All.Add(so);
			Lifecycle.CallMagic(so, "Awake");
			Lifecycle.CallMagic(so, "OnEnable");
			return so;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			Lifecycle.CallMagic(this, "OnDisable");
			Lifecycle.CallMagic(this, "OnDestroy");
			m_Destroyed = true;
			s_All.Remove(this);
		}
	}
}
