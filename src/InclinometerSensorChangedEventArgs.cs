namespace SolriTor
{
    using System;

    /// <summary>
    /// 傾斜センサーデータを表します。
    /// </summary>
    public sealed class InclinometerSensorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The argument order is pitch, roll, yaw. All three are double, so a swap compiles
        /// silently. Values never change after construction.
        /// </summary>
        public InclinometerSensorChangedEventArgs(double pitch, double roll, double yaw)
        {
            Pitch = pitch;
            Roll = roll;
            Yaw = yaw;
        }

        /// <summary>
        /// y 軸の周りの度におけるデバイスの傾き角度を取得または設定します。
        /// </summary>
        public double Pitch { get; private set; }

        /// <summary>
        /// x 軸の周りの度におけるデバイスの傾き角度を取得または設定します。
        /// </summary>
        public double Roll { get; private set; }

        /// <summary>
        /// z 軸の周りの度におけるデバイスの傾き角度を取得または設定します。
        /// </summary>
        public double Yaw { get; private set; }
    }
}
