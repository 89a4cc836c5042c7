/*
 * Holds behaviour shared by optical sensors on a port: limit-filtered value history, averaging
 * that runs either in hardware or in software, and throttled out-of-range reporting. The
 * constructor seeds the history, then sets history length, limits and reference through virtual
 * calls, so derived overrides run before their own constructors do. The history buffer carries 10
 * slots beyond HistoryCount, and HistoryCount is derived by subtracting them.
 */
using LanraTix.EventLogging;
using System;
using System.Linq;

namespace LanraTix.Instrumentation.Module.Sensor
{
    public abstract class OpticalSensorBase : DortevikSensorBase
    {

        private Port mPort;
        private int mAverageCount = 1;


        /// <summary>
        /// Out-of-range alarms are logged at most once per this many seconds. The event itself is
        /// raised on every call.
        /// </summary>
        private const int mOutOfRangeLogEventDelayInSeconds = 60;
        private DateTime mLastOutOfRangeDateTime = DateTime.MinValue;
        protected const int mDefaultBufferExtension = 10;

        public OpticalSensorBase(string name, string alias, double? initialValue, double? referenceValue,
            double minimum, double maximum, SensorType sensorType, Port port)
            : base(name, alias, sensorType)
        {
            mValueHistoryBuffer.Add(mValueAverageProvider.Calculate(initialValue));
            // Port is assigned before SetLimits and SetReference, because derived overrides read
            // Port settings during these calls.
            this.mPort = port;
            this.HistoryCount = ModuleManager.GetInstance().HistoryCount;
            this.SetLimits(minimum, maximum);
            // The fallback is the midpoint of the limits: limits 1530 and 1540 give a reference
            // of 1535.
            this.SetReference(referenceValue.HasValue ? referenceValue.Value : (this.Current != null && this.Current.HasValue ? this.Current.Value : (maximum + minimum) / 2));
        }

        internal int HistoryCount
        {
            // Example: a buffer length of 110 gives a HistoryCount of 100.
            get { return mValueHistoryBuffer.Length - mDefaultBufferExtension; }
            set
            {
                // Setting an equal count does nothing and raises no change event.
                if (this.HistoryCount != value)
                {
                    SetHistoryCount(value);
                    OnSensorChanged(new SensorChangedEventArgs(this, SensorChangedItem.PreTriggerScanCount, this.Alias));
                }
            }
        }

        internal double?[] HistoricalValues
        {
            get
            {
                double?[] versions = new double?[this.HistoryCount];
                Array.Copy(mValueHistoryBuffer.Items, versions, this.HistoryCount);
                return versions;
            }
        }

        public override double? Current
        {
            get
            {
                return mValueAverageProvider.Current;
            }
        }

        public override double? this[int index]
        {
            // History entries outside the current limits read as null, so changing the limits also
            // changes how old entries are reported.
            get { return (mValueHistoryBuffer[index] >= this.Minimum && mValueHistoryBuffer[index] <= this.Maximum) ? mValueHistoryBuffer[index] : null; }
        }

        #region Properties

        /// <summary>
        /// Gets the <see cref="Port"/> this sensor belongs to.
        /// </summary>
        public Port Port
        {
            get
            {
                return mPort;
            }
        }

        public override double Reference
        {
            get { return base.Reference; }
        }

        /// <summary>
        /// Gets the current value, or the midpoint between Minimum and Maximum values if there is no current value.
        /// </summary>
        public double CenterValue
        {
            // Falls back to the limit midpoint: limits 1530 and 1540 give 1535 when there is no
            // current value.
            get { return this.Current.HasValue ? this.Current.Value : ((this.Maximum + this.Minimum) / 2); ; }
        }

        public override int AverageCount
        {
            get { return mAverageCount; }
        }
        
        #endregion

        #region Events

        public event EventHandler<Instrumentation.Module.Sensor.SensorEventArgs> OutOfRange;

        #endregion

        #region Methods

