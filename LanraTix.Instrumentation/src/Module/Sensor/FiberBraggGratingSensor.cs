/*
 * Tracks one fiber Bragg grating on an optical port. The constructor places the sensor in the
 * port's sensor list, ordered by centre wavelength. Update(double[], ...) and
 * Update(SpectralPeakCollection) take peak data, pick the entry inside this sensor's limits, and
 * feed the wavelength and level averagers and their history buffers. Limits and reference are kept
 * in raw and distance-compensated forms, and Port.UseDistanceCompensation decides which form
 * Minimum, Maximum and Reference return. When the module supports compensation, the inactive
 * limits are stored as -1 until UpdateWavelengthLimits derives them, which
 * TransmitSettingsToModule does before sending the distance.
 */
using System;
using System.Linq;
using LanraTix.EventLogging;
using LanraTix.Instrumentation;
using LanraTix.Instrumentation.Module.Analysis;
using LanraTix.Instrumentation.Module.Data;

namespace LanraTix.Instrumentation.Module.Sensor
{
    /// <summary>
    /// Defines an optical sensor that monitors reflected light from a Fiber Bragg Grating.
    /// </summary>
    public class FiberBraggGratingSensor : OpticalSensorBase
    {
        /// <summary>
        /// Index in the last peak data where this sensor's peak matched. It is tried first on the
        /// next update, so a full scan is needed only when the peak is no longer at that position.
        /// </summary>
        private int mPeakIndex = 0;
        /// <summary>
        /// Null whenever the last spectral update found no matching peak or no in-range wavelength.
        /// </summary>
        private int? mCount = null;
        /// <summary>
        /// Latch that lets OnOutOfRange fire once per loss of the peak instead of on every update.
        /// It is cleared as soon as a peak matches again.
        /// </summary>
        private bool mTempPeakLost = false;
        /// <summary>
        /// The initial length of 1 holds the single seed entry. SetHistoryCount later resizes it to
        /// the history count plus 10. Field initializers run before the base constructor, so the
        /// buffer already exists when the base constructor's HistoryCount setter calls that
        /// override.
        /// </summary>
        private CircularBuffer<double?> mLevelHistoryBuffer = new CircularBuffer<double?>(1);
        /// <summary>
        /// Averages peak level separately from the wavelength averager inherited from the base.
        /// SetAveraging sets its window.
        /// </summary>
        private IAverageProvider<double?> mLevelAverageProvider = new RunningAverage();

