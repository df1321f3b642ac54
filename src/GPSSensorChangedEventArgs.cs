/*
 * Immutable payload for one position fix: latitude, longitude, altitude, accuracy and heading. All
 * five values are set once by the constructor and cannot be changed afterwards.
 */
namespace SolriTor
{
    using System;

    /// <summary>
    /// GPS デバイスのデータを表します。
    /// </summary>
    public sealed class GPSSensorChangedEventArgs : EventArgs
    {
        /// <summary>
        /// All five parameters are double, so swapping two positional arguments still compiles.
        /// Callers must keep the order latitude, longitude, altitude, accuracy, heading.
        /// </summary>
        public GPSSensorChangedEventArgs(double latitudeh, double longitude, double altitude, double accuracy, double heading)
        {
            Latitudeh = latitudeh;
            Longitude = longitude;
            Altitude = altitude;
            Accuracy = accuracy;
            Heading = heading;
        }

        /// <summary>
        /// デバイスの現在の地理的な位置の緯度座標を取得または設定します。
        /// </summary>
        public double Latitudeh { get; private set; }

        /// <summary>
        /// デバイスの現在の地理的な位置の経度座標を取得または設定します。
        /// </summary>
        public double Longitude { get; private set; }

        /// <summary>
        /// デバイスの現在の場所の標高を取得または設定します。
        /// </summary>
        public double Altitude { get; private set; }

        /// <summary>
        /// 緯度と経度の座標精度を取得または設定します。
        /// </summary>
        public double Accuracy { get; private set; }

        /// <summary>
        /// 移動方向を取得または設定します。
        /// </summary>
        public double Heading { get; private set; }
    }
}
