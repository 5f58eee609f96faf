// Stand-in for the engine's FormerlySerializedAsAttribute (UnityEngine.Serialization): the field's old
// serialized name (the stand-in's serializer reads the current name only).
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		readonly string m_OldName;
		public FormerlySerializedAsAttribute(string oldName) { m_OldName = oldName; }
	}
}
