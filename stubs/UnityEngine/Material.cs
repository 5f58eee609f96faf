// Stand-in for the engine's Material and Shader (UnityEngine): a material keeps its shader and the values
// set on it (read back by the getters); Shader.Find gives a blank shader of that name; global values kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> m_Values = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			m_Values = new Dictionary<string, object>(source.m_Values);
			m_Keywords = new HashSet<string>(source.m_Keywords);
			renderQueue = source.renderQueue;
			m_Name = source.m_Name;
		}
		internal Material() : this(Shader.Find("Standard")) { }

		HashSet<string> m_Keywords = new HashSet<string>();

		public Shader shader { get; set; }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string name, T fallback) { return m_Values.TryGetValue(name, out var v) && v is T t ? t : fallback; }
		public void SetFloat(string name, float value) { m_Values[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetColor(string name, Color value) { m_Values[name] = value; }
		public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : Color.clear); }
		public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_Values[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		internal override void AfterClone() { m_Values = new Dictionary<string, object>(m_Values); m_Keywords = new HashSet<string>(m_Keywords); }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Color> s_GlobalColors = new Dictionary<string, Color>();
		internal Shader() { }

		public int maximumLOD { get; set; } = int.MaxValue;

		/// <summary>
		/// Every name, known or not, gives a new blank shader in this stub, unlike Unity, which
		/// returns null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_Name = name ?? "" }; }
		public static void SetGlobalColor(string name, Color value) { s_GlobalColors[name] = value; }
		public static Color GetGlobalColor(string name) { return s_GlobalColors.TryGetValue(name, out var c) ? c : Color.clear; }
	}
}
