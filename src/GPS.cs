/*
 * Wraps the platform geolocator so that each position update is flattened into latitude,
 * longitude, altitude, accuracy and heading, then raised as a single SensorChanged event. The
 * constructor sets the interval and subscribes, so callers only need to attach handlers
 * afterwards.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Geolocation;

namespace SolriTor
{
    public class GPS
    {
        private Geolocator _geolocator;
        public event EventHandler<ErrorMessageEventArgs> ErroredMessage;
        public event EventHandler<GPSSensorChangedEventArgs> SensorChanged;

        /// <summary>
        /// reportInterval is passed straight to the locator as its requested time between updates.
        /// Any exception during setup is caught, so construction still completes.
        /// </summary>
        public GPS(uint reportInterval)
        {
            try
            {
                _geolocator = new Geolocator();
                if (_geolocator != null)
                {
                    _geolocator.ReportInterval = reportInterval;
                    _geolocator.PositionChanged += _geolocator_PositionChanged;
                }
            }
            catch (Exception ex)
            {
                ErroredMessage?.Invoke(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        void _geolocator_PositionChanged(Geolocator sender, PositionChangedEventArgs args)
        {
            Geoposition reading = args.Position;

            double latitude = reading.Coordinate.Point.Position.Latitude;
            double longitude = reading.Coordinate.Point.Position.Longitude;
            double altitude = reading.Coordinate.Point.Position.Altitude;
            double accuracy = reading.Coordinate.Accuracy;
            // Heading is nullable, so NaN marks a reading that has no direction of travel.
            double angle = double.NaN;
            if (args.Position.Coordinate.Heading != null)
                angle = (double)args.Position.Coordinate.Heading;

            SensorChanged?.Invoke(this, new GPSSensorChangedEventArgs(latitude, longitude, altitude, accuracy, angle));
        }
    }
}
