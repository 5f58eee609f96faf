namespace Marine
{
	/// <summary>
	/// Asset bundle path formats.
	/// </summary>
	public static class AssetPath
	{
		/// <summary>シーンのアセットバンドル名 ({0} はシーン名)</summary>
		public const string SCENES = "Scenes/{0}";
	}
}
