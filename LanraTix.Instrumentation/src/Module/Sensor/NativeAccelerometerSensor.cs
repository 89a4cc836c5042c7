/*
 * Holds an accelerometer sensor served natively by the module, with its centre wavelength,
 * calibration factor, model and orientation flag. The constructor stores these values and then
 * inserts the sensor into the port's sensor list, ordered among the other native accelerometers.
 */
namespace LanraTix.Instrumentation.Module.Sensor
{
    public class NativeAccelerometerSensor : NativeSensorBase
    {

        public NativeAccelerometerSensor(string name, string alias, double centerWavelength, double calibrationFactor,
            AccelerometerModel accelerometerModel, bool fixedOrientation, double? initialValue, double referenceValue, double minimum,
            double maximum, Port port)
            : base(SensorType.Accelerometer, name, alias, initialValue, referenceValue, minimum, maximum, port)
        {
            this.CenterWavelength = centerWavelength;
            this.CalibrationFactor = calibrationFactor;
            this.AccelerometerModel = accelerometerModel;
            this.FixedOrientation = fixedOrientation;

            // Insert the Natvie Accelerometer sensor in sorted list based on its center wavelength. Add it in the list otherwise.
            int targetIndex = -1;  // It defines insert postion in sensor collection
            // The sort key is the stored CenterWavelength rather than the limit midpoint used for
            // gratings.
            double centerPos = this.CenterWavelength;
            for (int index = 0; index < port.Sensors.Count; index++)
            {
                // Only other NativeAccelerometerSensor entries are compared, so other sensor types
                // never set the insert position. Example: accelerometers at 1530 and 1560 with a
                // new one at 1545 insert it before the 1560 entry.
                if (port.Sensors[index] is NativeAccelerometerSensor && ((NativeAccelerometerSensor)port.Sensors[index]).CenterWavelength > centerPos)
                {
                    targetIndex = index;
                    break;
                }
            }
            if (targetIndex < 0)
            {
                port.Sensors.Add(this); // Insert at the end of the list
            }
            else
            {
                port.Sensors.Insert(targetIndex, this);
            }

        }

        public double CenterWavelength { get; set; }
        public double CalibrationFactor { get; set; }
        public AccelerometerModel AccelerometerModel { get; set; }
        public bool FixedOrientation { get; set; }

        public override string Configuration
        {
            get
            {
                return string.Format("{0}, CenterWavelength {1}, calibration factor = {2}, model = {3}, fixed orientation = {4}",
                    base.Configuration, CenterWavelength.ToString(WavelengthFormatSpecifierDisplayed), CalibrationFactor.ToString("F1"),
                    AccelerometerModel.ToString(), FixedOrientation.ToString());
            }
        }

        internal override bool TransmitSettingsToModule()
        {
            // Adds no settings of its own; the native base handles registration with the module.
            return base.TransmitSettingsToModule();
        }
    }
} // End of namespace:  LanraTix.Instrumentation.Module.Sensor
