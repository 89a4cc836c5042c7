namespace LanraTix.Instrumentation.Module.Sensor
{
    /// <summary>
    /// Contains information about an event that occurs when some state of a sensor is changed.
    /// </summary>
    public class SensorChangedEventArgs : DortevikItemChangedEventArgs<DortevikSensorBase, SensorChangedItem>
    {
        /// <summary>
        /// Alias at the time the change event was raised, kept so handlers can identify the sensor
        /// even if the alias changes afterwards.
        /// </summary>
        private string mOriginalAlias;

        internal SensorChangedEventArgs(DortevikSensorBase sensor, SensorChangedItem sensorChangedItem, string originalAlias)
            : base(sensor, sensorChangedItem)
        {
            this.mOriginalAlias = originalAlias;
        }

        /// <summary>
        /// Gets the original alias of the Sensor that was changed.
        /// </summary>
        public string OriginalAlias
        {
            get { return mOriginalAlias; }
        }

    } // End of class:  SensorChangedEventArgs.
} // End of namespace
