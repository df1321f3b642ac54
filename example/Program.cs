using System;
using System.Globalization;
using System.Linq;
using DShowNET.Device;
using Windows.Devices.Geolocation;
using Windows.Devices.Sensors;

namespace SolriTor.Example
{
    /// <summary>
    /// Subscribes to the seven sensor wrappers, then plays the devices' part: each line of standard
    /// input, a sensor's name and its values, goes to the stand-in device, and what the wrappers
    /// raise is printed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Inside namespace SolriTor.Example this unqualified name finds SolriTor's wrapper
            // before the imported Windows.Devices.Sensors type, so the device calls below spell
            // that namespace out. SensorTests checks that the 100 becomes the device's
            // ReportInterval.
            var accelerometer = new Accelerometer(100);
            accelerometer.SensorChanged += (sender, e) => Console.WriteLine("accelerometer X={0} Y={1} Z={2}", e.X, e.Y, e.Z);
            var light = new AmbientLight(100);
            light.SensorChanged += (sender, e) => Console.WriteLine("light Illuminance={0}", e.Illuminance);
            var compass = new Compass(100);
            compass.SensorChanged += (sender, e) => Console.WriteLine("compass MagneticNorth={0} TrueNorth={1} Accuracy={2}", e.MagneticNorth, e.TrueNorth, e.Accuracy);
            var gps = new GPS(1000);
            gps.SensorChanged += (sender, e) => Console.WriteLine("gps Latitude={0} Longitude={1} Altitude={2} Accuracy={3} Heading={4}", e.Latitudeh, e.Longitude, e.Altitude, e.Accuracy, e.Heading);
            var gyrometer = new Gyrometer(100);
            gyrometer.SensorChanged += (sender, e) => Console.WriteLine("gyrometer X={0} Y={1} Z={2}", e.X, e.Y, e.Z);
            var inclinometer = new Inclinometer(100);
            inclinometer.SensorChanged += (sender, e) => Console.WriteLine("inclinometer Pitch={0} Roll={1} Yaw={2}", e.Pitch, e.Roll, e.Yaw);
            var orientation = new SimpleOrientation();
            orientation.SensorChanged += (sender, e) => Console.WriteLine("orientation SimpleOrientation={0}", e.SimpleOrientation);

            string line;

            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries keeps runs of spaces from making empty words, so a blank or
                // all-space line has no words and is skipped.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (words.Length == 0)
                {
                    continue;
                }

                // Every word after the sensor name is parsed with the invariant culture, so "12.5"
                // reads the same under any locale, and a word that is not a number becomes NaN;
                // for example, "compass 12.5 3" gives v = {12.5, 3}.
                double[] v = words.Skip(1).Select(word => double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();

                switch (words[0])
                {
                    case "accelerometer":
                        // Each case indexes v directly, so a line with fewer values than its case
                        // reads throws IndexOutOfRangeException, and nothing here catches it.
                        Windows.Devices.Sensors.Accelerometer.GetDefault().Deliver(new AccelerometerReading(v[0], v[1], v[2]));
                        break;
                    case "light":
                        LightSensor.GetDefault().Deliver(new LightSensorReading((float)v[0]));
                        break;
                    case "compass":
                        // The values are magnetic north, then accuracy as MagnetometerAccuracy's
                        // number, then an optional true north; for example, "compass 12.5 3" gives
                        // High accuracy and a null true north.
                        Windows.Devices.Sensors.Compass.GetDefault().Deliver(new CompassReading(v[0], v.Length > 2 ? v[2] : (double?)null, (MagnetometerAccuracy)(int)v[1]));
                        break;
                    case "gps":
                        // The values are latitude, longitude, altitude, accuracy and an optional
                        // fifth value, the heading, which is null when absent.
                        Geolocator.Deliver(new BasicGeoposition { Latitude = v[0], Longitude = v[1], Altitude = v[2] }, v[3], v.Length > 4 ? v[4] : (double?)null);
                        break;
                    case "gyrometer":
                        Windows.Devices.Sensors.Gyrometer.GetDefault().Deliver(new GyrometerReading(v[0], v[1], v[2]));
                        break;
                    case "inclinometer":
                        Windows.Devices.Sensors.Inclinometer.GetDefault().Deliver(new InclinometerReading((float)v[0], (float)v[1], (float)v[2]));
                        break;
                    case "orientation":
                        SimpleOrientationSensor.GetDefault().Deliver((Windows.Devices.Sensors.SimpleOrientation)(int)v[0]);
                        break;
                    case "camera":
                        // Activate needs DirectShow, which the stand-in has not, so only what works
                        // before it is shown.
                        using (var camera = new Camera.CaptureDevice(new DsDevice(string.Join(" ", words.Skip(1)), null)))
                        {
                            // The device name is the rest of the line rejoined with single spaces.
                            Console.WriteLine("camera Name={0} Capture={1}", camera.Name, camera.Capture() == null ? "no frame before Activate" : "a frame");
                        }

                        break;
                    default:
                        Console.Error.WriteLine("unknown sensor: " + words[0]);
                        break;
                }
            }
        }
    }
}
