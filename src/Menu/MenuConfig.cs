using UnityEngine;

namespace Marine.Menu
{
	/// <summary>
	/// Text colours of the menus: a Color for Text components and the same colour as a code for
	/// rich text tags.
	/// </summary>
	public static class MenuConfig
	{
		/// <summary>通常の文字色</summary>
		public static readonly Color DefaultColor = Color.white;

		/// <summary>上昇・強調の文字色</summary>
		public const string HighColorCode = "#5CE65C";

		/// <summary>低下・制限の文字色</summary>
		public static readonly Color LowColor = new Color32(0xFF, 0x4C, 0x4C, 0xFF);

		/// <summary>スキル名の文字色</summary>
		public const string SkillColor = "#FFD24C";
	}
}
