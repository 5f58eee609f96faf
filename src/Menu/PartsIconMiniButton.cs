namespace Marine.Menu
{
	/// <summary>
	/// Parts type Mini Icon Button.
	/// </summary>
	public class PartsIconMiniButton : IconMiniButton<PartsIconMini>
	{
	}
}
