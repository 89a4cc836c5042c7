using System;
using System.Diagnostics.CodeAnalysis;

namespace LanraTix
{
    // Public for access to named values.
    public enum MeasurementType
    {
        Strain,
        Temperature,
        Pressure,
        Acceleration,
        Displacement,
        Wavelength,
        Angle,
        Custom,
        StrainRate
    }

    // Public for access to named values.
    public enum SensorType
    {
        /// <summary>
        /// NotSet is value zero, so a default SensorType reads as not set.
        /// </summary>
        NotSet,
        FBG,
        FabrePerot,
        Accelerometer
    }

    // Public for access to named values.
    public enum TransducerCompensationType
    {
        None,
        Positive,
        Negative
    }

    // Public for access to named values.
    [Flags]
    public enum TransducerStatus
    {
        /// <summary>
        /// Single bits that combine. Alarm and warning maximum together give 0x0A. No member names
        /// the empty value 0.
        /// </summary>
        AlarmMinimumExceeded = 0x00000001,
        AlarmMaximumExceeded = 0x00000002,
        WarningMinimumExceeded = 0x00000004,
        WarningMaximumExceeded = 0x00000008,
        MissingSensorDetected = 0x00000010
    }
}