        /// <summary>
        /// Creates a new instance of the <see cref="FiberBraggGratingSensor"/> class.
        /// </summary>
        /// <param name="name">Name of the sensor channel defined by module</param>
        /// <param name="alias">Name of the sensor specified by user</param>
        /// <param name="referenceWavelength">Nominal or ideal wavelength</param>
        /// <param name="wavelengthMinimum">Minimum wavelength limit of sensor</param>
        /// <param name="wavelengthMaximum">Maximum wavelength limit of sensor</param>
        /// <param name="port">The <see cref="Port"/> that the sensor belongs to</param>
        public FiberBraggGratingSensor(string name, string alias, double? initialWavelength, double referenceWavelength,
            double wavelengthMinimum, double wavelengthMaximum, Port port)
            : base(name, alias, initialWavelength, referenceWavelength, wavelengthMinimum, wavelengthMaximum, SensorType.FBG, port)
        {
            // Seeds the level history with whatever the averager yields for a missing reading.
            mLevelHistoryBuffer.Add(mLevelAverageProvider.Calculate(null));

            // Channel_ItemChanged recomputes limits and reference only when the channel's index of
            // refraction changes.
            Port.Channel.ItemChanged += Channel_ItemChanged;
            // Insert the FBG sensor in sorted list based on its center wavelength. Add it in the list otherwise.
            int targetIndex = -1;  // It defines insert postion in sensor collection
            // The base constructor has already called SetLimits, so Minimum and Maximum hold the
            // constructor limits here.
            double centerPos = (this.Maximum + this.Minimum) / 2;

            // Example: existing CenterValues 1530 and 1550, with new limits 1538 and 1542, give
            // centerPos 1540. Index 1 is the first larger value, so this sensor is inserted
            // between the two.
            for (int index = 0; index < port.Sensors.Count; index++)
            {
                // The test is strictly greater, so a sensor with an equal centre goes after the
                // existing ones. An empty list, or no larger centre, leaves targetIndex at -1 and
                // the sensor is appended.
                if (port.Sensors[index].CenterValue > centerPos)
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

        /// <summary>
        /// Routed through Wavelength, so an averaged value outside the limits reads as null here,
        /// unlike the base Current.
        /// </summary>
        public override double? Current { get { return this.Wavelength; } }
        
        /// <summary>
        /// Gets the wavelength of the peak currently being detected by the sensor, or <c>null</c> if no peak
        /// is being detected.
        /// </summary>
        public double? Wavelength
        {
            // Example: with limits 1544 to 1546, an average of 1546.3 returns null and an average
            // of 1545.0 is returned unchanged.
            get { return (mValueAverageProvider.Current >= this.Minimum && mValueAverageProvider.Current <= this.Maximum) ? mValueAverageProvider.Current : null; }
        }

        /// <summary>
        /// Minimum, Maximum and Reference each switch between the raw and compensated fields on the
        /// port's current setting, so toggling that setting changes their values with no call on
        /// this sensor.
        /// </summary>
        public override double Minimum
        {
            get { return !Port.UseDistanceCompensation ? mWavelengthMinimumRaw : mWavelengthMinimumCompensated; }
        }

        public override double Maximum
        {
            get { return !Port.UseDistanceCompensation ? mWavelengthMaximumRaw : mWavelengthMaximumCompensated; }
        }

        public override double Reference
        {
            get { return !Port.UseDistanceCompensation ? mWavelengthReferenceRaw : mWavelengthReferenceCompensated; }
        }

        /// <summary>
        /// Gets the level of the peak currently being detected, or <c>null</c> if no peak is being detected.
        /// </summary>
        public double? Level
        {
            get { return mLevelAverageProvider.Current; }
        }

        internal double?[] LevelHistory
        {
            get
            {
                double?[] versions = new double?[HistoryCount];
                // Copies only the first HistoryCount entries. The 10 extra slots added by
                // SetHistoryCount are left out of the returned array.
                Array.Copy(mLevelHistoryBuffer.Items, versions, HistoryCount);
                return versions;
            }
        }

        /// <summary>
        /// Gets the count of the (8-bit) power reading of data points within about 3 dB of maximum for all fitted peaks.
        /// This is not necessarily the number of points in the signal fitting the peak, but can provide feedback that things look good with the interrogator.
        /// </summary>
        public int? Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

        /// <summary>
        /// Every limit has a compensated and a raw field. A value of -1 marks a field left for
        /// UpdateWavelengthLimits to derive from its counterpart.
        /// </summary>
        private double mWavelengthMinimumCompensated;
        private double mWavelengthMaximumCompensated;
        private double mWavelengthMinimumRaw;
        private double mWavelengthMaximumRaw;
        private double mWavelengthReferenceRaw;
        private double mWavelengthReferenceCompensated;
        /// <summary>
        /// Starts at 0, so the limits and reference set during construction use distance 0.
        /// </summary>
        private double mDistance;

        /// <summary>
        /// Gets the minimum distance compensated wavelength limit.
        /// </summary>
        public double WavelengthMinimumCompensated
        {
            get { return mWavelengthMinimumCompensated; }
        }
        /// <summary>
        /// Gets the maximum distance compensated wavelength limit.
        /// </summary>
        public double WavelengthMaximumCompensated
        {
            get { return mWavelengthMaximumCompensated; }
        }
        /// <summary>
        /// Gets the minimum raw (not distance compensated) wavelength limit.
        /// </summary>
        public double WavelengthMinimumRaw
        {
            get { return mWavelengthMinimumRaw; }
        }
        /// <summary>
        /// Gets the maximum raw (not distance compensated) wavelength limit.
        /// </summary>
        public double WavelengthMaximumRaw
        {
            get { return mWavelengthMaximumRaw; }
        }

        /// <summary>
        /// Gets the distance between the interrogator and Optical Sensor (FBG or Accelerometer).
        /// </summary>
        public double Distance
        {
            get { return mDistance; }
        }
        public override string ToString()
        {
            return Current.HasValue ? string.Format("{0} ({1}, {2})", base.ToString(), this.Current, this.Level) : base.ToString();
        }

        public override bool SetAveraging(int peakAverageCount)
        {
            // With hardware peak averaging, the software level averager passes single readings
            // through. Otherwise it averages peakAverageCount readings, matching the choice the
            // base makes for wavelength.
            if (this.Port.Channel.Module.PeakAveragingSupported)
            {
                mLevelAverageProvider.NumberOfPoints = 1;
            }
            else
            {
                mLevelAverageProvider.NumberOfPoints = peakAverageCount;
            }
            return base.SetAveraging(peakAverageCount);
        }

        /// <summary>
        /// Gets a <see cref="string"/> containing the sensor's current configuration.
        /// </summary>
        public override string Configuration
        {
            get
            {
                return string.Format("{0}, Distance = {1} m", base.Configuration, this.Distance.ToString(DistanceFormatSpecifier));
            }
        }

        /// <summary>
        /// Sets the distance for the sensor.  This method may cause a change in the wavelength limits
        /// if <see cref="Optical.Port.UseDistanceCompensation"/> is <c>true</c>.
        /// </summary>
        public bool SetDistance(double distance, bool adjustWavelengthLimits)
        {
            bool success = true;
            // An unchanged distance logs nothing, keeps limits and averages as they are, and
            // returns true.
            if (distance != mDistance)
            {
                // The old distance is needed to undo the old compensation before applying the new
                // one.
                double originalDistance = mDistance;
                // These stay -1 when compensation is off or the module is disconnected. The
                // positive check below then skips SetLimits, and the limits keep their values.
                double newMinWavelength = -1;
                double newMaxWavelength = -1;
                this.LogDortevikEvent(string.Format("'{0}' Distance changed from '{1}' to '{2}'", Alias, mDistance.ToString(DistanceFormatSpecifier), distance.ToString(DistanceFormatSpecifier)), DortevikEventSeverity.Information);
                mDistance = distance;
                OnSensorChanged(new SensorChangedEventArgs(this, SensorChangedItem.Distance, this.Alias));
                if (adjustWavelengthLimits)
                {
                    if (Port.UseDistanceCompensation && Port.Channel.Module.IsConnected)
                    {
                        // Converts the old compensated limit back to raw at the old distance, then
                        // compensates it at the new distance. The compensated window shifts with
                        // the distance while the underlying raw limit stays fixed.
                        newMinWavelength = Port.Channel.Module.GetCompensatedWavelength(Port.Channel.Module.GetUncompensatedWavelength(this.WavelengthMinimumCompensated, originalDistance, Port.Channel.IndexOfRefraction), mDistance, Port.Channel.IndexOfRefraction);
                        newMaxWavelength = Port.Channel.Module.GetCompensatedWavelength(Port.Channel.Module.GetUncompensatedWavelength(this.WavelengthMaximumCompensated, originalDistance, Port.Channel.IndexOfRefraction), mDistance, Port.Channel.IndexOfRefraction);
                    }
                    if (newMinWavelength > 0 && newMaxWavelength > 0)
                    {
                        SetLimits(newMinWavelength, newMaxWavelength);
                    }
                }
                else
                {
                    // Passes the current active limits back in, so only the inactive side is
                    // rewritten, to -1 or a copy, and it is re-derived later for the new distance.
                    SetWavelengthLimits();
                }
                SetReference();
                // Clears the averagers and histories, so no averaged value spans readings taken
                // before and after the distance change.
                ResetAveraging();
            }
            return success;
        }

        public override void SetReference(double wavelengthReference)
        {
            // Uses the sensor's current distance for any conversion to the inactive form.
            SetReference(wavelengthReference, this.Distance);
        }

        public void SetWavelengthLimits(double wavelengthMinimum, double wavelengthMaximum, double distance)
        {
            bool valueChanged = false;
            // Only the side the port is using is compared and can set valueChanged. The other side
            // becomes -1 when the module supports compensation (filled in by
            // UpdateWavelengthLimits), or a plain copy otherwise.
            if (this.Port.UseDistanceCompensation)
            {
                if (mWavelengthMinimumCompensated != wavelengthMinimum)
                {
                    mWavelengthMinimumCompensated = wavelengthMinimum;
                    valueChanged = true;
                }
                this.mWavelengthMinimumRaw = Port.Channel.Module.DistanceCompensationSupported ? -1 : wavelengthMinimum;

                if (mWavelengthMaximumCompensated != wavelengthMaximum)
                {
                    mWavelengthMaximumCompensated = wavelengthMaximum;
                    valueChanged = true;
                }
                this.mWavelengthMaximumRaw = Port.Channel.Module.DistanceCompensationSupported ? -1 : wavelengthMaximum;

            }
            else
            {
                if (mWavelengthMinimumRaw != wavelengthMinimum)
                {
                    mWavelengthMinimumRaw = wavelengthMinimum;
                    valueChanged = true;
                }
                this.mWavelengthMinimumCompensated = Port.Channel.Module.DistanceCompensationSupported ? -1 : wavelengthMinimum;

                if (mWavelengthMaximumRaw != wavelengthMaximum)
                {
                    mWavelengthMaximumRaw = wavelengthMaximum;
                    valueChanged = true;
                }
                this.mWavelengthMaximumCompensated = Port.Channel.Module.DistanceCompensationSupported ? -1 : wavelengthMaximum;

            }
            // Logs and raises the change event only when an active limit actually changed value.
            if (valueChanged)
            {
                LogDortevikEvent(string.Format("'{0}' Wavelength Limits changed to ({1}, {2}).", Alias, wavelengthMinimum.ToString(WavelengthFormatSpecifierDisplayed),
                    wavelengthMaximum.ToString(WavelengthFormatSpecifierDisplayed)), DortevikEventSeverity.Information);
                OnSensorChanged(new SensorChangedEventArgs(this, SensorChangedItem.WavelengthLimit, this.Alias));
            }
        }

        public override void SetLimits(double minimum, double maximum)
        {
            // Runs the base first, then stores the limits in the raw or compensated fields.
            base.SetLimits(minimum, maximum);
            SetWavelengthLimits(minimum, maximum, this.Distance);
        }

        /// <summary>
        /// Sets the wavelength limits.
        /// </summary>
        /// <remarks>
        /// The method uses the current wavelength limit and distance values to update the corresponding compensated
        /// or uncompensated value.
        /// </remarks>
        public void SetWavelengthLimits()
        {
            // Because the active values are passed back unchanged, no log entry or event results.
            // The call only resets the inactive side.
            SetWavelengthLimits(Minimum, Maximum, Distance);
        }

        internal bool Update(double[] wavelengths, int count, bool searchAllWavelengths)
        {
            bool result = false;
            double? wavelength = null;
            // The bounds check guards against a cached index left over from a longer earlier
            // array. Without searchAllWavelengths, only this cached position is tried.
            if (mPeakIndex < count && IsSensorPeak(wavelengths[mPeakIndex]))
            {
                wavelength =  wavelengths[mPeakIndex];
                // Overwrites the matched entry with -1 in the caller's array, so the change is
                // visible to whoever passes the same array on.
                wavelengths[mPeakIndex] = -1;
            }
            else if (searchAllWavelengths)
            {
                // Scans in order and takes the first in-range entry. Example: peaks 1530.1 and
                // 1545.2 with limits 1544 to 1546 select index 1, which becomes the new
                // mPeakIndex.
                for (int index = 0; index < count; index++)
                {
                    if (IsSensorPeak(wavelengths[index]))
                    {
                        mPeakIndex = index;
                        wavelength = wavelengths[index];
                        wavelengths[mPeakIndex] = -1;
                        break;
                    }
                }
            }

            // When nothing matched and no search was requested, nothing is pushed and false is
            // returned, so a later call with searchAllWavelengths true can still locate the peak.
            if (wavelength.HasValue || searchAllWavelengths)
            {
                Update(wavelength);
                if (!wavelength.HasValue)
                {
                    if (!mTempPeakLost)
                    {
                        OnOutOfRange(new SensorEventArgs(this), wavelengths);
                        mTempPeakLost = true;
                    }
                }
                else
                {
                    mTempPeakLost = false;
                }
                result = true;
            }
            return result;
        }

        internal void Update(SpectralPeakCollection spectralPeaks)
        {
            SpectralPeak spectralPeak = null;

            // Unlike the array overload, this one falls back to a full scan every time the cached
            // index misses.
            if (mPeakIndex < spectralPeaks.Count && IsSensorPeak(spectralPeaks[mPeakIndex]))
            {
                spectralPeak = spectralPeaks[mPeakIndex];
            }
            else
            {
                for (int index = 0; index < spectralPeaks.Count; index++)
                {
                    if (IsSensorPeak(spectralPeaks[index]))
                    {
                        mPeakIndex = index;
                        spectralPeak = spectralPeaks[index];
                        break;
                    }
                }
            }

            // A level is recorded only when a peak matched and the averaged Wavelength is already
            // in range. The wavelength averager must therefore reflect the current scan before
            // this runs. Otherwise a null level is pushed.
            if (spectralPeak != null && (this.Wavelength.HasValue))
            {
                this.mCount = spectralPeak.Count;
                this.mLevelHistoryBuffer.Add(mLevelAverageProvider.Calculate(spectralPeak.Level));
            }
            else
            {
                this.mCount = null;
                this.mLevelHistoryBuffer.Add(mLevelAverageProvider.Calculate(null));
            }
        }

        /// <summary>
        /// Resets the base wavelength averaging, then the level averager and level history, so both
        /// histories restart together.
        /// </summary>
        internal override void ResetAveraging()
        {
            base.ResetAveraging();
            mLevelAverageProvider.Reset();
            this.mLevelHistoryBuffer.Reset();
        }

        /// <summary>
        /// Fills the sides marked -1 by converting from their counterparts. Example: a compensated
        /// minimum of 1540 with raw -1 gets raw = GetUncompensatedWavelength(1540, Distance, index
        /// of refraction).
        /// </summary>
        internal void UpdateWavelengthLimits()
        {
            // Raw is checked first. If both raw and compensated limits are negative, raw is
            // computed from the negative compensated values.
            if (mWavelengthMinimumRaw < 0 || mWavelengthMaximumRaw < 0)
            {
                mWavelengthMinimumRaw = Port.Channel.Module.GetUncompensatedWavelength(mWavelengthMinimumCompensated, this.Distance, Port.Channel.IndexOfRefraction);
                mWavelengthMaximumRaw = Port.Channel.Module.GetUncompensatedWavelength(mWavelengthMaximumCompensated, this.Distance, Port.Channel.IndexOfRefraction);
            }
            else if (mWavelengthMinimumCompensated < 0 || mWavelengthMaximumCompensated < 0)
            {
                mWavelengthMinimumCompensated = Port.Channel.Module.GetCompensatedWavelength(mWavelengthMinimumRaw, this.Distance, Port.Channel.IndexOfRefraction);
                mWavelengthMaximumCompensated = Port.Channel.Module.GetCompensatedWavelength(mWavelengthMaximumRaw, this.Distance, Port.Channel.IndexOfRefraction);
            }

            // The reference follows the same rule independently of the limits.
            if (mWavelengthReferenceRaw < 0)
            {
                mWavelengthReferenceRaw = Port.Channel.Module.GetUncompensatedWavelength(mWavelengthReferenceCompensated, this.Distance, Port.Channel.IndexOfRefraction);
            }
            else if (mWavelengthReferenceCompensated < 0)
            {
                mWavelengthReferenceCompensated = Port.Channel.Module.GetCompensatedWavelength(mWavelengthReferenceRaw, this.Distance, Port.Channel.IndexOfRefraction);
            }
        }

        internal bool SetDistance()
        {
            bool result = true;
            // With no Index, nothing is sent and true is returned.
            if (this.Index != null)
            {
                try
                {
                    // Sends distance 0 when compensation is off, so the module applies no distance
                    // offset.
                    double distance = Port.UseDistanceCompensation ? this.Distance : 0;
                    result = Port.Channel.Module.SetPeakWavelengthDistance(Port, this.Index.Value, distance);
                }
                catch (Exception)
                {
                    // Any exception from the module call is reported as false instead of
                    // propagating.
                    result = false;
                }
            }
            return result;
        }

        internal override bool TransmitSettingsToModule()
        {
            bool result = true;
            // Results are combined with &=, so one failed step makes the whole transmit false.
            result &= base.TransmitSettingsToModule();
            if (Port.Channel.Module.DistanceCompensationSupported)
            {
                // The -1 placeholders are filled before the distance is sent, so the local limits
                // are complete afterwards.
                this.UpdateWavelengthLimits();
                result &= SetDistance();
            }
            if (Port.Channel.Module.ModuleType == ModuleType.SM130)
            {
                // The result of this call is not folded into the returned value.
                this.SetPeakAveragingInHardware();
            }
            return result;
        }

        internal bool IsSensorPeak(SpectralPeak spectralPeak)
        {
            // Both bounds are inclusive: with limits 1544 to 1546, a peak at exactly 1546 matches.
            return spectralPeak.Wavelength >= this.Minimum && spectralPeak.Wavelength <= this.Maximum;
        }

        internal bool IsSensorPeak(double wavelength)
        {
            return wavelength >= this.Minimum && wavelength <= this.Maximum;
        }

        protected override void  SetHistoryCount(int count)
        {
            // Adds the same 10-slot extension the base uses for the value history, so both buffers
            // keep equal lengths.
            mLevelHistoryBuffer.Length = count + 10;
            base.SetHistoryCount(count);
        }


        /// <summary>
        /// Unlike the limits, the inactive reference is converted immediately when the module
        /// supports compensation, not marked with -1.
        /// </summary>
        private void SetReference(double wavelengthReference, double distance)
        {
            bool valueChanged = false;
            if (this.Port.UseDistanceCompensation)
            {
                if (wavelengthReference != mWavelengthReferenceCompensated)
                {
                    mWavelengthReferenceCompensated = wavelengthReference;
                    valueChanged = true;
                }
                mWavelengthReferenceRaw = Port.Channel.Module.DistanceCompensationSupported ? Port.Channel.Module.GetUncompensatedWavelength(wavelengthReference, distance, Port.Channel.IndexOfRefraction) : wavelengthReference;
            }
            else
            {
                if (wavelengthReference != mWavelengthReferenceRaw)
                {
                    mWavelengthReferenceRaw = wavelengthReference;
                    valueChanged = true;
                }
                mWavelengthReferenceCompensated = Port.Channel.Module.DistanceCompensationSupported ? Port.Channel.Module.GetCompensatedWavelength(wavelengthReference, distance, Port.Channel.IndexOfRefraction) : wavelengthReference;

            }
            // Only a change on the active side logs and raises the event.
            if (valueChanged)
            {
                this.LogDortevikEvent(string.Format("'{0}' reference changed to '{1}'", this.Alias, wavelengthReference.ToString(WavelengthFormatSpecifierDisplayed)), DortevikEventSeverity.Information);
                OnSensorChanged(new SensorChangedEventArgs(this, SensorChangedItem.Reference, this.Alias));
            }
        }

        private void Channel_ItemChanged(object sender, ChannelChangedEventArgs e)
        {
            // Refractive index feeds every conversion, so the inactive limits and reference are
            // rebuilt from the active ones.
            if (e.ChangedItem == ChannelChangedItem.IndexOfRefraction)
            {
                this.SetWavelengthLimits();
                this.SetReference();
            }
        }


    } // End of class:  FiberBraggGratingSensor.
} // End of namespace:  LanraTix.Instrumentation.Module.Sensor
