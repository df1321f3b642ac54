/*
 * Wraps the default Windows compass. The constructor sets the report interval and subscribes. Each
 * reading is raised again as SensorChanged with the magnetic heading, the true heading and the
 * heading accuracy converted to an int. A setup exception is reported through ErroredMessage
 * instead of being thrown.
 */
namespace SolriTor
{
    using System;
    using Windows.Devices.Sensors;

    public class Compass
    {
        private Windows.Devices.Sensors.Compass _compass;

        public Compass(uint reportInterval)
        {
            try
            {
                _compass = Windows.Devices.Sensors.Compass.GetDefault();

                // Null when the device has no compass, in which case SensorChanged never fires.
                if (_compass != null)
                {
                    _compass.ReportInterval = reportInterval;
                    _compass.ReadingChanged += _compass_ReadingChanged;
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

        public event EventHandler<CompassSensorChangedEventArgs> SensorChanged;

        private void _compass_ReadingChanged(Windows.Devices.Sensors.Compass sender, CompassReadingChangedEventArgs args)
        {
            CompassReading reading = args.Reading;

            double headingMagneticNorth = reading.HeadingMagneticNorth;
            // HeadingTrueNorth is nullable and can be null when the device cannot compute true
            // north. NaN stands in for it, so receivers must test with double.IsNaN, since NaN
            // never equals itself.
            double headingTrueNorth = reading.HeadingTrueNorth ?? double.NaN;
            MagnetometerAccuracy accuracy = args.Reading.HeadingAccuracy;

            EventHandler<CompassSensorChangedEventArgs> handler = SensorChanged;

            if (handler != null)
            {
                // The accuracy enum is passed as its underlying integer, so receivers compare
                // against MagnetometerAccuracy's numeric values.
                handler(this, new CompassSensorChangedEventArgs(headingMagneticNorth, headingTrueNorth, (int)accuracy));
            }
        }
    }
}
