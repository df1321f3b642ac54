/*
 * Converts readings from the default inclinometer into SensorChanged events with pitch, roll and
 * yaw in degrees. The constructor applies the report interval and subscribes, so callers only
 * attach handlers.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Sensors;

namespace SolriTor
{
    public class Inclinometer
    {
        private readonly Windows.Devices.Sensors.Inclinometer _inclinometer;
        public event EventHandler<ErrorMessageEventArgs> ErroredMessage;
        public event EventHandler<InclinometerSensorChangedEventArgs> SensorChanged;

        /// <summary>
        /// When no inclinometer exists, GetDefault returns null, which leaves an object that never
        /// raises SensorChanged. Exceptions during setup are caught rather than thrown to the
        /// caller.
        /// </summary>
        public Inclinometer(uint reportInterval)
        {
            try
            {
                _inclinometer = Windows.Devices.Sensors.Inclinometer.GetDefault();
                if (_inclinometer != null)
                {
                    _inclinometer.ReportInterval = reportInterval;
                    _inclinometer.ReadingChanged += _inclinometer_ReadingChanged;
                }
            }
            catch (Exception ex)
            {
                ErroredMessage?.Invoke(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        void _inclinometer_ReadingChanged(Windows.Devices.Sensors.Inclinometer sender, InclinometerReadingChangedEventArgs args)
        {
            InclinometerReading reading = args.Reading;

            // The degree-valued properties are forwarded unchanged, with no conversion or
            // filtering.
            double pitchDegrees = reading.PitchDegrees;
            double rollDegrees = reading.RollDegrees;
            double yawDegrees = reading.YawDegrees;

            SensorChanged?.Invoke(this, new InclinometerSensorChangedEventArgs(pitchDegrees, rollDegrees, yawDegrees));
        }
    }
}
