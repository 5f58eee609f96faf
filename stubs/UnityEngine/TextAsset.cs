// Stand-in for the engine's TextAsset (UnityEngine): text or bytes of a resource file.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public override string ToString() { return text; }
	}
}
