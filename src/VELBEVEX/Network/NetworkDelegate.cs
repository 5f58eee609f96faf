using System;

namespace VELBEVEX.Network
{
	/// <summary>
	/// 通信エラー時に呼ばれる.
	/// </summary>
	public delegate void ErrorDelegate(NetworkException exception);
	/// <summary>
	/// 致命的なエラーで通信が中断された時に呼ばれる.
	/// </summary>
	public delegate void CriticalDelegate();
	/// <summary>
	/// 通信の準備が整った時に呼ばれる.
	/// </summary>
	public delegate void InitializeDelegate();
	/// <summary>
	/// エラーレベル毎の処理. nextStepEventかinterruptEventのどちらかを呼ぶ.
	/// </summary>
	public delegate void ErrorHandlerDelegate(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent);
}
