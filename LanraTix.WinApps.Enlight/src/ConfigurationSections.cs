/*
 * Holds the application's settings as plain classes of get/set properties, whose field
 * initializers and constructors supply the defaults a new object starts with. The XmlInclude
 * attributes on DataLogConfiguration, ModuleConfiguration and PortConfiguration tell XmlSerializer
 * about their derived types, so a member declared as the base type can hold and round-trip a
 * derived instance. Three static helpers turn settings into objects: ModuleConfiguration.Create
 * picks a module subclass by ModuleType and fills it with channels through
 * ChannelConfiguration.Create, PortConfiguration.Create picks a port subclass the same way, and
 * SensorConfiguration.CreateSensor builds a runtime sensor on a given Port from one sensor entry.
 * Several collection getters create an empty collection whenever their field is null, so those
 * members never read as null.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using LanraTix.DataLogging;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.DataLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;
using static LanraTix.WinApps.Enlight.Controls.TransducerIndicator;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Settings for a command interface: an on/off flag that starts false, and a port number that
    /// starts at the mDefaultPort constant.
    /// </summary>
    public class CommandInterfaceConfiguration
    {
        const int mDefaultPort = 1853;

        private bool mEnabled;
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public int Port
        {
            get { return mPort; }
            set { mPort = value; }
        }
        /// <summary>
        /// Declared after the property that uses it, but the field initializer still runs at
        /// construction, so a new instance reports the default port before any setter is called.
        /// </summary>
        private int mPort = mDefaultPort;
    }

    /// <summary>
    /// Hyperion port settings that add a valley flag and a detection setting id to the common
    /// PortConfiguration members; PortConfiguration.Create returns this type for
    /// ModuleType.Hyperion.
    /// </summary>
    public class PortConfigurationHyperion : PortConfiguration
    {
        private bool mDetectValley;
        /// <summary>
        /// Starts from the default id exposed by HyperionPort, so a port created without stored
        /// settings uses that value.
        /// </summary>
        private int mChannelDetectionSettingId = LanraTix.Instrumentation.Module.Hyperion.HyperionPort.DefaultDetectionSettingId;

        public PortConfigurationHyperion()
        { }

        public bool DetectValley
        {
            get { return mDetectValley; }
            set { mDetectValley = value; }
        }

        public int ChannelDetectionSettingId
        {
            get { return mChannelDetectionSettingId; }
            set { mChannelDetectionSettingId = value; }
        }
    }

    /// <summary>
    /// Hyperion module settings; ModuleConfiguration.Create builds this type for
    /// ModuleType.Hyperion and then adds the channels to it.
    /// </summary>
    public class ModuleConfigurationHyperion : ModuleConfiguration
    {
        /// <summary>
        /// The base constructor runs first and creates the empty Channels collection; this body
        /// then overwrites the base defaults, so the inherited Port default is replaced by
        /// HyperionModule.DefaultPort.
        /// </summary>
        internal ModuleConfigurationHyperion()
        {
            ModuleType = ModuleType.Hyperion;
            Port = Instrumentation.Module.Hyperion.HyperionModule.DefaultPort;
        }

        private int mDataInterleave = 1;
        public int DataInterleave
        {
            get { return mDataInterleave; }
            set { mDataInterleave = value; }
        }

        /// <summary>
        /// The backing field name differs from the public property HardwareDataRateInHz; callers
        /// only see the property, and the default rate is 1000 Hz.
        /// </summary>
        private int mLaserScanSpeedInHz = 1000;
        public int HardwareDataRateInHz
        {
            get { return mLaserScanSpeedInHz; }
            set { mLaserScanSpeedInHz = value; }
        }
    }

    /// <summary>
    /// FTP connection settings; the string members start as empty strings rather than null, and
    /// UseCompression starts false.
    /// </summary>
    public class FtpServerConfiguration
    {
        public string HostAddress
        {
            get { return mHostAddress; }
            set { mHostAddress = value; }
        }
        private string mHostAddress = string.Empty;

        public string Username
        {
            get { return mUsername; }
            set { mUsername = value; }
        }
        private string mUsername = string.Empty;

        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }
        private string mPassword = string.Empty;

        public bool UseCompression { get; set; }
    }

    /// <summary>
    /// Settings for where data logs are stored and who receives them. LocalDataStoragePath and
    /// EmailAddress start as null, while both file-naming flags start true.
    /// </summary>
    public class DataLogManagerConfiguration
    {
        public string LocalDataStoragePath
        {
            get { return mLocalDataStoragePath; }
            set { mLocalDataStoragePath = value; }
        }
        private string mLocalDataStoragePath;

        public bool OrganizeStoragePathByYearAndMonth
        {
            get { return mOrganizeStoragePathByYearAndMonth; }
            set { mOrganizeStoragePathByYearAndMonth = value; }
        }
        private bool mOrganizeStoragePathByYearAndMonth = true;

        public bool AppendTimestampToFileName
        {
            get { return mAppendTimestampToFileName; }
            set { mAppendTimestampToFileName = value; }
        }
        private bool mAppendTimestampToFileName = true;

        public string EmailAddress
        {
            get { return mEmailAddress; }
            set { mEmailAddress = value; }
        }
        private string mEmailAddress;
    }

    /// <summary>
    /// Adds sensor selection, FBG output, trigger flags and sensor name lists to the data log
    /// settings it inherits. Its collection getters create an empty collection whenever the stored
    /// one is null, so assigning null through a setter lasts only until the next read, which
    /// returns a new empty collection.
    /// </summary>
    public class DataLogSensorConfiguration : DataLogModuleConfiguration
    {
        public TransducerSelectionType SelectionType
        {
            get { return mSelectionType; }
            set { mSelectionType = value; }
        }
        private TransducerSelectionType mSelectionType;

        public bool OutputFbgValues
        {
            get { return mOutputFbgValues; }
            set { mOutputFbgValues = value; }
        }
        /// <summary>
        /// OutputFbgValues and all three trigger flags default to true, while SelectionType starts
        /// at its enum's zero value.
        /// </summary>
        private bool mOutputFbgValues = true;

        #region Triggers

        public bool TriggerOnWarning
        {
            get { return mTriggerOnWarning; }
            set { mTriggerOnWarning = value; }
        }
        private bool mTriggerOnWarning = true;

        public bool TriggerOnAlarm
        {
            get { return mTriggerOnAlarm; }
            set { mTriggerOnAlarm = value; }
        }
        private bool mTriggerOnAlarm = true;

        public bool TriggerOnSensorMissing
        {
            get { return mTriggerOnSensorMissing; }
            set { mTriggerOnSensorMissing = value; }
        }
        private bool mTriggerOnSensorMissing = true;

        public Collection<string> TriggeredSensorNames
        {
            get
            {
                if (mTriggerSensorNames == null) { mTriggerSensorNames = new Collection<string>(); }
                return mTriggerSensorNames;
            }
            set { mTriggerSensorNames = value; }
        }
        private Collection<string> mTriggerSensorNames;

        #endregion

        #region Logged Names and Sensors

        public Collection<string> LoggedSensorNames
        {
            get
            {
                if (mLoggedSensorNames == null) { mLoggedSensorNames = new Collection<string>(); }
                return mLoggedSensorNames;
            }
            set { mLoggedSensorNames = value; }
        }
        private Collection<string> mLoggedSensorNames;

        /// <summary>
        /// Unlike the two name collections, this array is not created on read: it stays null until
        /// assigned, so readers must handle null.
        /// </summary>
        public string[] LoggedNames
        {
            get { return mLoggedNames; }
            set { mLoggedNames = value; }
        }
        private string[] mLoggedNames;

        #endregion
    }

    /// <summary>
    /// Adds per-module output settings to DataLogConfiguration and is itself the base of
    /// DataLogSensorConfiguration.
    /// </summary>
    public class DataLogModuleConfiguration : DataLogConfiguration
    {
        /// <summary>
        /// SaveInterval starts at 1, TimestampFormat at Full and OutputModuleConfiguration at true;
        /// no range is checked on assignment.
        /// </summary>
        public int SaveInterval
        {
            get { return mSaveInterval; }
            set { mSaveInterval = value; }
        }
        private int mSaveInterval = 1;

        /// <summary>
        /// Identifies how to handle timestamps for the output file.
        /// </summary>
        public TimestampFormat TimestampFormat
        {
            get { return mTimestampFormat; }
            set { mTimestampFormat = value; }
        }
        private TimestampFormat mTimestampFormat = TimestampFormat.Full;

        public bool OutputModuleConfiguration
        {
            get { return mOutputModuleConfiguration; }
            set { mOutputModuleConfiguration = value; }
        }
        private bool mOutputModuleConfiguration = true;
    }

    /// <summary>
    /// Container for data log configuration.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(DataLogModuleConfiguration))]
    [System.Xml.Serialization.XmlInclude(typeof(DataLogSensorConfiguration))]
    [System.Xml.Serialization.XmlInclude(typeof(DataLogSensorTriggeredConfiguration))]
    public class DataLogConfiguration
    {
        /// <summary>
        /// These constants seed the split-criteria fields below: the size is multiplied out to
        /// bytes for storage and the minute count is widened to a double.
        /// </summary>
        private const int mDefaultMaximumFileSizeInKiloBytes = 256;   // 256 KB before we generate another file
        private const int mDefaultMaximuFileTimeInMinutes = 10;     // Generate another file after 10 minutes.

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        private string mName;

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }
        private string mFileName;

        public DurationControl DurationControl
        {
            get { return mDurationControl; }
            set { mDurationControl = value; }
        }
        private DurationControl mDurationControl;

        public Duration TotalDuration
        {
            get { return mTotalDuration; }
            set { mTotalDuration = value; }
        }
        /// <summary>
        /// The three Duration defaults give a new log a total duration of 1 hour, a 10 second
        /// acquisition and a 1 minute repeat interval; DurationControl, StartType and
        /// AcquistionType have no initializers and so start at their enums' zero values.
        /// </summary>
        private Duration mTotalDuration = new Duration(1, DurationType.Hours);

        public StartType StartType
        {
            get { return mStartType; }
            set { mStartType = value; }
        }
        private StartType mStartType;

        public DateTime StartTime
        {
            get { return mStartTime; }
            set { mStartTime = value; }
        }
        /// <summary>
        /// DateTime.MinValue is the stored start time until one is set.
        /// </summary>
        private DateTime mStartTime = DateTime.MinValue;

        /// <summary>
        /// XmlSerializer names elements after public properties, so renaming AcquistionType would
        /// change the element name used for serialized instances.
        /// </summary>
        public AcquisitionType AcquistionType
        {
            get { return mAcquisitionType; }
            set { mAcquisitionType = value; }
        }
        private AcquisitionType mAcquisitionType;

        public Duration AcquisitionDuration
        {
            get { return mAcquisitionDuration; }
            set { mAcquisitionDuration = value; }
        }
        private Duration mAcquisitionDuration = new Duration(10, DurationType.Seconds);

        public Duration RepeatInterval
        {
            get { return mRepeatInterval; }
            set { mRepeatInterval = value; }
        }
        private Duration mRepeatInterval = new Duration(1, DurationType.Minutes);

        #region File Split Criteria

        /// <summary>
        /// FileSizeLimitType starts at its enum's zero value; both the time limit and the size
        /// limit below are stored whichever kind it selects.
        /// </summary>
        public FileLimitType FileSizeLimitType
        {
            get { return mFileSizeLimitType; }
            set { mFileSizeLimitType = value; }
        }
        private FileLimitType mFileSizeLimitType;

        public double MaximumFileTimeInMinutes
        {
            get { return mMaximumFileTimeInMinutes; }
            set { mMaximumFileTimeInMinutes = value; }
        }
        private double mMaximumFileTimeInMinutes = mDefaultMaximuFileTimeInMinutes;

        /// <summary>
        /// Only bytes are stored: the getter divides by 1024 and the setter multiplies by 1024. For
        /// example, setting 256 stores 262144 bytes and reads back 256. Because the product must
        /// fit in an int, values round-trip only up to 2,097,151 KB.
        /// </summary>
        public int MaximumFileSizeInKiloBytes
        {
            get { return mMaximumFileSizeInBytes / 1024; }
            set { mMaximumFileSizeInBytes = value * 1024; }
        }
        private int mMaximumFileSizeInBytes = mDefaultMaximumFileSizeInKiloBytes * 1024;

        /// <summary>
        /// CloseFileOnAcquisitionComplete, IncludePreTriggerData, AutoReset and
        /// ResetDurationOnPostTrigger all default to true.
        /// </summary>
        public bool CloseFileOnAcquisitionComplete
        {
            get { return mCloseFileOnAcquisitionComplete; }
            set { mCloseFileOnAcquisitionComplete = value; }
        }
        private bool mCloseFileOnAcquisitionComplete = true;

        public bool IncludePreTriggerData
        {
            get { return mIncludePreTriggerData; }
            set { mIncludePreTriggerData = value; }
        }
        private bool mIncludePreTriggerData = true;

        public bool AutoReset
        {
            get { return mAutoReset; }
            set { mAutoReset = value; }
        }
        private bool mAutoReset = true;

        public bool ResetDurationOnPostTrigger
        {
            get { return mResetDurationOnPostTrigger; }
            set { mResetDurationOnPostTrigger = value; }
        }
        private bool mResetDurationOnPostTrigger = true;

        #endregion

        public bool OutputHeader
        {
            get { return mOutputHeader; }
            set { mOutputHeader = value; }
        }
        private bool mOutputHeader = true;

        public bool OutputLoggingDetails
        {
            get { return mOutputLoggingDetails; }
            set { mOutputLoggingDetails = value; }
        }
        private bool mOutputLoggingDetails = true;

        public bool ExcludeResetFiles
        {
            get { return mExcludeResetFiles; }
            set { mExcludeResetFiles = value; }
        }
        /// <summary>
        /// ExcludeResetFiles, EmailEnabled and FtpEnabled default to false, unlike the two output
        /// flags above, which default to true.
        /// </summary>
        private bool mExcludeResetFiles;

        public bool EmailEnabled
        {
            get { return mEmailEnabled; }
            set { mEmailEnabled = value; }
        }
        private bool mEmailEnabled;

        public bool FtpEnabled
        {
            get { return mFtpEnabled; }
            set { mFtpEnabled = value; }
        }
        private bool mFtpEnabled;
    }

    /// <summary>
    /// Adds no members, so it differs from DataLogSensorConfiguration only by its runtime type; the
    /// XmlInclude on DataLogConfiguration lists it so it can be serialized where the base type is
    /// declared.
    /// </summary>
    public class DataLogSensorTriggeredConfiguration : DataLogSensorConfiguration
    { }

    /// <summary>
    /// One email subscription: an address, a name, an on/off flag that starts false, and three
    /// DortevikEventSeverity values, one each for application, instrument and sensor events, all
    /// starting at the enum's zero value.
    /// </summary>
    public class EmailEventNotificationConfiguration
    {
        public string EmailAddress
        {
            get { return mEmailAddress; }
            set { mEmailAddress = value; }
        }
        private string mEmailAddress;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        private string mName;

        public DortevikEventSeverity ApplicationEventSeverities
        {
            get { return mApplicationEventSeverities; }
            set { mApplicationEventSeverities = value; }
        }
        private DortevikEventSeverity mApplicationEventSeverities;

        public DortevikEventSeverity InstrumentEventSeverities
        {
            get { return mInstrumentEventSeverities; }
            set { mInstrumentEventSeverities = value; }
        }
        private DortevikEventSeverity mInstrumentEventSeverities;

        public DortevikEventSeverity SensorEventSeverities
        {
            get { return mSensorEventSeverities; }
            set { mSensorEventSeverities = value; }
        }
        private DortevikEventSeverity mSensorEventSeverities;

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        private bool mEnabled;
    }

    /// <summary>
    /// Email server settings. Port 25 is the standard SMTP port and the host defaults to localhost;
    /// SSL and login start off, and the credential and return-address strings start empty rather
    /// than null.
    /// </summary>
    public class EmailServerConfiguration
    {
        public string ReturnAddress
        {
            get { return mReturnAddress; }
            set { mReturnAddress = value; }
        }
        private string mReturnAddress = string.Empty;

        public string HostName
        {
            get { return mHostname; }
            set { mHostname = value; }
        }
        private string mHostname = "localhost";

        public int Port
        {
            get { return mPort; }
            set { mPort = value; }
        }
        private int mPort = 25;

        public bool EnableSsl
        {
            get { return mEnableSsl; }
            set { mEnableSsl = value; }
        }
        private bool mEnableSsl;

        public bool LoginRequired
        {
            get { return mLoginRequired; }
            set { mLoginRequired = value; }
        }
        private bool mLoginRequired;

        public string Username
        {
            get { return mUsername; }
            set { mUsername = value; }
        }
        private string mUsername = string.Empty;

        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }
        private string mPassword = string.Empty;
    }

    /// <summary>
    /// SM130 module settings; the constructor replaces the base class's address and port defaults
    /// after the base constructor has run.
    /// </summary>
    public class ModuleConfigurationSM130 : ModuleConfiguration
    {
        internal ModuleConfigurationSM130()
        {
            ModuleType = ModuleType.SM130;
            IPAddress = "10.0.0.126";
            Port = 1852;
        }

        private int mDataInterleave = 1;
        public int DataInterleave
        {
            get { return mDataInterleave; }
            set { mDataInterleave = value; }
        }
    }

    /// <summary>
    /// Container for module configuration.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(ModuleConfigurationSM125))]
    [System.Xml.Serialization.XmlInclude(typeof(ModuleConfigurationSM130))]
    [System.Xml.Serialization.XmlInclude(typeof(ModuleConfigurationHyperion))]
    public class ModuleConfiguration
    {
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        string mName = string.Empty;

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }
        private string mDescription = string.Empty;

        public ModuleType ModuleType
        {
            get { return mModuleType; }
            set { mModuleType = value; }
        }
        /// <summary>
        /// The base default is Hyperion; each subclass constructor shown sets its own ModuleType,
        /// so only an instance of the base class itself keeps this default unchanged.
        /// </summary>
        private ModuleType mModuleType = ModuleType.Hyperion;

        public MuxLevel MuxLevel
        {
            get { return mMuxLevel; }
            set { mMuxLevel = value; }
        }
        /// <summary>
        /// No initializer, so MuxLevel starts at its enum's zero value; Create reads it to enable
        /// ports before any caller can change it.
        /// </summary>
        private MuxLevel mMuxLevel;

        public int ChannelCount
        {
            get { return mChannelCount; }
            set { mChannelCount = value; }
        }
        /// <summary>
        /// ChannelCount defaults to Channel.MaxChannelCount but is only stored here; Create always
        /// adds Channel.MaxChannelCount channels without reading it.
        /// </summary>
        private int mChannelCount = Channel.MaxChannelCount;

        public Collection<ChannelConfiguration> Channels
        {
            get { return mChannels; }
            set
            {
                // Assignment happens only when the reference differs and there is no null check,
                // so null can be stored and a later read of Channels then returns null, unlike the
                // collections elsewhere in this file that are created on read.
                if (mChannels != value) { mChannels = value; }
            }
        }
        private Collection<ChannelConfiguration> mChannels;

        public bool ScanEnabled
        {
            get { return mScanEnabled; }
            set { mScanEnabled = value; }
        }
        private bool mScanEnabled = true;

        public bool IsConnected
        {
            get { return mIsConnected; }
            set { mIsConnected = value; }
        }
        private bool mIsConnected = true;

        public string IPAddress
        {
            get { return mIPAddress; }
            set { mIPAddress = value; }
        }
        private string mIPAddress = "10.0.0.122";

        /// <summary>
        /// The base defaults of port 50000 and a 5 second timeout apply to any subclass that does
        /// not replace them; the SM130 and Hyperion constructors replace Port, the SM125
        /// constructor does not, and none change the timeout.
        /// </summary>
        public int Port
        {
            get { return mPort; }
            set { mPort = value; }
        }
        private int mPort = 50000;

        public int TimeoutInSeconds
        {
            get { return mTimeoutInSeconds; }
            set { mTimeoutInSeconds = value; }
        }
        private int mTimeoutInSeconds = 5;

        public int WavelengthTrackingWindow
        {
            get { return mWavelengthTrackingWindow; }
            set { mWavelengthTrackingWindow = value; }
        }
        private int mWavelengthTrackingWindow = 400; // nanometers

        /// <summary>
        /// Create a module configuration of type ModuleType.
        /// </summary>
        /// <remarks>
        /// This constructor provides support for serialization.
        /// </remarks>
        internal ModuleConfiguration()
        {
            // Channels starts empty, not null; Create relies on this so that the index of each
            // channel it adds equals its loop index.
            mChannels = new Collection<ChannelConfiguration>();
        }

        internal static ModuleConfiguration Create(ModuleType moduleType)
        {
            // Picks the concrete subclass for the module type; any value without a case throws a
            // plain Exception whose message names the type, so no partly filled configuration is
            // returned.
            ModuleConfiguration mc = null;

            switch (moduleType)
            {
                case ModuleType.SM125:
                    mc = new ModuleConfigurationSM125();
                    break;
                case ModuleType.SM130:
                    mc = new ModuleConfigurationSM130();
                    break;
                case ModuleType.Hyperion:
                    mc = new ModuleConfigurationHyperion();
                    break;
                default:
                    throw new Exception("Configuration.Create does not have specifed type for Module Type " + moduleType);
            }

            // Builds Channel.MaxChannelCount channels numbered from 1, since
            // ChannelConfiguration.Create receives channelIndex + 1. Each channel is added through
            // the private field and then read back through Channels at the same index.
            for (int channelIndex = 0; channelIndex < Channel.MaxChannelCount; channelIndex++)
            {
                mc.mChannels.Add(ChannelConfiguration.Create(channelIndex + 1, moduleType));
                for (int portIndex = 0; portIndex < mc.Channels[channelIndex].Ports.Count; portIndex++)
                {
                    // A port is enabled when its index is at most the integer value of MuxLevel.
                    // None of the constructors shown set MuxLevel, so here it is still the enum's
                    // zero value and only port index 0 is enabled; if MuxLevel cast to 3, indexes
                    // 0 through 3 would be enabled and the rest disabled.
                    mc.Channels[channelIndex].Ports[portIndex].Enabled = portIndex <= (int)mc.MuxLevel;
                }
            }

            return mc;
        }
    }

    /// <summary>
    /// SM125 module settings; the constructor sets only ModuleType, so the address and port keep
    /// the base class defaults.
    /// </summary>
    public class ModuleConfigurationSM125 : ModuleConfiguration
    {
        internal ModuleConfigurationSM125()
        {
            ModuleType = LanraTix.Instrumentation.Module.ModuleType.SM125;
        }

        private bool mNormalized = true;
        public bool IsNormalized
        {
            get { return mNormalized; }
            set { mNormalized = value; }
        }
    }

    /// <summary>
    /// Event notification settings: an on/off flag that starts false, an aggregation time of 10
    /// seconds, and a list of email subscriptions.
    /// </summary>
    public class EventNotificationConfiguration
    {
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        private bool mEnabled;

        public int AggregationTimeInSeconds
        {
            get { return mAggregationTimeInSeconds; }
            set { mAggregationTimeInSeconds = value; }
        }
        private int mAggregationTimeInSeconds = 10;

        public Collection<EmailEventNotificationConfiguration> Subscriptions
        {
            get
            {
                // Creates an empty list whenever the field is null, including after null was
                // assigned, so Subscriptions never reads as null.
                if (mEmailEventNotificationConfigurations == null)
                {
                    mEmailEventNotificationConfigurations = new Collection<EmailEventNotificationConfiguration>();
                }
                return mEmailEventNotificationConfigurations;
            }
            set
            {
                mEmailEventNotificationConfigurations = value;
            }
        }
        private Collection<EmailEventNotificationConfiguration> mEmailEventNotificationConfigurations;
    }

    /// <summary>
    /// Container for port configuration.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(PortConfigurationSM125))]
    [System.Xml.Serialization.XmlInclude(typeof(PortConfigurationHyperion))]
    public class PortConfiguration
    {
        /// <summary>
        /// PortNumber has no default; Create sets it after choosing the subclass.
        /// </summary>
        public int PortNumber
        {
            get { return mPortNumber; }
            set { mPortNumber = value; }
        }
        private int mPortNumber;

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        private bool mEnabled;

        public bool UseDistanceCompensation
        {
            get { return mUseDistanceCompensation; }
            set { mUseDistanceCompensation = value; }
        }
        private bool mUseDistanceCompensation;

        public double GapInNanometers
        {
            get { return mGapInNanometers; }
            set { mGapInNanometers = value; }
        }
        /// <summary>
        /// The default gap of 1.0 nm and width of 2.0 nm live in this base class, so they apply to
        /// every port type.
        /// </summary>
        private double mGapInNanometers = 1.0d;

        public double WidthInNanometers
        {
            get { return mWidthInNanometers; }
            set { mWidthInNanometers = value; }
        }
        private double mWidthInNanometers = 2.0d;

        public Collection<SensorConfiguration> Sensors
        {
            get
            {
                // Created on first read when null; the setter can still store null, which the next
                // read replaces with a new empty collection.
                if (mSensors == null) { mSensors = new Collection<SensorConfiguration>(); }
                return mSensors;
            }
            set
            {
                if (mSensors != value) { mSensors = value; }
            }
        }
        private Collection<SensorConfiguration> mSensors;

        /// <summary>
        /// Create a PortConfiguration object based upon the module type.
       /// </summary>
        internal static PortConfiguration Create(int portNumber, ModuleType moduleType)
        {
            // SM130 has no port subclass and gets a plain PortConfiguration, while SM125 and
            // Hyperion get their own subclasses. Any other module type throws before PortNumber is
            // set.
            PortConfiguration pc;

            switch (moduleType)
            {
                case ModuleType.SM125:
                    pc = new PortConfigurationSM125();
                    break;
                case ModuleType.SM130:
                    pc = new PortConfiguration();
                    break;
                case ModuleType.Hyperion:
                    pc = new PortConfigurationHyperion();
                    break;
                default:
                    throw new Exception("PortConfiguration.Create does not have specifed Port type for Module Type " + moduleType);
            }
            // The number is applied after construction because none of the constructors called
            // here take it.
            pc.PortNumber = portNumber;
            return pc;
        }
    }

    /// <summary>
    /// SM125 port settings: two thresholds, a width, a width level and a valley flag. Width is a
    /// separate field from the inherited WidthInNanometers, so the two can hold different values,
    /// 0.1 and 2.0 by default.
    /// </summary>
    public class PortConfigurationSM125 : PortConfiguration
    {
        /// <summary>
        /// Both thresholds default to negative values, -50 and -8, and no range is checked when
        /// they are set.
        /// </summary>
        private double mThreshold = -50.0d;
        private double mRelativeThreshold = -8.0d;
        private bool mDetectValley;
        private double mWidth = 0.1;     // nanometers
        private double mWidthLevel = 3.0d;

        public PortConfigurationSM125() { }

        public double Threshold
        {
            get { return mThreshold; }
            set { mThreshold = value; }
        }

        public double RelativeThreshold
        {
            get { return mRelativeThreshold; }
            set { mRelativeThreshold = value; }
        }

        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public double WidthLevel
        {
            get { return mWidthLevel; }
            set { mWidthLevel = value; }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether or not the port uses valleys.
        /// By default, port detection uses peaks.
        /// </summary>
        public bool DetectValley
        {
            get { return mDetectValley; }
            set { mDetectValley = value; }
        }
    }

    /// <summary>
    /// Container for sensor configuration.
    /// </summary>
    public class SensorConfiguration
    {
        /// <summary>
        /// SensorType has no initializer, so a new entry has the enum's zero value; CreateSensor
        /// builds a sensor only for FBG and Accelerometer.
        /// </summary>
        public SensorType SensorType
        {
            get { return mSensorType; }
            set { mSensorType = value; }
        }
        private SensorType mSensorType;

        public bool AutoAlias
        {
            get { return mAutoAlias; }
            set { mAutoAlias = value; }
        }
        /// <summary>
        /// AutoAlias defaults to true and PeakAverageCount to 1, while Reference, Alpha, both
        /// wavelength limits, Distance, CenterWavelength and CalibrationFactor all default to 0.
        /// </summary>
        private bool mAutoAlias = true;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        private string mName = string.Empty;

        public string Alias
        {
            get { return mAlias; }
            set { mAlias = value; }
        }
        private string mAlias = string.Empty;

        public double Reference
        {
            get { return mReference; }
            set { mReference = value; }
        }
        private double mReference;

        public int PeakAverageCount
        {
            get { return mPeakAverageCount; }
            set { mPeakAverageCount = value; }
        }
        private int mPeakAverageCount = 1;

        public double Alpha
        {
            get { return mAlpha; }
            set { mAlpha = value; }
        }
        private double mAlpha;

        public double WavelengthMinimum
        {
            get { return mWavelengthMinimum; }
            set { mWavelengthMinimum = value; }
        }
        private double mWavelengthMinimum;

        public double WavelengthMaximum
        {
            get { return mWavelengthMaximum; }
            set { mWavelengthMaximum = value; }
        }
        private double mWavelengthMaximum;

        public double Distance
        {
            get { return mDistance; }
            set { mDistance = value; }
        }
        private double mDistance;

        public double CenterWavelength
        {
            get { return mCenterWavelength; }
            set { mCenterWavelength = value; }
        }
        private double mCenterWavelength;

        public double CalibrationFactor
        {
            get { return mCalibrationFactor; }
            set { mCalibrationFactor = value; }
        }
        private double mCalibrationFactor;

        public AccelerometerModel AccelerometerModel
        {
            get { return mAccelerometerModel; }
            set { mAccelerometerModel = value; }
        }
        private AccelerometerModel mAccelerometerModel;

        public bool FixedOrientation
        {
            get { return mFixedOrientation; }
            set { mFixedOrientation = value; }
        }
        private bool mFixedOrientation;
        
        /// <summary>
        /// Helper method to create a sensor on the specified port from a sensor configuration.
        /// </summary>
        internal static void CreateSensor(SensorConfiguration sensorConfiguration, Port port)
        {
            // Only the FBG and Accelerometer types build a sensor; any other SensorType leaves
            // sensor null, and the method returns at the null check without doing anything with
            // the port.
            DortevikSensorBase sensor = null;
            switch (sensorConfiguration.SensorType)
            {
                case SensorType.FBG:
                    // Both constructors receive the target port and null for the nullable double
                    // argument; the method returns nothing and keeps no reference to the new
                    // sensor.
                    sensor = new FiberBraggGratingSensor(
                        sensorConfiguration.Name, 
                        sensorConfiguration.Alias, 
                        (double?)null, 
                        sensorConfiguration.Reference, 
                        sensorConfiguration.WavelengthMinimum, 
                        sensorConfiguration.WavelengthMaximum, port);
                    break;
                case SensorType.Accelerometer:
                    // The accelerometer also takes center wavelength, calibration factor, model
                    // and orientation from the configuration, and uses the same Reference and
                    // wavelength limits as the FBG case.
                    sensor = new NativeAccelerometerSensor(
                        sensorConfiguration.Name,
                        sensorConfiguration.Alias,
                        sensorConfiguration.CenterWavelength,
                        sensorConfiguration.CalibrationFactor,
                        sensorConfiguration.AccelerometerModel,
                        sensorConfiguration.FixedOrientation,
                        (double?)null,
                        sensorConfiguration.Reference,
                        sensorConfiguration.WavelengthMinimum,
                        sensorConfiguration.WavelengthMaximum, 
                        port);
                    break;
            }

            if (sensor == null) { return; }

            // Averaging, Alpha and AutoAlias are applied after construction through
            // DortevikSensorBase, so they apply to both sensor kinds.
            sensor.SetAveraging(sensorConfiguration.PeakAverageCount);
            sensor.Alpha = sensorConfiguration.Alpha;
            sensor.AutoAlias = sensorConfiguration.AutoAlias;

            // Distance is set only on sensors that are FiberBraggGratingSensor instances, which
            // also covers any subclass of it; the second argument is always passed as false.
            if (sensor != null && sensor is FiberBraggGratingSensor)
            { ((FiberBraggGratingSensor)sensor).SetDistance(sensorConfiguration.Distance, false); }
        }
    }

    /// <summary>
    /// Sound alarm settings: the feature starts disabled, but every play and latch flag defaults to
    /// true, and each event category has its own WAV file name.
    /// </summary>
    public class SoundAlarmManagerConfiguration
    {
        #region Sound Alarm Properties

        /// <summary>
        /// Enables or disables the sound alarm feature.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
        private bool mEnabled;

        /// <summary>
        /// Gets or sets the duration in seconds to wait between successive sound files.
        /// </summary>
        public double PlayIntervalInSeconds
        {
            get { return mPlayIntervalInSeconds; }
            set { mPlayIntervalInSeconds = value; }
        }
        private double mPlayIntervalInSeconds = 1.0d;

        /// <summary>
        /// Gets or sets the root path used for storing soundalarm WAV files.
        /// </summary>
        public string SoundFilePath
        {
            get { return mSoundFilePath; }
            set { mSoundFilePath = value; }
        }
        /// <summary>
        /// Starts at Sensomatic3000.DefaultPathSound; the three file names below are bare names
        /// with no directory part.
        /// </summary>
        private string mSoundFilePath = Sensomatic3000.DefaultPathSound;

        /// <summary>
        /// Gets or sets the file name of the sound file associated with alarms.
        /// </summary>
        public string AlarmSoundFileName
        {
            get { return mAlarmSoundFileName; }
            set { mAlarmSoundFileName = value; }
        }
        private string mAlarmSoundFileName = "Alarm.wav";

        /// <summary>
        /// Gets or sets the file name of the sound file associated with warnings.
        /// </summary>
        public string WarningSoundFileName
        {
            get { return mWarningSoundFileName; }
            set { mWarningSoundFileName = value; }
        }
        private string mWarningSoundFileName = "Warning.wav";

        /// <summary>
        /// Gets or sets the file name of the sound file associated with miscellaneous events
        /// (not alarms or warnings).
        /// </summary>
        public string OtherSoundFileName
        {
            get { return mOtherSoundFileName; }
            set { mOtherSoundFileName = value; }
        }
        private string mOtherSoundFileName = "Other.wav";

        /// <summary>
        /// Identifies whether or not an alarm event will trigger a sound alarm.
        /// </summary>
        public bool PlaySoundOnAlarm
        {
            get { return mPlaySoundOnAlarm; }
            set { mPlaySoundOnAlarm = value; }
        }
        private bool mPlaySoundOnAlarm = true;

        /// <summary>
        /// Identifies whether or not a warning event will trigger a sound alarm.
        /// </summary>
        public bool PlaySoundOnWarning
        {
            get { return mPlaySoundOnWarning; }
            set { mPlaySoundOnWarning = value; }
        }
        private bool mPlaySoundOnWarning = true;

        /// <summary>
        /// PlaySoundOnOther and the three latch flags, one each for alarm, warning and other, all
        /// default to true like the play flags above.
        /// </summary>
        public bool PlaySoundOnOther
        {
            get { return mPlaySoundOnOther; }
            set { mPlaySoundOnOther = value; }
        }
        private bool mPlaySoundOnOther = true;

        public bool LatchSoundOnAlarm
        {
            get { return mLatchSoundOnAlarm; }
            set { mLatchSoundOnAlarm = value; }
        }
        private bool mLatchSoundOnAlarm = true;

        public bool LatchSoundOnWarning
        {
            get { return mLatchSoundOnWarning; }
            set { mLatchSoundOnWarning = value; }
        }
        private bool mLatchSoundOnWarning = true;

        public bool LatchSoundOnOther
        {
            get { return mLatchSoundOnOther; }
            set { mLatchSoundOnOther = value; }
        }
        private bool mLatchSoundOnOther = true;

        #endregion
    }

    /// <summary>
    /// Container for transducer image monitor configuration.
    /// </summary>
    public class TransducerImageMonitorConfiguration
    {
        #region Transducer Indicator Properties

        /// <summary>
        /// Collection of transducer indicators shown on the image monitor.
        /// </summary>
        public Collection<TransducerIndicatorConfiguration> TransducerIndicators
        {
            get 
            {
                // Created on first read when null, and the setter stores any reference it is
                // given, null included, so a null assignment lasts only until the next read.
                if (mTransducerIndicators == null) { mTransducerIndicators = new Collection<TransducerIndicatorConfiguration>(); }
                return mTransducerIndicators; 
            }
            set
            {
                if (mTransducerIndicators != value)
                {
                    mTransducerIndicators = value;
                }
            }
        }
        private Collection<TransducerIndicatorConfiguration> mTransducerIndicators;
        #endregion
    }

    /// <summary>
    /// Placement of one indicator: the constructor sets a null transducer name, both positions to
    /// 0.5 and Visible to false, while ViewMode keeps its enum's zero value.
    /// </summary>
    public class TransducerIndicatorConfiguration
    {
        private string mTransducerName;
        private double mXPosition;
        private double mYPosition;
        private TransducerIndicatorViewMode mViewMode;
        private bool mVisible;

        public TransducerIndicatorConfiguration()
        {
            mTransducerName = null;
            mXPosition = 0.5;
            mYPosition = 0.5;
            mVisible = false;
        }

        public string TransducerName
        {
            get { return mTransducerName; }
            set { mTransducerName = value; }
        }

        public double XPosition
        {
            get { return mXPosition; }
            set { mXPosition = value; }
        }

        public double YPosition
        {
            get { return mYPosition; }
            set { mYPosition = value; }
        }

        public TransducerIndicatorViewMode ViewMode
        {
            get { return mViewMode; }
            set { mViewMode = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
    }

    /// <summary>
    /// Container for transducer manager configuration.
    /// </summary>
    public class TransducerManagerConfiguration
    {
        #region Transducer Properties

        /// <summary>
        /// Collection of transducer groups.
        /// </summary>
        public ObservableCollection<TransducerGroup, TransducerGroupEventArgs> Groups
        {
            get
            {
                // This ObservableCollection takes two type arguments, so it is not the
                // single-parameter type from System.Collections.ObjectModel; an empty one is built
                // whenever the field is null, so Groups never reads as null.
                if (mGroups == null) { mGroups = new ObservableCollection<TransducerGroup, TransducerGroupEventArgs>(); }
                return mGroups;
            }
            set { mGroups = value; }
        }
        private ObservableCollection<TransducerGroup, TransducerGroupEventArgs> mGroups;


        /// <summary>
        /// Gets or sets the number of scans to save prior to a trigger event.
        /// </summary>
       public int PreTriggerScanCount
        {
            get { return mPreTriggerScanCount; }
            set { mPreTriggerScanCount = value; }
        }
        private int mPreTriggerScanCount = 1;

       #endregion
    }
}
