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

		/// <summary>通常の文字色 (DefaultColor as a code)</summary>
		public const string DefaultColorCode = "#FFFFFF";

		/// <summary>上昇・強調の文字色</summary>
		public const string HighColorCode = "#5CE65C";

		/// <summary>上昇・強調の文字色 (HighColorCode as a Color)</summary>
		public static readonly Color HighColor = new Color32(0x5C, 0xE6, 0x5C, 0xFF);

		/// <summary>低下・制限の文字色</summary>
		public static readonly Color LowColor = new Color32(0xFF, 0x4C, 0x4C, 0xFF);

		/// <summary>低下・制限の文字色 (LowColor as a code)</summary>
		public const string LowColorCode = "#FF4C4C";

		/// <summary>紙面(明るい背景)上の上昇・強調の文字色</summary>
		public static readonly Color HighColorOnPaper = new Color32(0x1E, 0x8C, 0x1E, 0xFF);

		/// <summary>紙面上の上昇・強調の文字色 (HighColorOnPaper as a code)</summary>
		public const string HighColorOnPaperCode = "#1E8C1E";

		/// <summary>紙面(明るい背景)上の低下・制限の文字色</summary>
		public static readonly Color LowColorOnPaper = new Color32(0xD2, 0x1E, 0x1E, 0xFF);

		/// <summary>紙面(明るい背景)上の通常の文字色</summary>
		public static readonly Color BrownColor = new Color32(0x5A, 0x3C, 0x28, 0xFF);

		/// <summary>スキル名の文字色</summary>
		public const string SkillColor = "#FFD24C";

		/// <summary>残り時間の文字色</summary>
		public static readonly Color TimeColor = new Color32(0xFF, 0xD2, 0x4C, 0xFF);
	}
}
