using System.Runtime.InteropServices;

namespace LanraTix.Instrumentation.Module.Module.Hyperion
{
    /// <summary>
    /// Explicit 56-byte layout: 24 bytes of common fields, then sixteen 2-byte peak counts (24 + 16
    /// * 2 = 56). Offsets and Size must stay matched to each other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 56)]
    public struct HyperionPeakDataHeader
    {
        [FieldOffset(0)]
        public ushort HeaderLength;  // Number of bytes for this header, renders support for future expansions of header
        //   lengths; all fields must match until HeaderLength provided in the header

        [FieldOffset(2)]
        public ushort Unused1;   // Alignment to 4 bytes

        [FieldOffset(4)]
        public uint	Unused2;        // Alignment to 8 bytes

        [FieldOffset(8)]
        public ulong SerialNumber; // Instrument serial number, unique identifier for the instrument

        [FieldOffset(16)]
        public ulong Timestamp;    // Unix timestamp; 1 = 1 nanosecond

        /// <summary>
        /// With PeakWavelengthSizeInBytes at 8, a count of 3 corresponds to 3 * 8 = 24 bytes of
        /// peak values.
        /// </summary>
        [FieldOffset(24)]
        public ushort Channel1PeakCount;

        [FieldOffset(26)]
        public ushort Channel2PeakCount;

        [FieldOffset(28)]
        public ushort Channel3PeakCount;

        [FieldOffset(30)]
        public ushort Channel4PeakCount;

        [FieldOffset(32)]
        public ushort Channel5PeakCount;

        [FieldOffset(34)]
        public ushort Channel6PeakCount;

        [FieldOffset(36)]
        public ushort Channel7PeakCount;

        [FieldOffset(38)]
        public ushort Channel8PeakCount;

        [FieldOffset(40)]
        public ushort Channel9PeakCount;

        [FieldOffset(42)]
        public ushort Channel10PeakCount;

        [FieldOffset(44)]
        public ushort Channel11PeakCount;

        [FieldOffset(46)]
        public ushort Channel12PeakCount;

        [FieldOffset(48)]
        public ushort Channel13PeakCount;

        [FieldOffset(50)]
        public ushort Channel14PeakCount;

        [FieldOffset(52)]
        public ushort Channel15PeakCount;

        [FieldOffset(54)]
        public ushort Channel16PeakCount;
    }

    /// <summary>
    /// Explicit 48-byte layout: 24 common bytes, two 8-byte doubles, a 4-byte count and two 2-byte
    /// fields (24 + 16 + 4 + 4 = 48).
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    public struct HyperionFullSpectrumDataHeader
    {
        [FieldOffset(0)]
        public ushort HeaderLength;  // Number of bytes for this header (includes these 2 bytes in the count!),
        //   renders support for future expansions of header lengths; all fields
        //   must match until HeaderLength provided in the header

        [FieldOffset(2)]
        public ushort Unused1;   // Alignment to 4 bytes

        [FieldOffset(4)]
        public uint Unused2;        // Alignment to 8 bytes

        [FieldOffset(8)]
        public ulong SerialNumber; // Instrument serial number, unique identifier for the instrument

        [FieldOffset(16)]
        public ulong Timestamp;    // Unix timestamp; 1 = 1 nanosecond

        [FieldOffset(24)]
        public double WavelengthStartInNanometers;	// Calculated wavelength for first field in 'data' array, in nanometers

        /// <summary>
        /// Point k lies at start + k * increment. With start 1510.0 and increment 0.005, point 200
        /// lies at 1511.0 nm.
        /// </summary>
        [FieldOffset(32)]
        public double WavelengthIncrementInNanometers; // Spacing of data points in the 'data' array, in nanometers

        [FieldOffset(40)]
        public uint NumberOfPoints;    // Number of data points in the channel data

        [FieldOffset(44)]
        public ushort ChannelCount;    // Number of channels included in data segment;

        [FieldOffset(46)]
        public ushort Unused3;
    }
}
