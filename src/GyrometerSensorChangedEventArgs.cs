namespace SolriTor
{
    using System;

    /// <summary>
    /// 角速度センサーデータを表します。
    /// </summary>
    public sealed class GyrometerSensorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The argument order is X, Y, Z. All three are double, so a swap compiles silently. Values
        /// never change after construction.
        /// </summary>
        public GyrometerSensorChangedEventArgs(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// 度/秒で X 軸の周りの角速度を取得または設定します。
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// 度/秒で y 軸の周りの角速度を取得または設定します。
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// 度/秒で z 軸の周りの角速度を取得または設定します。
        /// </summary>
        public double Z { get; private set; }
    }
}
