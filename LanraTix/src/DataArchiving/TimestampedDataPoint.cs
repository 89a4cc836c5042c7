/*
 * Pairs one timestamp with one value; both are set only by the constructor, because the setters
 * are private.
 */
using System;

namespace LanraTix.DataArchiving
{
    public class TimestampedDataPoint
    {
        public TimestampedDataPoint(DateTime timestamp, double value)
        {
            Timestamp = timestamp;
            Value = value;
        }

        public DateTime Timestamp { get; private set; }
        public double Value { get; private set; }
    }
}
