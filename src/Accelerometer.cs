/*
 * Wraps the device's default Windows accelerometer. The constructor fetches it, sets its report
 * interval and subscribes to its readings. Each reading is then raised again as SensorChanged with
 * the X, Y and Z acceleration values. A setup exception is not thrown to the caller; its message
 * is raised through ErroredMessage instead.
 */
namespace SolriTor
{
    using System;
    using Windows.Devices.Sensors;
    using Windows.Foundation;

    public class Accelerometer
    {
        private readonly Windows.Devices.Sensors.Accelerometer _accelerometer;

        public Accelerometer(uint reportInterval)
        {
            try
            {
                _accelerometer = Windows.Devices.Sensors.Accelerometer.GetDefault();

                // GetDefault returns null when the device has no accelerometer. In that case
                // nothing is subscribed, and SensorChanged never fires.
                if (_accelerometer != null)
                {
                    _accelerometer.ReportInterval = reportInterval;
                    _accelerometer.ReadingChanged += _accelerometer_ReadingChanged;
                }
            }
            catch (Exception ex)
            {
                EventHandler<ErrorMessageEventArgs> handler = ErroredMessage;

                if (handler != null)
                {
                    handler(this, new ErrorMessageEventArgs(ex.Message));
                }
            }
        }

        public event EventHandler<ErrorMessageEventArgs> ErroredMessage;

        public event EventHandler<AccelerometerSensorChangedEventArgs> SensorChanged;

        private void _accelerometer_ReadingChanged(Windows.Devices.Sensors.Accelerometer sender, AccelerometerReadingChangedEventArgs args)
        {
            AccelerometerReading reading = args.Reading;

            double accelerationX = reading.AccelerationX;
            double accelerationY = reading.AccelerationY;
            double accelerationZ = reading.AccelerationZ;

            // The delegate is copied to a local before the null check, so a subscriber removed on
            // another thread between the check and the call cannot turn the call into a null
            // invocation.
            EventHandler<AccelerometerSensorChangedEventArgs> handler = SensorChanged;

            if (handler != null)
            {
                handler(this, new AccelerometerSensorChangedEventArgs(accelerationX, accelerationY, accelerationZ));
            }
        }
    }
}
