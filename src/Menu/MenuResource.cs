namespace Marine.Menu
{
	/// <summary>
	/// Screens that menu transitions start from.
	/// </summary>
	public static class MenuResource
	{
		/// <summary>ホーム画面のシーン名</summary>
		public const string HomeName = "Home";
	}
}
