// Stand-in for the Windows Runtime's Windows.Devices.Geolocation, which exists only on Windows and
// reads the device's location. No receiver is behind it: the static Geolocator.Deliver hands a
// position to every Geolocator made, as the location service does when it has a fix.
namespace Windows.Devices.Geolocation
{
    using System.Collections.Generic;
    using Windows.Foundation;

    public sealed class Geolocator
    {
        private static readonly List<Geolocator> Made = new List<Geolocator>();

        public Geolocator()
        {
            lock (Made)
            {
                Made.Add(this);
            }
        }

        public uint ReportInterval { get; set; }

        public event TypedEventHandler<Geolocator, PositionChangedEventArgs> PositionChanged;

        /// <summary>
        /// Hands one position to the PositionChanged handlers of every Geolocator made. The heading
        /// is null when the position has none.
        /// </summary>
        public static void Deliver(BasicGeoposition position, double accuracy, double? heading)
        {
            PositionChangedEventArgs args = new PositionChangedEventArgs
            {
                Position = new Geoposition { Coordinate = new Geocoordinate { Point = new Geopoint(position), Accuracy = accuracy, Heading = heading } },
            };
            Geolocator[] made;

            lock (Made)
            {
                made = Made.ToArray();
            }

            foreach (Geolocator geolocator in made)
            {
                geolocator.PositionChanged?.Invoke(geolocator, args);
            }
        }
    }

    public sealed class PositionChangedEventArgs
    {
        public Geoposition Position { get; internal set; }
    }

    public sealed class Geoposition
    {
        public Geocoordinate Coordinate { get; internal set; }
    }

    public sealed class Geocoordinate
    {
        public Geopoint Point { get; internal set; }

        /// <summary>
        /// The accuracy of latitude and longitude, in meters.
        /// </summary>
        public double Accuracy { get; internal set; }

        /// <summary>
        /// Degrees relative to true north, or null when it cannot be determined.
        /// </summary>
        public double? Heading { get; internal set; }
    }

    public sealed class Geopoint
    {
        public Geopoint(BasicGeoposition position)
        {
            Position = position;
        }

        public BasicGeoposition Position { get; private set; }
    }

    public struct BasicGeoposition
    {
        public double Latitude;

        public double Longitude;

        public double Altitude;
    }
}
