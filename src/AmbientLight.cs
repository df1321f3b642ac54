/*
 * Wraps the default Windows light sensor in the same way as the accelerometer wrapper. The
 * constructor sets the report interval and subscribes. Each reading is raised again as
 * SensorChanged, carrying the illuminance in lux as a float. A setup exception is reported through
 * ErroredMessage.
 */
namespace SolriTor
{
    using System;
    using Windows.Devices.Sensors;

    public class AmbientLight
    {
        private LightSensor _light;

        public AmbientLight(uint reportInterval)
        {
            try
            {
                _light = LightSensor.GetDefault();

                // A null sensor means the device has no light sensor, so no readings will ever be
                // forwarded.
                if (_light != null)
                {
                    _light.ReportInterval = reportInterval;
                    _light.ReadingChanged += _light_ReadingChanged;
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

        public event EventHandler<AmbientLightSensorChangedEventArgs> SensorChanged;

        private void _light_ReadingChanged(LightSensor sender, LightSensorReadingChangedEventArgs args)
        {
            LightSensorReading reading = args.Reading;

            // The value stays in lux; only the type changes to float.
            float visiblelight = (float)reading.IlluminanceInLux;

            EventHandler<AmbientLightSensorChangedEventArgs> handler = SensorChanged;

            if (handler != null)
            {
                handler(this, new AmbientLightSensorChangedEventArgs(visiblelight));
            }
        }
    }
}
