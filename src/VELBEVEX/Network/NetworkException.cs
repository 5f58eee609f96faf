/*
 * Exception holding the error level, client error type and numeric id of a failed request. It is
 * built either from a client-side failure type or from a server error id, and its message is set
 * separately through SetMessage.
 */
using System;

namespace VELBEVEX.Network
{
	//ネットワークエラー発生時に投げられる例外
	public class NetworkException : Exception
	{
		//エラーの種類
		public ErrorLevel ErrorLevel { get; private set; }

		//クライアントで起きたエラーの種類（通信エラー発生時のみ）
		public ClientErrorType ClientErrorType { get; private set; }

		//エラーID（ClientErrorTypeと同等）
		public int ErrorId { get; private set; }

		//エラーメッセージ
		string message = string.Empty;

		// メッセージ
		public override string Message
		{
			get { return this.message; }
		}

		// コンストラクタ
		public NetworkException()
		{
			this.ClientErrorType = ClientErrorType.Unknown;
			this.ErrorId = -1;
		}

		//クライアント側のエラーで投げられるコンストラクタ
		public NetworkException(VELBEVEX.Network.ClientErrorType errorType)
		{
			this.ClientErrorType = errorType;

			switch (this.ClientErrorType)
			{
                // Timeout falls through to the WWW case, so both are warnings and every other
                // client error is critical.
                case VELBEVEX.Network.ClientErrorType.Timeout:
                    
                case VELBEVEX.Network.ClientErrorType.WWW:
                    this.ErrorLevel = ErrorLevel.Warning;
                    break;
				default:
					this.ErrorLevel = ErrorLevel.Critical;
					break;
			}

			// An enum's hash code is its underlying value, so ErrorId equals the numeric value of
			// the client error type.
			this.ErrorId = errorType.GetHashCode();

			NetworkLog.Error(errorType);
		}

		//サーバー側のエラーで投げられるコンストラクタ
		public NetworkException(int serverErrorId)
		{
			this.Initialize(serverErrorId);
		}

		void Initialize(int errorId)
		{
			// The level is the hundred-thousands part of the id: 300123 / 100000 = 3, cast to
			// ErrorLevel. Ids whose level comes out as None are treated as critical.
			this.ErrorLevel = (ErrorLevel)(errorId / 100000);
			if (this.ErrorLevel == ErrorLevel.None)
			{
				this.ClientErrorType = ClientErrorType.Unknown;
				this.ErrorLevel = ErrorLevel.Critical;
			}

			this.ErrorId = errorId;
		}

		public void SetMessage(string message)
		{
			this.message = message;
		}
	}
}
