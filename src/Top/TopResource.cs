/*
 * Gives the title scene's asset path by formatting the shared scenes path with its name.
 */
namespace Marine.Top
{
	/// <summary>
	/// タイトル画面のアセット
	/// </summary>
	public static class TopResource
	{
		public static string GetScenePath()
		{
			return string.Format(AssetPath.SCENES, SceneNames.Top);
		}
	}
}
