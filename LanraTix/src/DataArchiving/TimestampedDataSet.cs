using System;
using System.Diagnostics.CodeAnalysis;

namespace LanraTix.DataArchiving
{
    //This class represents the logical datatype api should expect to return
    // any time multiple timestamps are present.
    /// <summary>
    /// This class represents the logical storage for archived data.
    /// All properties are public so that the data may be accessed without artificial overhead.
    /// The datatype is exposed in this manner because there are
    /// many views we can create on the storage of archive data.
    /// </summary>
    public class TimestampedDataSet
    {
        /// <summary>
        /// Stores the arrays as given, without copying them. Timestamps needs one entry per row of
        /// Values, and Names needs one entry per column.
        /// </summary>
        internal TimestampedDataSet(string[] names, long[] timestamps, double[,] values)
        {
            this.Names = names;
            this.Timestamps = timestamps;
            this.Values = values;
        }

        public string[] Names { get; private set; }

        public long[] Timestamps { get; private set; }

        /// <summary>
        /// Column0 = Sensor 0. ... ColumnN = Sensor N
        /// Row0 = Timestamp 0. ... RowN = Timestamp N 
        /// </summary>
        public double[,] Values { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists",
            Justification = "This class is intended to be an exposing of data. No internal data must be accessed by members.")]
        private const int _TimestampLengthInBytes = sizeof(long);
        private const int _ValueLengthInBytes = sizeof(double);

        /// <summary>
        /// Layout is every timestamp first, then Values row by row, each as 8 bytes in machine byte
        /// order. Names are left out. With 3 timestamps and 2 sensors this is 24 + 48 = 72 bytes.
        /// </summary>
        public byte[] AsBytes()
        {
            var timestampByteCount = Timestamps.Length * _TimestampLengthInBytes;
            var valueByteCount = (Values.GetLength(0) * Values.GetLength(1)) * _ValueLengthInBytes;
            var allBytes = new byte[timestampByteCount + valueByteCount];
            Buffer.BlockCopy(Timestamps, 0, allBytes, 0, timestampByteCount);
            Buffer.BlockCopy(Values, 0, allBytes, timestampByteCount, valueByteCount);
            return allBytes;
        }
    }
}
