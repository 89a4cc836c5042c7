/*
 * Immutable pair of a sensor name and value; DataArchive stores a NaN value as NULL.
 */
namespace LanraTix.DataArchiving
{
    public class NamedDataPoint
    {
        public NamedDataPoint(string name, double value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public double Value { get; private set; }
    }
}
