/*
 * Immutable event payload carrying one illuminance value in lux. Only the constructor sets it, and
 * AmbientLight.SensorChanged raises it.
 */
namespace SolriTor
{
    using System;

    /// <summary>
    /// 照度センサーのデータを表します。
    /// </summary>
    public sealed class AmbientLightSensorChangedEventArgs : EventArgs
    {
        public AmbientLightSensorChangedEventArgs(float illuminance)
        {
            Illuminance = illuminance;
        }

        /// <summary>
        /// ルクス単位の周囲の光の量を取得または設定します。
        /// </summary>
        public float Illuminance { get; private set; }
    }
}
