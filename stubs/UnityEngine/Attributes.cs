// Stand-in for the engine's script attributes (UnityEngine): markers read by the stand-in's serializer
// (SerializeField), by AddComponent (RequireComponent) and by EngineLoop (RuntimeInitializeOnLoadMethod).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : PropertyAttribute { public readonly int lines; public MultilineAttribute(int lines) { this.lines = lines; } }

	/// <summary>
	/// Unity also has a parameterless constructor for this attribute, which this stub lacks.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines, maxLines;
		public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ColorUsageAttribute : PropertyAttribute
	{
		public readonly bool showAlpha;
		public ColorUsageAttribute(bool showAlpha) { this.showAlpha = showAlpha; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
		public string fileName { get; set; }
		public int order { get; set; }
	}

	/// <summary>
	/// Takes one type here; Unity's RequireComponent also has constructors taking two and three
	/// types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// Only the two-argument constructor exists here; Unity's AddComponentMenu also accepts a menu
	/// name alone.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
		public string componentMenu { get; }
		public int componentOrder { get; }
	}

	// the method runs once the first scene has loaded (EngineLoop)
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
