// Stand-in for the engine's AssetBundle, AssetBundleManifest, AssetBundleCreateRequest, Hash128 and Caching
// (UnityEngine). No bundle format is read: a bundle is whatever file or download was found; its assets are
// the blank placeholders of their types (art) and its manifest lists no dependencies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		internal AssetBundle(string name) { m_Name = name ?? ""; }

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			var r = new AssetBundleCreateRequest();
			EngineLoop.s_Pollers.Add(() =>
			{
				r.m_Bundle = File.Exists(path) ? new AssetBundle(Path.GetFileName(path)) : null;
				if (r.m_Bundle == null) Debug.LogError("Unable to open archive file: " + path);
				r.Complete();
				return true;
			});
			return r;
		}

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { m_Name = name };
			return Resources.Placeholder(type, Path.GetFileNameWithoutExtension(name ?? ""));
		}

		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public sealed class AssetBundleManifest : Object
	{
		internal AssetBundleManifest() { }
		public Hash128 GetAssetBundleHash(string assetBundleName) { return Hash128.Compute(assetBundleName ?? ""); }
		public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_Bundle;
		public AssetBundle assetBundle { get { return m_Bundle; } }
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		readonly ulong m_Hi, m_Lo;
		public Hash128(ulong hi, ulong lo) { m_Hi = hi; m_Lo = lo; }
		public static Hash128 Compute(string data)
		{
			var h = MD5.HashData(Encoding.UTF8.GetBytes(data));
			return new Hash128(BitConverter.ToUInt64(h, 0), BitConverter.ToUInt64(h, 8));
		}
		public override string ToString() { return m_Hi.ToString("x16") + m_Lo.ToString("x16"); }
		public bool Equals(Hash128 o) { return m_Hi == o.m_Hi && m_Lo == o.m_Lo; }
		public override bool Equals(object o) { return o is Hash128 h && Equals(h); }
		public override int GetHashCode() { return HashCode.Combine(m_Hi, m_Lo); }
	}

	// the engine's download cache of bundles by url and hash (kept in memory)
	public static class Caching
	{
		static readonly HashSet<string> s_Cached = new HashSet<string>();
		internal static void Add(string url, Hash128 hash) { s_Cached.Add(url + "#" + hash); }
		public static bool IsVersionCached(string url, Hash128 hash) { return s_Cached.Contains(url + "#" + hash); }
		public static bool CleanCache() { s_Cached.Clear(); return true; }
	}
}
