/*
 * Immutable payload for Compass.SensorChanged. It carries the headings in degrees, with true north
 * set to NaN when unavailable, and the accuracy as the integer value of MagnetometerAccuracy.
 */
namespace SolriTor
{
    using System;

    public sealed class CompassSensorChangedEventArgs : EventArgs
    {
        public CompassSensorChangedEventArgs(double magneticNorth, double trueNorth, int accuracy)
        {
            MagneticNorth = magneticNorth;
            TrueNorth = trueNorth;
            Accuracy = accuracy;
        }

        public double MagneticNorth { get; private set; }

        public double TrueNorth { get; private set; }

        public int Accuracy { get; private set; }
    }
}
