using System;
using UnityEngine;

namespace VELBEVEX.Network
{
	/// <summary>
	/// Routes a network error to the handler event registered for its ErrorLevel, so game code
	/// decides how each kind of failure goes on. Handlers receive the failing command, the
	/// exception and two actions, one to continue and one to interrupt, and choose which one to
	/// call.
	/// </summary>
	public static class NetworkErrorHandler
	{
		public static event ErrorHandlerDelegate WarningHandler;
		public static event ErrorHandlerDelegate CriticalHandler;
		public static event ErrorHandlerDelegate OthersHandler;
		public static event ErrorHandlerDelegate ClientUpdateHandler;
		public static event ErrorHandlerDelegate MaintenanceHandler;
		public static event ErrorHandlerDelegate BanHandler;
		public static event ErrorHandlerDelegate InquiryHandler;
		public static event ErrorHandlerDelegate BreakSharedKeyHandler;
		public static event ErrorHandlerDelegate AccountNotFoundHandler;

		public static void Analyze(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent)
		{
			ErrorHandlerDelegate ev;

			switch (exception.ErrorLevel)
			{
				case ErrorLevel.Warning:
					ev = WarningHandler;
					break;
				case ErrorLevel.Critical:
					ev = CriticalHandler;
					break;
				case ErrorLevel.Others:
					ev = OthersHandler;
					break;
				case ErrorLevel.ClientUpdate:
					ev = ClientUpdateHandler;
					break;
				case ErrorLevel.Maintenance:
					ev = MaintenanceHandler;
					break;
				case ErrorLevel.Ban:
					ev = BanHandler;
					break;
				case ErrorLevel.Inquiry:
					ev = InquiryHandler;
					break;
				case ErrorLevel.BreakSharedKey:
					ev = BreakSharedKeyHandler;
					break;
				case ErrorLevel.AccountNotFound:
					ev = AccountNotFoundHandler;
					break;
				// Any level not listed here, including None, falls back to the warning handler.
				default:
					ev = WarningHandler;
					break;
			}

			// A registered handler takes over completely, so the request continues or stops only
			// through the action it calls.
			if (ev != null && ev.GetInvocationList().Length > 0)
			{
				ev(command, exception, nextStepEvent, interruptEvent);
			}
			else
			{
				// イベントが指定されていない場合は何も起きず通信が停止しっぱなし状態になるので、強制で次のステップに進める
				nextStepEvent();
			}
		}
	}
}
