/*
 * Links a sensor to a slot in the module's native sensor data. Synchronize looks up the sensor's
 * name in the module's sensor list and stores its position. Update reads that position from each
 * data set, and TransmitSettingsToModule registers the sensor with the module when no position is
 * known. ClearPeakIndex drops the position.
 */
using LanraTix.EventLogging;
using System;
using System.Linq;

namespace LanraTix.Instrumentation.Module.Sensor
{
    public abstract class NativeSensorBase : OpticalSensorBase
    {

        private Instrumentation.Module.Hyperion.HyperionModule mModule;

        private int mNativeSensorIndex = -1;
        private bool mSensorLost = false;

        public NativeSensorBase(SensorType sensorType, string name, string alias, double? initialValue, double referenceValue,
            double minimum, double maximum, Port port)
            : base(name, alias, initialValue, referenceValue, minimum, maximum, sensorType, port)
        {
            // The as cast yields null for a module that is not a HyperionModule, and Update then
            // returns false.
            this.mModule = this.Port.Channel.Module as Instrumentation.Module.Hyperion.HyperionModule;
        }

        public double Distance { get; }

        internal bool Update(Instrumentation.Module.Hyperion.NativeSensorData nativeSensorData)
        {
            // Index -1 means Synchronize has not found this sensor's name yet.
            if (mModule == null || nativeSensorData == null || mNativeSensorIndex < 0)
            {
                return false;
            }

            if (mNativeSensorIndex < nativeSensorData.NumberOfSensors)
            {
                Update(nativeSensorData[mNativeSensorIndex]);
                mSensorLost = false;
                return true;
            }
            else
            {
                // Reports loss once until the sensor reappears, and pushes a null reading on every
                // such update.
                if (!this.mSensorLost)
                {
                    this.OnOutOfRange(new SensorEventArgs(this), nativeSensorData.ToArray());
                    this.mSensorLost = true;
                }
                Update(null);
                return false;
            }
        }

        internal bool Synchronize(string[] sensorNames)
        {
            // Name matching ignores case under the current culture. No match leaves -1.
            mNativeSensorIndex = Array.FindIndex(sensorNames, n => n.Equals(this.Name, StringComparison.CurrentCultureIgnoreCase));
            return mNativeSensorIndex >= 0;
        }

        internal override bool TransmitSettingsToModule()
        {

            bool success = true;
            success &= base.TransmitSettingsToModule();
            // Registers the sensor with the module only while no native index is known.
            // ClearPeakIndex re-enables this.
            if (mNativeSensorIndex < 0)
            {
                success &= mModule.AddSensor(this);
            }
            return success;

        }

        internal void ClearPeakIndex()
        {
            mNativeSensorIndex = -1;
        }

    } // End of class:  NativeSensorBase.

} // End of namespace:  LanraTix.Instrumentation.Module.Sensor
