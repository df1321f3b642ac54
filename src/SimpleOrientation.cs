/*
 * Relays changes from the default simple orientation sensor as SensorChanged events carrying the
 * orientation as an integer. No report interval is set, because this sensor fires on orientation
 * changes rather than at a fixed interval.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Sensors;

namespace SolriTor
{
    public class SimpleOrientation
    {
        private readonly SimpleOrientationSensor _simpleOrientation;
        public event EventHandler<ErrorMessageEventArgs> ErroredMessage;
        public event EventHandler<SimpleOrientationSensorChangedEventArgs> SensorChanged;

        /// <summary>
        /// A device without the sensor gets null from GetDefault, so no events are raised. Setup
        /// exceptions are caught.
        /// </summary>
        public SimpleOrientation()
        {
            try
            {
                _simpleOrientation = SimpleOrientationSensor.GetDefault();
                if (_simpleOrientation != null)
                {
                    _simpleOrientation.OrientationChanged += _simpleOrientation_OrientationChanged;
                }
            }
            catch (Exception ex)
            {
                ErroredMessage?.Invoke(this, new ErrorMessageEventArgs(ex.Message));
            }
        }

        void _simpleOrientation_OrientationChanged(SimpleOrientationSensor sender, SimpleOrientationSensorOrientationChangedEventArgs args)
        {
            Windows.Devices.Sensors.SimpleOrientation orientation = args.Orientation;

            // The cast passes the enum's underlying numeric value, so handlers must map it back to
            // an orientation themselves.
            SensorChanged?.Invoke(this, new SimpleOrientationSensorChangedEventArgs((int)orientation));
        }
    }
}
