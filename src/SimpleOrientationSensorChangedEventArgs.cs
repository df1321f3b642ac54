/*
 * Immutable payload holding one simple orientation reading as an int. It is set only by the
 * constructor, and receivers map it back to their orientation values.
 */
namespace SolriTor
{
    using System;

    /// <summary>
    /// 簡単な姿勢センサーデータを表します。
    /// </summary>
    public sealed class SimpleOrientationSensorChangedEventArgs : EventArgs
    {
        public SimpleOrientationSensorChangedEventArgs(int simpleOrientation)
        {
            SimpleOrientation = simpleOrientation;
        }

        /// <summary>
        /// 現在の姿勢または指示システムから測定デバイスを設定して取得します。
        /// </summary>
        public int SimpleOrientation { get; private set; }
    }
}
