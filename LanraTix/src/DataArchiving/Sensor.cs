/*
 * Plain data holder describing one sensor: a name, the first and last timestamps, the lowest and
 * highest values, and how many points it has; it contains no logic.
 */
using System;

namespace LanraTix.DataArchiving
{
    public class Sensor
    {
        public string Name { get; set; }

        public DateTime MinimumTimestamp { get; set; }

        public DateTime MaximumTimestamp { get; set; }

        public double MinimumValue { get; set; }

        public double MaximumValue { get; set; }

        public int NumberOfPoints { get; set; }
    }
}
