/*
 * Turns readings from the default gyrometer into SensorChanged events that carry the three angular
 * velocity components. The constructor applies the requested report interval before subscribing.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Sensors;

namespace SolriTor
{
    public class Gyrometer
    {
        private readonly Windows.Devices.Sensors.Gyrometer _gyrometer;
        public event EventHandler<ErrorMessageEventArgs> ErroredMessage;
        public event EventHandler<GyrometerSensorChangedEventArgs> SensorChanged;

        /// <summary>
        /// GetDefault yields null on hardware without a gyrometer; the object is still created but
        /// never raises SensorChanged. Setup exceptions are caught, so construction does not fail.
        /// </summary>
        public Gyrometer(uint reportInterval)
        {
            try
            {
                _gyrometer = Windows.Devices.Sensors.Gyrometer.GetDefault();
                if (_gyrometer != null)
                {
                    _gyrometer.ReportInterval = reportInterval;
                    _gyrometer.ReadingChanged += _gyrometer_ReadingChanged;
                }
            }
            catch (Exception ex)
            {
                ErroredMessage?.Invoke(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        void _gyrometer_ReadingChanged(Windows.Devices.Sensors.Gyrometer sender, GyrometerReadingChangedEventArgs args)
        {
            GyrometerReading reading = args.Reading;

            // Each component is forwarded unchanged, in the sensor's own axes and units.
            double x = reading.AngularVelocityX;
            double y = reading.AngularVelocityY;
            double z = reading.AngularVelocityZ;

            SensorChanged?.Invoke(this, new GyrometerSensorChangedEventArgs(x, y, z));
        }
    }
}
