/*
 * Immutable payload carrying an exception message. The sensor wrappers raise it through
 * ErroredMessage when their setup throws.
 */
namespace SolriTor
{
    using System;

    /// <summary>
    /// エラーメッセージを表します。
    /// </summary>
    public sealed class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>
        /// エラーメッセージを取得または設定します。
        /// </summary>
        public string Message { get; private set; }
    }
}
