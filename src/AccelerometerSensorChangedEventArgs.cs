namespace SolriTor
{
    using System;

    /// <summary>
    /// 加速度センサーデータを表します。
    /// </summary>
    public sealed class AccelerometerSensorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Values are set only here. The private setters keep each instance unchanged after it is
        /// raised, so handlers may store it.
        /// </summary>
        public AccelerometerSensorChangedEventArgs(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// 取得または X 軸上の加速度を重力の単位で設定です。
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Y 軸上の加速度に、画面の横の取得または設定を重力の単位です。
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// 重力の単位で、画面上方に Z 軸上の加速度を取得または設定します。
        /// </summary>
        public double Z { get; private set; }
    }
}