        protected override string GetAutoAlias()
        {
            if (this.Index == null)
            {
                // A sensor without an Index gets an empty auto alias.
                return string.Empty;
            }
            else
            {
                return this.Port.GetNextSensorAlias(this.SensorType);
            }
        }

        protected virtual void OnOutOfRange(SensorEventArgs e, double[] values)
        {
            if (OutOfRange != null)
            {
                OutOfRange(this, e);
            }
            // DateTime.MinValue as the start value makes the first call log. Later calls log only
            // after more than 60 seconds.
            if (DateTime.Now.Subtract(mLastOutOfRangeDateTime).TotalSeconds > mOutOfRangeLogEventDelayInSeconds)
            {
                mLastOutOfRangeDateTime = DateTime.Now;
                string[] peaksFound = new string[values.Length];
                for (int index = 0; index < values.Length; index++)
                {
                    // Lists every value passed in, including entries already overwritten with -1.
                    peaksFound[index] = values[index].ToString(WavelengthFormatSpecifierDisplayed);
                }
                string details = string.Format("{0} '{1}' on {2} could not be located in wavelength range ( {3}, {4}m ). The following peaks were detected: {5}.",
                    this.SensorType == SensorType.FBG ? "FBG" : "Accelerometer",
                    this.Alias, this.Port, this.Minimum.ToString(WavelengthFormatSpecifierDisplayed), this.Maximum.ToString(WavelengthFormatSpecifierDisplayed),
                    string.Join(" ", peaksFound));
                this.LogDortevikEvent(details, DortevikEventSeverity.Alarm);
            }
        }

        protected virtual void SetHistoryCount(int count)
        {
            mValueHistoryBuffer.Length = count + mDefaultBufferExtension;
        }
        #endregion

        internal bool SetPeakAveragingInHardware()
        {
            bool result = true;
            // Returns true without sending when there is no Index or the module is disconnected. A
            // thrown exception returns false.
            if (this.Index != null && this.Port.Channel.Module.IsConnected)
            {
                try
                {
                    // Example: Index 0 becomes sensor 1 in the command.
                    int sensorIndex = this.Index.Value + 1; // Add 1 because index is zero based, but sensor numbers are one based.
                    this.Port.Channel.Module.ExecuteCommand("SET_NUM_AVERAGES", this.Port.PortNumber.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat),
                        sensorIndex.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat), this.AverageCount.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        internal override void ResetAveraging()
        {
            mValueAverageProvider.Reset();
            mValueHistoryBuffer.Reset();
        }

        public override bool SetAveraging(int peakAverageCount)
        {
            bool result = true;

            if (peakAverageCount <= 0)
            {
                // Zero or negative counts throw before any state changes.
                throw new DortevikException("Optical Sensor Peak Average Count must be greater than 0.");
            }

            // An unchanged count changes nothing and returns true.
            if (peakAverageCount != this.AverageCount)
            {
                LogDortevikEvent(string.Format("{0} '{1}' Average # changed from {2} to {3}", this.SensorType == SensorType.FBG ? "FBG" : "Accelerometer",
                    this.Alias, this.AverageCount, peakAverageCount), DortevikEventSeverity.Information);
                mAverageCount = peakAverageCount;
                if (Port.Channel.Module.PeakAveragingSupported)
                {
                    // With hardware averaging the software averager uses one point, so readings
                    // are not averaged twice.
                    mValueAverageProvider.NumberOfPoints = 1;
                    result &= SetPeakAveragingInHardware();
                }
                else
                {
                    mValueAverageProvider.NumberOfPoints = peakAverageCount;
                }
                OnSensorChanged(new SensorChangedEventArgs(this, SensorChangedItem.PeakAverageCount, this.Alias));
            }
            return result;
        }

        public override void Zero()
        {
            // Without a current value the reference stays unchanged.
            if (Current.HasValue)
            {
                this.SetReference(Current.Value);
            }
        }

    } // End of class:  OpticalSensorBase

} // End of namespace:  LanraTix.Instrumentation.Module.Sensor
