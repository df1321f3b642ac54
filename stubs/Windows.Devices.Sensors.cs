// Stand-in for the Windows Runtime's Windows.Devices.Sensors, which exists only on Windows and
// reads the device's sensors. Each sensor here is one default device with no hardware behind it:
// its Deliver call hands a reading to the ReadingChanged handlers, as the hardware does when it
// measures.
namespace Windows.Devices.Sensors
{
    using Windows.Foundation;

    /// <summary>
    /// What every stand-in sensor shares: one default device, its report interval in milliseconds
    /// and its ReadingChanged event.
    /// </summary>
    public abstract class StandInSensor<TSensor, TReading, TArgs>
        where TSensor : StandInSensor<TSensor, TReading, TArgs>, new()
        where TArgs : StandInReadingChangedEventArgs<TReading>, new()
    {
        private static readonly TSensor DefaultSensor = new TSensor();

        /// <summary>
        /// Always returns the one instance built when the type is first used, so every caller
        /// shares it; Windows' GetDefault instead returns null when the device has no such sensor.
        /// </summary>
        public static TSensor GetDefault()
        {
            return DefaultSensor;
        }

        public uint ReportInterval { get; set; }

        public event TypedEventHandler<TSensor, TArgs> ReadingChanged;

        /// <summary>
        /// Hands one reading to the ReadingChanged handlers.
        /// </summary>
        public void Deliver(TReading reading)
        {
            // The handlers run at once on the calling thread, whereas Windows raises
            // ReadingChanged on a thread of its own.
            ReadingChanged?.Invoke((TSensor)this, new TArgs { Reading = reading });
        }
    }

    /// <summary>
    /// The arguments of a ReadingChanged event: the reading that was measured.
    /// </summary>
    public abstract class StandInReadingChangedEventArgs<TReading>
    {
        public TReading Reading { get; internal set; }
    }

    public sealed class Accelerometer : StandInSensor<Accelerometer, AccelerometerReading, AccelerometerReadingChangedEventArgs>
    {
    }

    public sealed class AccelerometerReadingChangedEventArgs : StandInReadingChangedEventArgs<AccelerometerReading>
    {
    }

    /// <summary>
    /// Carries no Timestamp, unlike Windows' AccelerometerReading.
    /// </summary>
    public sealed class AccelerometerReading
    {
        public AccelerometerReading(double accelerationX, double accelerationY, double accelerationZ)
        {
            AccelerationX = accelerationX;
            AccelerationY = accelerationY;
            AccelerationZ = accelerationZ;
        }

        public double AccelerationX { get; private set; }

        public double AccelerationY { get; private set; }

        public double AccelerationZ { get; private set; }
    }

    public sealed class LightSensor : StandInSensor<LightSensor, LightSensorReading, LightSensorReadingChangedEventArgs>
    {
    }

    public sealed class LightSensorReadingChangedEventArgs : StandInReadingChangedEventArgs<LightSensorReading>
    {
    }

    public sealed class LightSensorReading
    {
        public LightSensorReading(float illuminanceInLux)
        {
            IlluminanceInLux = illuminanceInLux;
        }

        public float IlluminanceInLux { get; private set; }
    }

    public enum MagnetometerAccuracy
    {
        Unknown = 0,
        Unreliable = 1,
        Approximate = 2,
        High = 3,
    }

    public sealed class Compass : StandInSensor<Compass, CompassReading, CompassReadingChangedEventArgs>
    {
    }

    public sealed class CompassReadingChangedEventArgs : StandInReadingChangedEventArgs<CompassReading>
    {
    }

    public sealed class CompassReading
    {
        public CompassReading(double headingMagneticNorth, double? headingTrueNorth, MagnetometerAccuracy headingAccuracy)
        {
            HeadingMagneticNorth = headingMagneticNorth;
            HeadingTrueNorth = headingTrueNorth;
            HeadingAccuracy = headingAccuracy;
        }

        public double HeadingMagneticNorth { get; private set; }

        public double? HeadingTrueNorth { get; private set; }

        public MagnetometerAccuracy HeadingAccuracy { get; private set; }
    }

    public sealed class Gyrometer : StandInSensor<Gyrometer, GyrometerReading, GyrometerReadingChangedEventArgs>
    {
    }

    public sealed class GyrometerReadingChangedEventArgs : StandInReadingChangedEventArgs<GyrometerReading>
    {
    }

    public sealed class GyrometerReading
    {
        public GyrometerReading(double angularVelocityX, double angularVelocityY, double angularVelocityZ)
        {
            AngularVelocityX = angularVelocityX;
            AngularVelocityY = angularVelocityY;
            AngularVelocityZ = angularVelocityZ;
        }

        public double AngularVelocityX { get; private set; }

        public double AngularVelocityY { get; private set; }

        public double AngularVelocityZ { get; private set; }
    }

    public sealed class Inclinometer : StandInSensor<Inclinometer, InclinometerReading, InclinometerReadingChangedEventArgs>
    {
    }

    public sealed class InclinometerReadingChangedEventArgs : StandInReadingChangedEventArgs<InclinometerReading>
    {
    }

    public sealed class InclinometerReading
    {
        public InclinometerReading(float pitchDegrees, float rollDegrees, float yawDegrees)
        {
            PitchDegrees = pitchDegrees;
            RollDegrees = rollDegrees;
            YawDegrees = yawDegrees;
        }

        public float PitchDegrees { get; private set; }

        public float RollDegrees { get; private set; }

        public float YawDegrees { get; private set; }
    }

    public enum SimpleOrientation
    {
        NotRotated = 0,
        Rotated90DegreesCounterclockwise = 1,
        Rotated180DegreesCounterclockwise = 2,
        Rotated270DegreesCounterclockwise = 3,
        Faceup = 4,
        Facedown = 5,
    }

    /// <summary>
    /// Unlike the other sensors, it reports only changes of orientation, through
    /// OrientationChanged.
    /// </summary>
    public sealed class SimpleOrientationSensor
    {
        private static readonly SimpleOrientationSensor DefaultSensor = new SimpleOrientationSensor();

        /// <summary>
        /// Never null here, whereas Windows returns null where no such sensor exists.
        /// </summary>
        public static SimpleOrientationSensor GetDefault()
        {
            return DefaultSensor;
        }

        public event TypedEventHandler<SimpleOrientationSensor, SimpleOrientationSensorOrientationChangedEventArgs> OrientationChanged;

        /// <summary>
        /// Hands one change of orientation to the OrientationChanged handlers.
        /// </summary>
        public void Deliver(SimpleOrientation orientation)
        {
            OrientationChanged?.Invoke(this, new SimpleOrientationSensorOrientationChangedEventArgs { Orientation = orientation });
        }
    }

    public sealed class SimpleOrientationSensorOrientationChangedEventArgs
    {
        public SimpleOrientation Orientation { get; internal set; }
    }
}
