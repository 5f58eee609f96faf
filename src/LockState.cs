namespace Marine
{
	/// <summary>
	/// ロック状態 (サーバーに送る値)
	/// </summary>
	public enum LockState
	{
		OFF = 0,
		ON = 1,
	}
}
