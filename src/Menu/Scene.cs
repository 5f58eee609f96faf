namespace Marine.Menu
{
	/// <summary>
	/// Names of the scenes that hold the menu screens.
	/// </summary>
	public static class Scene
	{
		/// <summary>メニュー画面の土台 (MenuManager)</summary>
		public const string Menu = "Menu";
		/// <summary>共通メニュー (MenuCommon)</summary>
		public const string MenuCommon = "MenuCommon";
	}
}
