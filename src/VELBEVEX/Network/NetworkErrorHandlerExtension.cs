/*
 * Connects each category of network error to a popup by registering static handlers on
 * NetworkErrorHandler when the game loads. Every handler receives the failed command, the
 * exception, and two continuations: nextStepEvent to carry on and interruptEvent to abort.
 * Depending on the category, the handler resumes, aborts, aborts and logs out, or offers a client
 * update link. GetErrorMessage builds the shown text from the exception's error type and id, and
 * adds the id in debug mode.
 */
using System;
using VELBEVEX.Text;
using Marine;
using UnityEngine;

namespace VELBEVEX.Network {
	/// <summary>
	/// ネットワークエラー発生時の表示処理
	/// </summary>
	public class NetworkErrorHandlerExtension {
		/// <summary>
		/// ネットワーク系エラーのデフォルトエラーId
		/// </summary>
		private const int DefaultNetworkCriticalErrorId = 200000;

		/// <summary>
		/// デバッグ用エラーメッセージ
		/// </summary>
		private const string ErrorMessageFormat = "[{0}]\n{1}";

		/// <summary>
		/// ゲーム開始時の処理
		/// </summary>
		[RuntimeInitializeOnLoadMethod]
		private static void OnInitializeLoad() {
			// 警告
			VELBEVEX.Network.NetworkErrorHandler.WarningHandler += LayoutWarning;
			// 致命的なエラー
			NetworkErrorHandler.CriticalHandler += LayoutCritical;
			// その他
			NetworkErrorHandler.OthersHandler += LayoutOthers;
			// クライアントアップデート
			NetworkErrorHandler.ClientUpdateHandler += LayoutClientUpdate;
			// メンテナンス
			NetworkErrorHandler.MaintenanceHandler += LayoutOnMaintenance;
			// BAN
			NetworkErrorHandler.BanHandler += LayoutBan;
			// 問い合わせ
			NetworkErrorHandler.InquiryHandler += LayoutInquiry;
			// 共通鍵の不整合を受けとった場合
			NetworkErrorHandler.BreakSharedKeyHandler += LayoutCritical;
			// アカウントが見つからなかったエラー.
			NetworkErrorHandler.AccountNotFoundHandler += LayoutOnAccountNotFound;
		}

		/// <summary>
		/// 警告発生時の処理
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutWarning(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Shows the message, then calls nextStepEvent from the popup callback so the flow
			// resumes.
			PopupWindowManager.NetworkError(GetErrorMessage(exception), () => {
				nextStepEvent();
			});
		}

		/// <summary>
		/// 致命的なエラー発生時の処理
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutCritical(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Critical errors, and shared key mismatches that reuse this handler, abort through
			// interruptEvent and then call GameManager.Logout from the popup callback.
			PopupWindowManager.NetworkError(GetErrorMessage(exception), () => {
				interruptEvent();
				GameManager.Logout();
			});
		}

		/// <summary>
		/// その他の処理
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutOthers(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// No popup is shown; the flow continues at once.
			nextStepEvent();
		}

		/// <summary>
		/// クライアントのアップデートが必須の場合
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutClientUpdate(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			string text = TextManager.Get(Text.Error.ClientUpdateTitle);
			string label = TextManager.Get(Text.Error.ClientUpdateButtonLabel);
			// Neither nextStepEvent nor interruptEvent is called here; the button callback only
			// opens the update URL taken from the failed command's response data.
			PopupWindowManager.NonCloseNetworkError(text, GetErrorMessage(exception), label, () => {
				Application.OpenURL(command.ResponseBase.Data.UrlUpdate);
			});
		}

		/// <summary>
		/// メンテナンスの場合
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutOnMaintenance(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Ends the same way as a critical error, but through the maintenance popup.
			PopupWindowManager.OpenMaintenancePopup(GetErrorMessage(exception), () => {
				interruptEvent();
				GameManager.Logout();
			});
		}

		/// <summary>
		/// BANの場合
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutBan(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Aborts without logging out, unlike the critical and maintenance cases.
			PopupWindowManager.NetworkError(GetErrorMessage(exception), () => {
				interruptEvent();
			});
		}

		/// <summary>
		/// 問い合わせの場合
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutInquiry(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Handled like a warning: show the message, then continue.
			PopupWindowManager.NetworkError(GetErrorMessage(exception), () => {
				nextStepEvent();
			});
		}

		/// <summary>
		/// アカウントが存在しない場合のエラー処理
		/// </summary>
		/// <param name="command">実行したコマンド</param>
		/// <param name="exception">クライアント側で出力した例外</param>
		/// <param name="nextStepEvent">次のステップへの処理</param>
		/// <param name="interruptEvent">中断したい場合の処理</param>
		private static void LayoutOnAccountNotFound(CommandBase command, NetworkException exception, Action nextStepEvent, Action interruptEvent) {
			// Puts the raw exception message into a localized template instead of using
			// GetErrorMessage, so no debug id prefix is added.
			var errorMessage = string.Format(TextManager.Get(Text.NetworkError.AccountDeleteMessage), exception.Message);
			// Offers two choices: the first resets the game state and the second logs out, and
			// both then abort the flow through interruptEvent.
			PopupWindowManager.NetworkErrorSelect(errorMessage, () => 
			{
				GameManager.Reset();
				interruptEvent();
			}, () => 
			{
				GameManager.Logout();
				interruptEvent();
			});
		}

		/// <summary>
		/// エラーメッセージを取得
		/// </summary>
		/// <returns></returns>
		private static string GetErrorMessage(NetworkException exception) {
			var message = string.Empty;
			// Clientの場合は例外のメッセージを出力する
			if (exception.ClientErrorType == ClientErrorType.Client) {
				// For client-side errors the exception message is shown, unless its ErrorId equals
				// DefaultNetworkCriticalErrorId; that id falls back to the generic unknown text.
				if (exception.ErrorId != DefaultNetworkCriticalErrorId) {
					message = exception.Message;
				} else {
					message = TextManager.Get(NetworkError.Unknown);
				}
			} else {
				try {
					// Other error types are mapped by name, so the ClientErrorType value's name
					// must also be a NetworkError member to get its localized text; otherwise
					// Enum.Parse throws and the catch uses the unknown text.
					var networkError = (NetworkError)Enum.Parse(typeof(NetworkError), exception.ClientErrorType.ToString());
					message = TextManager.Get(networkError);
				} catch (Exception) {
					message = TextManager.Get(NetworkError.Unknown);
				}
			}

			// Debugではメッセージの前にエラーIDを追加
			if (BasicConfig.Instance.IsDebugMode) {
				// In debug mode the id goes first on its own line, so ErrorId 1234 with message M
				// becomes [1234], a newline, then M.
				message = string.Format(ErrorMessageFormat, exception.ErrorId, message);
			}
			return message;
		}
	}
}
