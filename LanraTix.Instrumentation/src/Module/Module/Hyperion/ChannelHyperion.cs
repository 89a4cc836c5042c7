#region Using Directives

using System;
using System.Globalization;

using LanraTix.EventLogging;
using LanraTix.Configuration.XmlSettings;

#endregion

namespace LanraTix.Instrumentation.Module.Module.Hyperion
{
    /// <summary>
    /// Channel on a Hyperion module. It keeps its own detection setting id and sends it under the
    /// plain channel number.
    /// </summary>
    public class ChannelHyperion : Channel
    {
        #region Declarations

        /// <summary>
        /// Same value as HyperionPort.DefaultDetectionSettingId.
        /// </summary>
        private const int DefaultDetectionSettingId = 128; //Detection Setting 0 is Flexscan, 128 is for usual 60 dB dynamic range

        private int mDetectionSettingId = DefaultDetectionSettingId;

        #endregion

        #region Constructors

        internal ChannelHyperion(int channelNumber, DortevikModuleBase module)
            : base(channelNumber, module)
        {
        }

        #endregion

        #region Public Properties

        ///<summary>
        ///	Gets the detection setting id of this channel.
        ///</summary>
        public int DetectionSettingId
        {
            get { return mDetectionSettingId; }
        }


        #endregion

        #region Internal Properties

        #region Overridden Members

        ///<summary>
        /// Save the parameter settings stored on the host PC to the module
        ///</summary>
        ///	<remarks>
        ///  This method sends the index of refraction, the detection setting id
        ///  and the base channel parameters to the module.
        ///</remarks>
        /// <returns>
        ///	A boolean indicating whether the save was successful
        ///</returns>
        internal override bool TransmitSettingsToModule()
        {
            bool retVal = true;

            // The single & runs all three steps even if an earlier one returns false. The result
            // is true only if all succeed.
            retVal &= SetIndexOfRefraction() & SetDetectionSettingId() & base.TransmitSettingsToModule();

            return retVal;
        }

        public bool SetDetectionSettingId(int detectionSettingId)
        {
            // Event and log entry only on a change.
            if (mDetectionSettingId != detectionSettingId)
            {
                mDetectionSettingId = detectionSettingId;
                OnItemChanged(new ChannelChangedEventArgs(this, ChannelChangedItem.NoiseThreshold));
                Module.LogEvent(String.Format("Channel {0} Detection Setting Id changed to {1}.", ChannelNumber, detectionSettingId), DortevikEventSeverity.Information);

                OnConfigurationChanged();
            }


            // The id is transmitted on every call, whether or not it changed.
            return SetDetectionSettingId();
        }

        #endregion
        ///<summary>
        ///	Sets the detection setting id for the specified channel number in the module.
        ///</summary>
        ///<returns>
        ///	A boolean indicating whether transaction completed successfully.
        ///</returns>
        public bool SetDetectionSettingId()
        {
            bool retVal = true;

            try
            {
                // Nothing is sent while disconnected, and the stored value goes out later through
                // TransmitSettingsToModule. Numbers use the invariant culture so the command text
                // is locale-independent.
                if (Module.IsConnected)
                    Module.ExecuteCommand(
                        "SetChannelDetectionSettingId",
                        ChannelNumber.ToString(CultureInfo.InvariantCulture.NumberFormat),
                        mDetectionSettingId.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }
        #endregion

    }
}
