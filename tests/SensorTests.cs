using Windows.Devices.Geolocation;
using Windows.Devices.Sensors;
using Xunit;

namespace SolriTor.Tests
{
    // The usings stand outside the namespace, so that SolriTor's wrappers win over the
    // Windows.Devices.Sensors types of the same names.

    /// <summary>
    /// Each wrapper as a caller uses it: the stand-in device delivers a reading and SensorChanged
    /// carries it. The stand-in devices are shared, so these tests stay in one class and run in turn.
    /// </summary>
    public class SensorTests
    {
        [Fact]
        public void AccelerometerRaisesXYZ()
        {
            AccelerometerSensorChangedEventArgs seen = null;
            var accelerometer = new Accelerometer(100);
            accelerometer.SensorChanged += (sender, args) => seen = args;

            Windows.Devices.Sensors.Accelerometer.GetDefault().Deliver(new AccelerometerReading(0.1, -0.2, 0.98));

            Assert.Equal(100u, Windows.Devices.Sensors.Accelerometer.GetDefault().ReportInterval);
            // Values must pass through unchanged and in order: AccelerationX, Y and Z become X, Y
            // and Z, compared exactly.
            Assert.Equal(new[] { 0.1, -0.2, 0.98 }, new[] { seen.X, seen.Y, seen.Z });
        }

        [Fact]
        public void AmbientLightRaisesLux()
        {
            AmbientLightSensorChangedEventArgs seen = null;
            var light = new AmbientLight(200);
            light.SensorChanged += (sender, args) => seen = args;

            LightSensor.GetDefault().Deliver(new LightSensorReading(320.5f));

            Assert.Equal(200u, LightSensor.GetDefault().ReportInterval);
            // 320.5 has an exact binary form, so the comparison holds whether the wrapper keeps
            // the value as float or widens it to double.
            Assert.Equal(320.5f, seen.Illuminance);
        }

        [Fact]
        public void CompassRaisesHeadingsAndAccuracyWithNaNForNoTrueNorth()
        {
            CompassSensorChangedEventArgs seen = null;
            var compass = new Compass(300);
            compass.SensorChanged += (sender, args) => seen = args;

            Windows.Devices.Sensors.Compass.GetDefault().Deliver(new CompassReading(12.5, 14.0, MagnetometerAccuracy.High));

            Assert.Equal(300u, Windows.Devices.Sensors.Compass.GetDefault().ReportInterval);
            Assert.Equal(12.5, seen.MagneticNorth);
            Assert.Equal(14.0, seen.TrueNorth);
            // Accuracy is reported as MagnetometerAccuracy's number, and High is 3.
            Assert.Equal(3, seen.Accuracy);

            Windows.Devices.Sensors.Compass.GetDefault().Deliver(new CompassReading(12.5, null, MagnetometerAccuracy.Unreliable));

            // The second delivery overwrites seen; its null true north must come out as NaN, and
            // Unreliable as 1.
            Assert.True(double.IsNaN(seen.TrueNorth));
            Assert.Equal(1, seen.Accuracy);
        }

        [Fact]
        public void GPSRaisesPositionWithNaNForNoHeading()
        {
            GPSSensorChangedEventArgs seen = null;
            var gps = new GPS(1000);
            gps.SensorChanged += (sender, args) => seen = args;
            var position = new BasicGeoposition { Latitude = 35.68, Longitude = 139.76, Altitude = 40 };

            Geolocator.Deliver(position, 5, 90);

            // The expected order is latitude, longitude, altitude, accuracy, heading; the whole
            // numbers 40, 5 and 90 widen to double in this array.
            Assert.Equal(new[] { 35.68, 139.76, 40, 5, 90 }, new[] { seen.Latitudeh, seen.Longitude, seen.Altitude, seen.Accuracy, seen.Heading });

            Geolocator.Deliver(position, 5, null);

            // The same position with a null heading must give NaN.
            Assert.True(double.IsNaN(seen.Heading));
        }

        [Fact]
        public void GyrometerRaisesAngularVelocity()
        {
            GyrometerSensorChangedEventArgs seen = null;
            var gyrometer = new Gyrometer(400);
            gyrometer.SensorChanged += (sender, args) => seen = args;

            Windows.Devices.Sensors.Gyrometer.GetDefault().Deliver(new GyrometerReading(1, 2, 3));

            Assert.Equal(400u, Windows.Devices.Sensors.Gyrometer.GetDefault().ReportInterval);
            // The integer arguments 1, 2 and 3 become AngularVelocityX, Y and Z, which must arrive
            // unchanged as X, Y and Z.
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { seen.X, seen.Y, seen.Z });
        }

        [Fact]
        public void InclinometerRaisesPitchRollYawInOrder()
        {
            InclinometerSensorChangedEventArgs seen = null;
            var inclinometer = new Inclinometer(500);
            inclinometer.SensorChanged += (sender, args) => seen = args;

            Windows.Devices.Sensors.Inclinometer.GetDefault().Deliver(new InclinometerReading(10, 20, 30));

            Assert.Equal(500u, Windows.Devices.Sensors.Inclinometer.GetDefault().ReportInterval);
            // Pitch, roll and yaw must keep their places: 10, 20 and 30 are distinct, so any swap
            // fails.
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, new[] { seen.Pitch, seen.Roll, seen.Yaw });
        }

        [Fact]
        public void SimpleOrientationRaisesEnumValue()
        {
            SimpleOrientationSensorChangedEventArgs seen = null;
            var orientation = new SimpleOrientation();
            orientation.SensorChanged += (sender, args) => seen = args;

            SimpleOrientationSensor.GetDefault().Deliver(Windows.Devices.Sensors.SimpleOrientation.Faceup);

            // Faceup is 4 in the device's enum, and the wrapper must report that same number.
            Assert.Equal(4, seen.SimpleOrientation);
        }
    }
}
