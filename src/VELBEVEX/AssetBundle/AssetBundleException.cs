/*
 * Exception for asset bundle failures whose message is chosen from localized text by error
 * category when it is constructed.
 */
using System;
using VELBEVEX.Text;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// AssetBundleで扱うException
    /// </summary>
    public class AssetBundleException : Exception
    {
        private string message = string.Empty;
        /// <summary>
        /// The base Exception is given no message, so the text is resolved here once and served by
        /// the Message override; ErrorType values without a case of their own get the generic load
        /// error text.
        /// </summary>
        public AssetBundleException(ErrorType errorType)
        {
            ErrorType = errorType;

            switch (errorType)
            {
                case ErrorType.NotFound:
                    message = TextManager.Get(Error.AssetLoadErrorNotFound);
                    break;

                case ErrorType.Null:
                    message = TextManager.Get(Error.AssetLoadErrorNull);
                    break;

                case ErrorType.Timeout:
                    message = TextManager.Get(Error.AssetLoadErrorTimeout);
                    break;

                case ErrorType.NotConnected:
                    message = TextManager.Get(Error.AssetLoadErrorNotConnected);
                    break;

                default:
                    message = TextManager.Get(Error.AssetLoadErrorMessage);
                    break;
            }
        }

        /// <summary>
        /// エラー区分
        /// </summary>
        public ErrorType ErrorType { get; private set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public override string Message
        {
            get
            {
                return message;
            }
        }
    }
}
