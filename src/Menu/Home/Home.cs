namespace Marine.Menu.Home
{
	/// <summary>
	/// ホーム画面
	/// </summary>
	public static class Home
	{
		public const string SceneName = "Home";
	}
}
