/*
 * Holds the application's persisted settings in one XML-serializable object and moves them between
 * that object and the live singletons it configures: the instrument module, command interface,
 * data logs, event notification, e-mail and FTP handlers, sound alarms and transducer manager.
 * Load deserializes the object and builds the live module from its module configuration, after
 * which the Load* methods push each section into its singleton. The Save* methods pull live state
 * back, and Save first rebuilds the module configuration from the live module and then serializes.
 * Many sub-configurations are created with defaults on first read, so a fresh object or a file
 * lacking a section still yields usable values. Setters mark the object changed through SetStatus,
 * which raises StatusChanged only when the flag actually flips.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using LanraTix.CommandInterface;
using LanraTix.DataLogging;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.DataLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Hyperion;
using LanraTix.Instrumentation.Module.SM125;
using LanraTix.Instrumentation.Module.SM130;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;
using LanraTix.Messaging;
using LanraTix.Notification;
using LanraTix.WinApps.Enlight.Controls;

using Sensomatic3000=LanraTix.WinApps.Enlight.Sensomatic3000;

namespace LanraTix.WinApps.Enlight
{
   /// <summary>
   /// Public read-write properties make up the XML document. HasChanged and Module carry XmlIgnore,
   /// so the live module never reaches the file and is rebuilt from ModuleConfiguration instead.
   /// </summary>
   public class Configuration
   {
      #region Private Fields

      /// <summary>
      /// Dirty flag read through HasChanged. After construction only SetStatus writes it, and this
      /// class itself only ever passes true.
      /// </summary>
      private bool mHasChanged;
      /// <summary>
      /// Serialized like any other property. Because XmlSerializer builds the object through the
      /// parameterless constructor, a file without this element keeps the initializer value 2.
      /// </summary>
      private int mConfigurationVersion = 2;
      /// <summary>
      /// Serialized with the rest. Its setter does not call SetStatus, so changing the format does
      /// not mark the configuration changed.
      /// </summary>
      private ScreenShotImageFormat mScreenShotImageFormat = ScreenShotImageFormat.JPEG;

      /// <summary>
      /// Live module, built from mModuleConfiguration by GetModule. It is cleared when
      /// ModuleConfiguration is replaced, so the next Module read rebuilds it.
      /// </summary>
      private DortevikModuleBase mModule;
      /// <summary>
      /// Serialized form of the module. Save regenerates it from mModule through
      /// SetModuleConfiguration, so edits made only to this object's members are replaced at save
      /// time by the live module's values.
      /// </summary>
      private ModuleConfiguration mModuleConfiguration;
      private CommandInterfaceConfiguration mCommandInterfaceConfiguration;
      
      private DataLogManagerConfiguration mDataLogManagerConfiguration;
      /// <summary>
      /// The five log configurations below pair by position with DataLogManager.Items in
      /// SaveDataLogs and LoadDataLogs: response 0, peak wavelength 1, sensor 2, triggered sensor
      /// 3, event log 4.
      /// </summary>
      private DataLogModuleConfiguration mSpectralResponseDataLogConfiguration;
      private DataLogModuleConfiguration mPeakWavelengthDataLogConfiguration;
      private DataLogSensorConfiguration mSensorDataLogConfiguration;
      private DataLogSensorConfiguration mTriggeredSensorDataLogConfiguration;
      private DataLogConfiguration mDortevikEventDataLogConfiguration;

      private bool mShowPeakDetectParameters;
      private bool mSensorShowFbg;
      /// <summary>
      /// Both average counts start at 1 from the constructor and are stored without bounds checks.
      /// </summary>
      private int mSpectralResponseAverageCount;
      private int mSpectralPeakAverageCount;
      /// <summary>
      /// Transducer list kept in the file. LoadTransducers copies it into the TransducerManager
      /// singleton, and SaveTransducers refills it from there.
      /// </summary>
      private Collection<Transducer> mTransducers;
      
      private TransducerImageMonitorConfiguration mTransducerImageMonitorConfiguration;
      /// <summary>
      /// Raw image data stored with the configuration. Its setter marks the object changed on every
      /// assignment.
      /// </summary>
      private byte[] mTransducerImageMonitorImageBytes;
      private string mTransducerImageMonitorFileName;
      private bool mTransducerWaveformChartAVisible;
      private bool mTransducerWaveformChartBVisible;
      private bool mTransducerWaveformChartCVisible;
      private bool mTransducerWaveformChartDVisible;
      /// <summary>
      /// Holds four default entries when first read. SaveTransducerWaveformCharts replaces it with
      /// one entry per chart passed in, so its length follows the caller.
      /// </summary>
      private TransducerWaveformChartConfiguration[] mTransducerWaveformChartConfigurations;

      private bool mLockConfiguration;
      private bool mAllowDistanceCompensation;

      private bool mDisplayAlarmSeverityInformation;
      private bool mDisplayAlarmSeverityWarning;
      private bool mDisplayAlarmSeverityAlarm;
      private bool mDisplayAlarmSourceInstrument;
      private bool mDisplayAlarmSourceSensor;
      private bool mDisplayAlarmSourceApplication;

      /// <summary>
      /// The archive interval and truncate limit start at 60 seconds and 1.0 gigabytes in the
      /// constructor.
      /// </summary>
      private int mDataArchiveUpdateIntervalInSeconds;
      private double mDataArchiveTruncateLimitInGigabytes;

      private EventNotificationConfiguration mEventNotificationConfiguration;
      private EmailServerConfiguration mEmailServerConfiguration;
      private FtpServerConfiguration mFtpServerConfiguration;
      private SoundAlarmManagerConfiguration mSoundAlarmManagerConfiguration;
      private TransducerManagerConfiguration mTransducerManagerConfiguration;

      private string mTransducerGroupName;
      private string mDataArchiveDatabaseName;

      /// <summary>
      /// Default Name and FileName values used by the lazy data-log getters and by the constructor
      /// for the archive database name.
      /// </summary>
      private const string mDefaultSpectralResponseDataLogFileName = "Responses";
      private const string mDefaultPeakWavelengthDataLogFileName = "Peaks";
      private const string mDefaultSensorDataLogFileName = "Sensors";
      private const string mDefaultDortevikEventDataLogFileName = "Events";
      private const string mDefaultDataArchiveDatabaseName = "ENLIGHT";
      
      #endregion

      #region Constructors
      
      /// <summary>
      /// Sets display and archive defaults only; the sub-configuration objects stay null until
      /// their getters create them on first read. Writing fields directly here, rather than through
      /// the setters, keeps HasChanged false and raises no StatusChanged.
      /// </summary>
      public Configuration()
      {
         // The constructor runs before XmlSerializer fills properties, so these values survive for
         // any element a loaded file lacks.
         mHasChanged = false;
         mShowPeakDetectParameters = true;
         mSpectralResponseAverageCount = 1;
         mSpectralPeakAverageCount = 1;
         mSensorShowFbg = true;
         mTransducerImageMonitorFileName = null;
         mTransducerWaveformChartAVisible = true;
         mTransducerWaveformChartBVisible = true;
         mTransducerWaveformChartCVisible = true;
         mTransducerWaveformChartDVisible = true;
         mDisplayAlarmSeverityInformation = false;
         mDisplayAlarmSeverityWarning = true;
         mDisplayAlarmSeverityAlarm = true;
         mDisplayAlarmSourceInstrument = true;
         mDisplayAlarmSourceSensor = true;
         mDisplayAlarmSourceApplication = true;
         mLockConfiguration = false;
         mAllowDistanceCompensation = false;
         mTransducerGroupName = null;
         // Defaults: the archive updates every 60 seconds, truncates at 1.0 gigabytes and uses the
         // ENLIGHT database name from the constant.
         mDataArchiveUpdateIntervalInSeconds = 60;
         mDataArchiveTruncateLimitInGigabytes = 1.0;
         mDataArchiveDatabaseName = mDefaultDataArchiveDatabaseName;
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Like most value setters here, it assigns and calls SetStatus(true) only when the value
      /// differs. Writing the same name again leaves the flag and its event untouched.
      /// </summary>
      public string TransducerGroupName
      {
         get { return mTransducerGroupName; }
         set
         {
            if (mTransducerGroupName != value)
            {
               mTransducerGroupName = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Created on first read, so callers such as SaveCommandInterface and LoadCommandInterface
      /// never see null. The setter stores without calling SetStatus, and assigning null just makes
      /// the next read create a fresh default.
      /// </summary>
      public CommandInterfaceConfiguration CommandInterfaceConfiguration
      {
         get
         {
            if (mCommandInterfaceConfiguration == null)
            {
               mCommandInterfaceConfiguration = new CommandInterfaceConfiguration();
            }
   
            return mCommandInterfaceConfiguration;
         }
         set { mCommandInterfaceConfiguration = value; }
      }
      /// <summary>
      /// Besides lazy creation, the getter seeds ten groups named Group 1 through Group 10 whenever
      /// the group list is empty, including after a file whose list was empty. A read can therefore
      /// change the stored configuration.
      /// </summary>
      public TransducerManagerConfiguration TransducerManagerConfiguration
      {
         get
         {
            if (mTransducerManagerConfiguration == null)
            {
               mTransducerManagerConfiguration = new TransducerManagerConfiguration();
            }

            // A list holding even one group is left as is; only the empty case triggers the ten
            // defaults.
            if (mTransducerManagerConfiguration.Groups.Count == 0)
            {
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 1"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 2"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 3"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 4"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 5"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 6"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 7"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 8"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 9"));
               mTransducerManagerConfiguration.Groups.Add(new TransducerGroup("Group 10"));
            }

            return mTransducerManagerConfiguration;
         }
         set { mTransducerManagerConfiguration = value; }
      }
      /// <summary>
      /// Created on demand like CommandInterfaceConfiguration. SaveEmailServerConfiguration fills
      /// it from the registered e-mail handler, and LoadEmailServerConfiguration pushes it back.
      /// </summary>
      public EmailServerConfiguration EmailServerConfiguration
      {
         get
         {
            if (mEmailServerConfiguration == null)
            {
               mEmailServerConfiguration = new EmailServerConfiguration();
            }
   
            return mEmailServerConfiguration;
         }
         set { mEmailServerConfiguration = value; }
      }
      /// <summary>
      /// Created on demand. The FTP save and load methods copy host, credentials and compression
      /// between it and the registered FTP handler.
      /// </summary>
      public FtpServerConfiguration FtpServerConfiguration
      {
         get
         {
            if (mFtpServerConfiguration == null)
            {
               mFtpServerConfiguration = new FtpServerConfiguration();
            }

            return mFtpServerConfiguration;
         }
         set { mFtpServerConfiguration = value; }
      }
      /// <summary>
      /// Created on demand with the type's defaults. LoadSoundAlarmManagerConfiguration applies it,
      /// and SaveSoundAlarmManagerConfiguration refills it.
      /// </summary>
      public SoundAlarmManagerConfiguration SoundAlarmManagerConfiguration
      {
         get
         {
            if (mSoundAlarmManagerConfiguration == null)
            {
               mSoundAlarmManagerConfiguration = new SoundAlarmManagerConfiguration();
            }
   
            return mSoundAlarmManagerConfiguration;
         }
         set { mSoundAlarmManagerConfiguration = value; }
      }
      /// <summary>
      /// Created on demand. It carries the enabled flag, aggregation time and e-mail subscriptions
      /// of the event notification service.
      /// </summary>
      public EventNotificationConfiguration EventNotificationConfiguration
      {
         get
         {
            if (mEventNotificationConfiguration == null)
            {
               mEventNotificationConfiguration = new EventNotificationConfiguration();
            }
   
            return mEventNotificationConfiguration;
         }
         set { mEventNotificationConfiguration = value; }
      }
      /// <summary>
      /// Plain pass-through with no change tracking; setting it does not call SetStatus.
      /// </summary>
      public int ConfigurationVersion
      {
         get { return mConfigurationVersion; }
         set { mConfigurationVersion = value; }
      }
      /// <summary>
      /// Get-only and ignored by the serializer, so the dirty state is never written to the file.
      /// Outside code can clear it through the internal SetStatus(false).
      /// </summary>
      [XmlIgnore]
      public bool HasChanged
      {
         get { return mHasChanged; }
      }
      /// <summary>
      /// Built on demand from ModuleConfiguration through GetModule, which parses the IP address
      /// and applies every channel, port and sensor setting. The result is cached until
      /// ModuleConfiguration is replaced.
      /// </summary>
      [XmlIgnore]
      public DortevikModuleBase Module
      {
         get
         {
            if (mModule == null)
            {
               mModule = GetModule(ModuleConfiguration);
            }

            return mModule;
         }
         set
         {
            // Compared by reference, so assigning a different module object marks the
            // configuration changed even if its settings match. Load assigns through here.
            if (mModule != value)
            {
               mModule = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Replacing the configuration drops the cached module so the next Module read rebuilds it
      /// from the new settings. Unlike most setters here, this one does not call SetStatus.
      /// </summary>
      public ModuleConfiguration ModuleConfiguration
      {
         get
         {
            if (mModuleConfiguration == null)
            {
               mModuleConfiguration = new ModuleConfiguration();
            }
            
            return mModuleConfiguration;
         }
         set
         {
            if (mModuleConfiguration != value)
            {
               mModuleConfiguration = value;
               // Without this reset, Module would keep returning the module built from the
               // previous configuration.
               mModule = null;
            }
         }
      }
      public bool ShowPeakDetectParameters
      {
         get { return mShowPeakDetectParameters; }
         set
         {
            if (mShowPeakDetectParameters != value)
            {
               mShowPeakDetectParameters = value;
               SetStatus(true);
            }
         }
      }
      public bool SensorShowFbg
      {
         get { return mSensorShowFbg; }
         set
         {
            if (mSensorShowFbg != value)
            {
               mSensorShowFbg = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Assigns and marks the object changed even when the value is unchanged. No range is
      /// applied, so zero or negative intervals are stored as given.
      /// </summary>
      public int DataArchiveUpdateIntervalInSeconds
      {
         get { return mDataArchiveUpdateIntervalInSeconds; }
         set
         {
            mDataArchiveUpdateIntervalInSeconds = value;
            SetStatus(true);
         }
      }
      /// <summary>
      /// Same unconditional pattern as the update interval: any assignment marks the object
      /// changed, and the value is stored unchecked.
      /// </summary>
      public double DataArchiveTruncateLimitInGigabytes
      {
         get { return mDataArchiveTruncateLimitInGigabytes; }
         set
         {
            mDataArchiveTruncateLimitInGigabytes = value;
            SetStatus(true);
         }
      }
      /// <summary>
      /// Starts as the constant default from the constructor, so a file that omits the element
      /// still names a database.
      /// </summary>
      public string DataArchiveDatabaseName
      {
         get { return mDataArchiveDatabaseName; }
         set
         {
            if (mDataArchiveDatabaseName != value)
            {
               mDataArchiveDatabaseName = value;
               SetStatus(true);
            }
         }
      }

      public int SpectralResponseAverageCount
      {
         get { return mSpectralResponseAverageCount; }
         set
         {
            if (mSpectralResponseAverageCount != value)
            {
               mSpectralResponseAverageCount = value;
               SetStatus(true);
            }
         }
      }
      public int SpectralPeakAverageCount
      {
         get { return mSpectralPeakAverageCount; }
         set
         {
            if (mSpectralPeakAverageCount != value)
            {
               mSpectralPeakAverageCount = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Replacing the collection marks the configuration changed. Adding to or clearing the
      /// returned collection, as SaveTransducers does, does not.
      /// </summary>
      public Collection<Transducer> Transducers
      {
         get
         {
            if (mTransducers == null)
            {
               mTransducers = new Collection<Transducer>();
            }

            return mTransducers;
         }
         set
         {
            if (mTransducers != value)
            {
               mTransducers = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// The setter marks the object changed. SaveTransducerIndicators writes the backing field
      /// directly instead, so rebuilding the indicator layout there does not.
      /// </summary>
      public TransducerImageMonitorConfiguration TransducerImageMonitorConfiguration
      {
         get
         {
            if (mTransducerImageMonitorConfiguration == null)
            {
               mTransducerImageMonitorConfiguration = new TransducerImageMonitorConfiguration();
            }

            return mTransducerImageMonitorConfiguration;
         }
         set
         {
            if (mTransducerImageMonitorConfiguration != value)
            {
               mTransducerImageMonitorConfiguration = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Returns four default entries on first read. The setter stores the array without calling
      /// SetStatus.
      /// </summary>
      public TransducerWaveformChartConfiguration[] TransducerWaveformChartConfigurations
      {
         get
         {
            if (mTransducerWaveformChartConfigurations == null)
            {
               mTransducerWaveformChartConfigurations = new TransducerWaveformChartConfiguration[4];
               mTransducerWaveformChartConfigurations[0] = new TransducerWaveformChartConfiguration();
               mTransducerWaveformChartConfigurations[1] = new TransducerWaveformChartConfiguration();
               mTransducerWaveformChartConfigurations[2] = new TransducerWaveformChartConfiguration();
               mTransducerWaveformChartConfigurations[3] = new TransducerWaveformChartConfiguration();
            }

            return mTransducerWaveformChartConfigurations;
         }
         set { mTransducerWaveformChartConfigurations = value; }
      }
      public string TransducerImageMonitorFileName
      {
         get { return mTransducerImageMonitorFileName; }
         set
         {
            if (mTransducerImageMonitorFileName != value)
            {
               mTransducerImageMonitorFileName = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Always marks the object changed, even when the same array is assigned again, because no
      /// comparison is made before SetStatus.
      /// </summary>
      public byte[] TransducerImageMonitorImageBytes
      {
         get { return mTransducerImageMonitorImageBytes; }
         set
         {
            mTransducerImageMonitorImageBytes = value;
            SetStatus(true);
         }
      }

      /// <summary>
      /// The four chart visibility flags, A through D, all start true from the constructor.
      /// </summary>
      public bool TransducerWaveformChartAVisible
      {
         get { return mTransducerWaveformChartAVisible; }
         set
         {
            if (mTransducerWaveformChartAVisible != value)
            {
               mTransducerWaveformChartAVisible = value;
               SetStatus(true);
            }
         }
      }
      public bool TransducerWaveformChartBVisible
      {
         get { return mTransducerWaveformChartBVisible; }
         set
         {
            if (mTransducerWaveformChartBVisible != value)
            {
               mTransducerWaveformChartBVisible = value;
               SetStatus(true);
            }
         }
      }
      public bool TransducerWaveformChartCVisible
      {
         get { return mTransducerWaveformChartCVisible; }
         set
         {
            if (mTransducerWaveformChartCVisible != value)
            {
               mTransducerWaveformChartCVisible = value;
               SetStatus(true);
            }
         }
      }
      public bool TransducerWaveformChartDVisible
      {
         get { return mTransducerWaveformChartDVisible; }
         set
         {
            if (mTransducerWaveformChartDVisible != value)
            {
               mTransducerWaveformChartDVisible = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Only stored and change-tracked here; nothing in this class reads it.
      /// </summary>
      public bool LockConfiguration
      {
         get { return mLockConfiguration; }
         set
         {
            if (mLockConfiguration != value)
            {
               mLockConfiguration = value;
               SetStatus(true);
            }
         }
      }
      public bool AllowDistanceCompensation
      {
         get { return mAllowDistanceCompensation; }
         set
         {
            if (mAllowDistanceCompensation != value)
            {
               mAllowDistanceCompensation = value;
               SetStatus(true);
            }
         }
      }
      /// <summary>
      /// Alarm display filters start with information hidden and with warnings, alarms and all
      /// three sources shown.
      /// </summary>
      public bool DisplayAlarmSeverityInformation
      {
         get { return mDisplayAlarmSeverityInformation; }
         set
         {
            if (mDisplayAlarmSeverityInformation != value)
            {
               mDisplayAlarmSeverityInformation = value;
               SetStatus(true);
            }
         }
      }
      public bool DisplayAlarmSeverityWarning
      {
         get { return mDisplayAlarmSeverityWarning; }
         set
         {
            if (mDisplayAlarmSeverityWarning != value)
            {
               mDisplayAlarmSeverityWarning = value;
               SetStatus(true);
            }
         }
      }
      public bool DisplayAlarmSeverityAlarm
      {
         get { return mDisplayAlarmSeverityAlarm; }
         set
         {
            if (mDisplayAlarmSeverityAlarm != value)
            {
               mDisplayAlarmSeverityAlarm = value;
               SetStatus(true);
            }
         }
      }
      public bool DisplayAlarmSourceInstrument
      {
         get { return mDisplayAlarmSourceInstrument; }
         set
         {
            if (mDisplayAlarmSourceInstrument != value)
            {
               mDisplayAlarmSourceInstrument = value;
               SetStatus(true);
            }
         }
      }
      public bool DisplayAlarmSourceSensor
      {
         get { return mDisplayAlarmSourceSensor; }
         set
         {
            if (mDisplayAlarmSourceSensor != value)
            {
               mDisplayAlarmSourceSensor = value;
               SetStatus(true);
            }
         }
      }
      public bool DisplayAlarmSourceApplication
      {
         get { return mDisplayAlarmSourceApplication; }
         set
         {
            if (mDisplayAlarmSourceApplication != value)
            {
               mDisplayAlarmSourceApplication = value;
               SetStatus(true);
            }
         }
      }

      /// <summary>
      /// On first read the local storage path starts at Sensomatic3000.DefaultPathData, so a file
      /// without this section still gives LoadDataLogs a directory to check.
      /// </summary>
      public DataLogManagerConfiguration DataLogManagerConfiguration
      {
         get
         {
            if (mDataLogManagerConfiguration == null)
            {
               mDataLogManagerConfiguration = new DataLogManagerConfiguration();
               // Only this path is set here; the other manager options keep the type's defaults
               // until SaveDataLogs or a loaded file fills them.
               mDataLogManagerConfiguration.LocalDataStoragePath = Sensomatic3000.DefaultPathData;
            }

            return mDataLogManagerConfiguration;
         }
         set { mDataLogManagerConfiguration = value; }
      }
      /// <summary>
      /// Defaults are the name Response, the file name Responses and a save interval of 60. Other
      /// fields keep the type's defaults.
      /// </summary>
      public DataLogModuleConfiguration SpectralResponseDataLogConfiguration
      {
         get
         {
            if (mSpectralResponseDataLogConfiguration == null)
            {
               mSpectralResponseDataLogConfiguration = new DataLogModuleConfiguration();
               mSpectralResponseDataLogConfiguration.Name = "Response";
               mSpectralResponseDataLogConfiguration.FileName = mDefaultSpectralResponseDataLogFileName;
               mSpectralResponseDataLogConfiguration.SaveInterval = 60;
            }

            return mSpectralResponseDataLogConfiguration;
         }
         set { mSpectralResponseDataLogConfiguration = value; }
      }
      /// <summary>
      /// Name and FileName both start as Peaks from the same constant.
      /// </summary>
      public DataLogModuleConfiguration PeakWavelengthDataLogConfiguration
      {
         get
         {
            if (mPeakWavelengthDataLogConfiguration == null)
            {
               mPeakWavelengthDataLogConfiguration = new DataLogModuleConfiguration();
               mPeakWavelengthDataLogConfiguration.Name = mDefaultPeakWavelengthDataLogFileName;
               mPeakWavelengthDataLogConfiguration.FileName = mDefaultPeakWavelengthDataLogFileName;
            }

            return mPeakWavelengthDataLogConfiguration;
         }
         set { mPeakWavelengthDataLogConfiguration = value; }
      }
      /// <summary>
      /// Starts with the name Sensor1 and the file name Sensors.
      /// </summary>
      public DataLogSensorConfiguration SensorDataLogConfiguration
      {
         get
         {
            if (mSensorDataLogConfiguration == null)
            {
               mSensorDataLogConfiguration = new DataLogSensorConfiguration();
               mSensorDataLogConfiguration.Name = "Sensor1";
               mSensorDataLogConfiguration.FileName = mDefaultSensorDataLogFileName;
            }

            return mSensorDataLogConfiguration;
         }
         set { mSensorDataLogConfiguration = value; }
      }
      /// <summary>
      /// Starts with the literal name Sensor2 and file name Sensors2, which keeps this log's files
      /// apart from the untriggered sensor log.
      /// </summary>
      public DataLogSensorConfiguration TriggeredSensorDataLogConfiguration
      {
         get
         {
            if (mTriggeredSensorDataLogConfiguration == null)
            {
               mTriggeredSensorDataLogConfiguration = new DataLogSensorConfiguration();
               mTriggeredSensorDataLogConfiguration.Name = "Sensor2";
               mTriggeredSensorDataLogConfiguration.FileName = "Sensors2";
            }

            return mTriggeredSensorDataLogConfiguration;
         }
         set { mTriggeredSensorDataLogConfiguration = value; }
      }
      /// <summary>
      /// Name and FileName both start as Events.
      /// </summary>
      public DataLogConfiguration DortevikEventDataLogConfiguration
      {
         get
         {
            if (mDortevikEventDataLogConfiguration == null)
            {
               mDortevikEventDataLogConfiguration = new DataLogConfiguration();
               mDortevikEventDataLogConfiguration.Name = mDefaultDortevikEventDataLogFileName;
               mDortevikEventDataLogConfiguration.FileName = mDefaultDortevikEventDataLogFileName;
            }

            return mDortevikEventDataLogConfiguration;
         }
         set { mDortevikEventDataLogConfiguration = value; }
      }
      /// <summary>
      /// Serialized with the rest, but its setter does not call SetStatus.
      /// </summary>
      public ScreenShotImageFormat ScreenShotImageFormat
      {
         get { return mScreenShotImageFormat; }
         set
         {
            mScreenShotImageFormat = value;
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Only the module type shapes the result. ModuleConfiguration.Create(moduleType) supplies
      /// the type-specific configuration, and everything else takes constructor and lazy defaults.
      /// The module itself is not built here but on the first Module read.
      /// </summary>
      public static Configuration Create(ModuleType moduleType, int channelCount, MuxLevel muxLevel)
      {
         return new Configuration
                {
                   ModuleConfiguration = ModuleConfiguration.Create(moduleType)
                };
      }
      /// <summary>
      /// Deserializes with XmlSerializer, which throws InvalidOperationException on malformed or
      /// mismatched XML. It then builds the live module at once, so connection and channel settings
      /// are in place before any Load* section method runs. Because the module goes through the
      /// Module setter, the returned object reports HasChanged as true.
      /// </summary>
      public static Configuration Load(StreamReader streamReader)
      {
         var serializer = new XmlSerializer(typeof(Configuration));
         var configuration = (Configuration)serializer.Deserialize(streamReader);
         
         // Eager build: an unparsable IP address or a channel list shorter than the module's
         // surfaces here as an exception, not on a later Module read.
         configuration.Module = GetModule(configuration.ModuleConfiguration);

         return configuration;
      }
      
      #endregion

      #region Private Methods

      /// <summary>
      /// Creates a module of the configured type and copies the configuration onto it in order:
      /// identity and connection, mux level and tracking window, type-specific module settings,
      /// then per-channel and per-port settings, and finally the sensors of each port.
      /// SetModuleConfiguration performs the inverse copy at save time.
      /// </summary>
      private static DortevikModuleBase GetModule(ModuleConfiguration moduleConfiguration)
      {
         var module = DortevikModuleBase.Create(moduleConfiguration.ModuleType);
         var channelIndex = 0;

         module.Name = moduleConfiguration.Name;
         module.Description = moduleConfiguration.Description;
         // IPAddress.Parse throws on a null or malformed address string, so an unreadable address
         // stops the whole build before any channel is touched.
         module.SetConnection(IPAddress.Parse(moduleConfiguration.IPAddress), moduleConfiguration.Port, moduleConfiguration.TimeoutInSeconds);
         module.SetMuxLevel(moduleConfiguration.MuxLevel);
         module.SetWavelengthTrackingWindow(moduleConfiguration.WavelengthTrackingWindow);
         module.ScanEnabled = moduleConfiguration.ScanEnabled;

         // The casts assume DortevikModuleBase.Create returned the class matching ModuleType and
         // that the configuration is the matching subclass; a mismatch throws
         // InvalidCastException. Module types outside these three get only the common settings.
         if (module.ModuleType == ModuleType.SM125)
         {
            var sm125Module = (SM125Module)module;
            var sm125ModuleConfiguration = (ModuleConfigurationSM125)moduleConfiguration;
            sm125Module.IsNormalized = sm125ModuleConfiguration.IsNormalized;
         }
         else if (module.ModuleType == ModuleType.SM130)
         {
            var sm130Module = (SM130Module)module;
            var sm130ModuleConfiguration = (ModuleConfigurationSM130)moduleConfiguration;

            sm130Module.SetDataInterleave(sm130ModuleConfiguration.DataInterleave);
         }
         else if (module.ModuleType == ModuleType.Hyperion)
         {
            var hyperionModule = (HyperionModule)module;
            var hyperionModuleConfiguration = (ModuleConfigurationHyperion)moduleConfiguration;

            hyperionModule.SetDataInterleave(hyperionModuleConfiguration.DataInterleave);
            hyperionModule.SetHardwareDataRateInHz(hyperionModuleConfiguration.HardwareDataRateInHz);
         }

         channelIndex = 0;
         // Channels pair by position: the n-th module channel takes
         // moduleConfiguration.Channels[n]. The configuration must therefore hold at least as many
         // channels as the module, or the indexer throws. For example, a module with four channels
         // reads entries 0 through 3.
         foreach (var channel in module.Channels)
         {
            var channelConfiguration = moduleConfiguration.Channels[channelIndex++];

            channel.Enabled = channelConfiguration.Enabled;
            channel.SetIndexOfRefraction(channelConfiguration.IndexOfRefraction);
            // SM130 channels also take noise threshold and gain. The casts rely on both channel
            // and configuration being the SM130 kinds.
            if (module.ModuleType == ModuleType.SM130)
            {
               ((ChannelSM130)channel).SetNoiseThreshold(((ChannelConfigurationSM130)channelConfiguration).NoiseThreshold);
               ((ChannelSM130)channel).SetGainInDb(((ChannelConfigurationSM130)channelConfiguration).GainInDb);
            }
            
            var portIndex = 0;
            // Ports pair by position within each channel the same way, so each channel
            // configuration needs at least as many port entries as the channel has ports.
            foreach (var port in channel.Ports)
            {
               var portConfiguration = channelConfiguration.Ports[portIndex++];
               
               port.Enabled = portConfiguration.Enabled;
               port.UseDistanceCompensation = portConfiguration.UseDistanceCompensation;
               port.GapInNanometers = portConfiguration.GapInNanometers;
               port.WidthInNanometers = portConfiguration.WidthInNanometers;
               // Port extras are chosen by moduleConfiguration.ModuleType. SM125 ports take
               // thresholds, width settings and valley detection; Hyperion ports take valley
               // detection and a detection setting id; other types keep only the common port
               // fields.
               if (moduleConfiguration.ModuleType == ModuleType.SM125)
               {
                  var sm125Port = (SM125Port)port;
                  var sm125PortConfiguration = (PortConfigurationSM125)portConfiguration;

                  sm125Port.RelativeThreshold = sm125PortConfiguration.RelativeThreshold;
                  sm125Port.Threshold = sm125PortConfiguration.Threshold;
                  sm125Port.Width = sm125PortConfiguration.Width;
                  sm125Port.WidthLevel = sm125PortConfiguration.WidthLevel;
                  sm125Port.DetectValley = sm125PortConfiguration.DetectValley;
               }
               else if (moduleConfiguration.ModuleType == ModuleType.Hyperion)
               {
                  var hyperionPort = (HyperionPort)port;
                  var hyperionPortConfiguration = (PortConfigurationHyperion)portConfiguration;

                  hyperionPort.DetectValley = hyperionPortConfiguration.DetectValley;
                  hyperionPort.SetDetectionSettingId(hyperionPortConfiguration.ChannelDetectionSettingId);
               }

               // Sensors are recreated from their stored configurations, with one CreateSensor
               // call per entry and the port it belongs to passed along.
               foreach (var sensorConfiguration in portConfiguration.Sensors)
               {
                  SensorConfiguration.CreateSensor(sensorConfiguration, port);
               }
            }
         }

         return module;
      }
      /// <summary>
      /// Rebuilds mModuleConfiguration from scratch out of the live module, mirroring GetModule
      /// field for field, so the file reflects the module as it stands at save time. It reads the
      /// mModule field rather than the Module property, so the module must already be built;
      /// otherwise a NullReferenceException is thrown.
      /// </summary>
      private void SetModuleConfiguration()
      {
         // Assigns the field directly rather than through the setter, so the cached mModule is
         // kept.
         mModuleConfiguration = ModuleConfiguration.Create(mModule.ModuleType);

         mModuleConfiguration.Name = mModule.Name;
         mModuleConfiguration.Description = mModule.Description;
         // The address is stored as its string form, which is what IPAddress.Parse reads back in
         // GetModule.
         mModuleConfiguration.IPAddress = mModule.IPAddress.ToString();
         mModuleConfiguration.Port = mModule.Port;
         mModuleConfiguration.TimeoutInSeconds = mModule.TimeoutInSeconds;
         mModuleConfiguration.MuxLevel = mModule.MuxLevel;
         mModuleConfiguration.ScanEnabled = mModule.ScanEnabled;
         mModuleConfiguration.WavelengthTrackingWindow = mModule.WavelengthTrackingWindow;
         mModuleConfiguration.IsConnected = mModule.IsConnected;

         // Handle module-specific configuration
         if (mModule.ModuleType == ModuleType.SM125)
         {
            // Same type pairing as in GetModule: the live module and the fresh configuration must
            // be the matching SM125, SM130 or Hyperion classes for these casts.
            var sm125ModuleInstrument = (SM125Module)mModule;
            var sm125ModuleInstrumentFile = (ModuleConfigurationSM125)mModuleConfiguration;
            sm125ModuleInstrumentFile.IsNormalized = sm125ModuleInstrument.IsNormalized;
         }
         else if (mModule.ModuleType == ModuleType.SM130)
         {
            var sm130Module = (SM130Module)mModule;
            var sm130ModuleConfiguration = (ModuleConfigurationSM130)mModuleConfiguration;

            sm130ModuleConfiguration.DataInterleave = sm130Module.DataInterleave;
         }
         else if (mModule.ModuleType == ModuleType.Hyperion)
         {
            var hyperionModule = (HyperionModule)mModule;
            var hyperionModuleConfiguration = (ModuleConfigurationHyperion)mModuleConfiguration;

            hyperionModuleConfiguration.DataInterleave = hyperionModule.DataInterleave;
            hyperionModuleConfiguration.HardwareDataRateInHz = hyperionModule.HardwareDataRateInHz;
         }

         // Read module-specific channel and port configurations
         foreach (var channel in mModule.Channels)
         {
            // Unlike GetModule, which pairs channels by position, this looks each channel's entry
            // up by its ChannelIndex. The two agree when channel indices run 0, 1, 2 in module
            // order.
            var channelConfiguration = mModuleConfiguration.Channels[channel.ChannelIndex];

            channelConfiguration.Enabled = channel.Enabled;
            channelConfiguration.IndexOfRefraction = channel.IndexOfRefraction;
            if (mModule.ModuleType == ModuleType.SM130)
            {
               ((ChannelConfigurationSM130)channelConfiguration).NoiseThreshold = ((ChannelSM130)channel).NoiseThreshold;
               ((ChannelConfigurationSM130)channelConfiguration).GainInDb = ((ChannelSM130)channel).GainInDb;
            }

            var portIndex = 0;
            // Ports are still matched by position within the channel, as in GetModule.
            foreach (var port in channel.Ports)
            {
               var portConfiguration = channelConfiguration.Ports[portIndex++];

               portConfiguration.Enabled = port.Enabled;
               portConfiguration.UseDistanceCompensation = port.UseDistanceCompensation;
               portConfiguration.GapInNanometers = port.GapInNanometers;
               portConfiguration.WidthInNanometers = port.WidthInNanometers;
               if (mModule.ModuleType == ModuleType.SM125)
               {
                  var sm125Port = (SM125Port)port;
                  var sm125PortConfiguration = (PortConfigurationSM125)portConfiguration;

                  sm125PortConfiguration.RelativeThreshold = sm125Port.RelativeThreshold;
                  sm125PortConfiguration.Threshold = sm125Port.Threshold;
                  sm125PortConfiguration.WidthLevel = sm125Port.WidthLevel;
                  sm125PortConfiguration.Width = sm125Port.Width;
                  sm125PortConfiguration.DetectValley = sm125Port.DetectValley;
               }
               if (mModule.ModuleType == ModuleType.Hyperion)
               {
                  var hyperionPort = (HyperionPort)port;
                  var hyperionPortConfiguration = (PortConfigurationHyperion)portConfiguration;

                  hyperionPortConfiguration.DetectValley = hyperionPort.DetectValley;
                  hyperionPortConfiguration.ChannelDetectionSettingId = hyperionPort.DetectionSettingId;
               }

               // Read sensor information
               foreach (var s in port.Sensors)
               {
                  var sensorConfiguration = new SensorConfiguration();

                  sensorConfiguration.SensorType = s.SensorType;
                  sensorConfiguration.AutoAlias = s.AutoAlias;
                  sensorConfiguration.Alias = s.Alias;
                  sensorConfiguration.Name = s.Name;
                  sensorConfiguration.Reference = s.Reference;
                  
                  // The as-cast yields null for non-optical sensors, which makes the is test
                  // false. Wavelength range, average count and alpha are therefore written only
                  // for optical sensors.
                  var opticalSensorBase = s as OpticalSensorBase;
                  if (opticalSensorBase is OpticalSensorBase)
                  {
                     var sensor = (OpticalSensorBase)s;

                     sensorConfiguration.WavelengthMinimum = sensor.Minimum;
                     sensorConfiguration.WavelengthMaximum = sensor.Maximum;
                     sensorConfiguration.PeakAverageCount = sensor.AverageCount;
                     sensorConfiguration.Alpha = sensor.Alpha;
                  }
                  
                  // FBG sensors contribute their distance. Only sensors that are not FBG are
                  // tested as native accelerometers, whose centre wavelength, calibration factor,
                  // model and orientation are kept. Any other type keeps just the common and
                  // optical fields.
                  var fiberBraggGratingSensor = s as FiberBraggGratingSensor;
                  if (fiberBraggGratingSensor != null)
                  {
                     sensorConfiguration.Distance = fiberBraggGratingSensor.Distance;
                  }
                  else
                  {
                     var accelerometerSensor = s as NativeAccelerometerSensor;
                     if (accelerometerSensor != null)
                     {
                        sensorConfiguration.CenterWavelength = accelerometerSensor.CenterWavelength;
                        sensorConfiguration.CalibrationFactor = accelerometerSensor.CalibrationFactor;
                        sensorConfiguration.AccelerometerModel = accelerometerSensor.AccelerometerModel;
                        sensorConfiguration.FixedOrientation = accelerometerSensor.FixedOrientation;
                     }
                  }

                  portConfiguration.Sensors.Add(sensorConfiguration);
               }
            }
         }
      }

      /// <summary>
      /// Copies one stored log configuration onto a live data log: first the settings every log
      /// has, then the module-log and sensor-log extras, each only when both the log and the
      /// configuration are of the matching kind. A sensor log given a plain DataLogConfiguration,
      /// for example, keeps its current sensor settings.
      /// </summary>
      private void PopulateDataLog(IDataLog dataLog, DataLogConfiguration dataLogConfiguration)
      {
         dataLog.Name = dataLogConfiguration.Name;
         dataLog.FileName = dataLogConfiguration.FileName;
         dataLog.DurationControl = dataLogConfiguration.DurationControl;
         dataLog.TotalDuration = dataLogConfiguration.TotalDuration;
         dataLog.StartType = dataLogConfiguration.StartType;
         dataLog.StartTime = dataLogConfiguration.StartTime;
         dataLog.AcquistionType = dataLogConfiguration.AcquistionType;
         dataLog.AcquisitionDuration = dataLogConfiguration.AcquisitionDuration;
         dataLog.RepeatInterval = dataLogConfiguration.RepeatInterval;
         dataLog.FileSizeLimitType = dataLogConfiguration.FileSizeLimitType;
         dataLog.MaximumFileSizeInKiloBytes = dataLogConfiguration.MaximumFileSizeInKiloBytes;
         dataLog.MaximumFileTimeInMinutes = dataLogConfiguration.MaximumFileTimeInMinutes;
         dataLog.CloseFileOnAcquisitionComplete = dataLogConfiguration.CloseFileOnAcquisitionComplete;
         dataLog.IncludePreTriggerData = dataLogConfiguration.IncludePreTriggerData;
         dataLog.AutoReset = dataLogConfiguration.AutoReset;
         dataLog.ResetDurationOnPostTrigger = dataLogConfiguration.ResetDurationOnPostTrigger;
         dataLog.OutputHeader = dataLogConfiguration.OutputHeader;
         dataLog.OutputLoggingDetails = dataLogConfiguration.OutputLoggingDetails;
         dataLog.ExcludeResetFiles = dataLogConfiguration.ExcludeResetFiles;
         dataLog.EmailEnabled = dataLogConfiguration.EmailEnabled;
         dataLog.FtpEnabled = dataLogConfiguration.FtpEnabled;

         {
            // The surrounding braces scope the cast variables, so each kind check stands alone.
            var moduleDataLog = dataLog as IModuleDataLog;
            var moduleDataLogConfiguration = dataLogConfiguration as DataLogModuleConfiguration;
            if ((moduleDataLog != null) && (moduleDataLogConfiguration != null))
            {
               moduleDataLog.OutputModuleConfiguration = moduleDataLogConfiguration.OutputModuleConfiguration;
               moduleDataLog.SaveInterval = moduleDataLogConfiguration.SaveInterval;
               moduleDataLog.TimestampFormat = moduleDataLogConfiguration.TimestampFormat;
            }
         }

         {
            var sensorDataLog = dataLog as ISensorDataLog;
            var sensorDataLogConfiguration = dataLogConfiguration as DataLogSensorConfiguration;
            if ((sensorDataLog != null) && (sensorDataLogConfiguration != null))
            {
               sensorDataLog.SelectionType = sensorDataLogConfiguration.SelectionType;
               sensorDataLog.OutputFbgValues = sensorDataLogConfiguration.OutputFbgValues;
               sensorDataLog.TriggerOnWarning = sensorDataLogConfiguration.TriggerOnWarning;
               sensorDataLog.TriggerOnAlarm = sensorDataLogConfiguration.TriggerOnAlarm;
               sensorDataLog.TriggerOnSensorMissing = sensorDataLogConfiguration.TriggerOnSensorMissing;
               
               // For configuration, convert from IDs into sensors
               sensorDataLog.LoggedTransducers.Clear();
               // Each name is resolved through the TransducerManager singleton, so LoadTransducers
               // has to run before LoadDataLogs for stored names to find their transducers.
               foreach (var loggedSensorTransducerName in sensorDataLogConfiguration.LoggedSensorNames)
               {
                  sensorDataLog.LoggedTransducers.Add(TransducerManager.GetInstance().GetTransducer(loggedSensorTransducerName));
               }
               sensorDataLog.TriggerTransducers.Clear();
               foreach (var triggeredTransducerName in sensorDataLogConfiguration.TriggeredSensorNames)
               {
                  sensorDataLog.TriggerTransducers.Add(TransducerManager.GetInstance().GetTransducer(triggeredTransducerName));
               }
               // The stored LoggedNames value is assigned as is after the transducer lists are
               // rebuilt.
               sensorDataLog.LoggedNames = sensorDataLogConfiguration.LoggedNames;
            }
         }
      }
      /// <summary>
      /// Reverse of PopulateDataLog: copies a live log's settings into its stored configuration,
      /// with the same kind checks guarding the module and sensor extras.
      /// </summary>
      private void PopulateDataLogConifiguration(IDataLog dataLog, DataLogConfiguration dataLogConfiguration)
      {
         dataLogConfiguration.Name = dataLog.Name;
         dataLogConfiguration.FileName = dataLog.FileName;
         dataLogConfiguration.DurationControl = dataLog.DurationControl;
         dataLogConfiguration.TotalDuration = dataLog.TotalDuration;
         dataLogConfiguration.StartType = dataLog.StartType;
         dataLogConfiguration.StartTime = dataLog.StartTime;
         dataLogConfiguration.AcquistionType = dataLog.AcquistionType;
         dataLogConfiguration.AcquisitionDuration = dataLog.AcquisitionDuration;
         dataLogConfiguration.RepeatInterval = dataLog.RepeatInterval;
         dataLogConfiguration.FileSizeLimitType = dataLog.FileSizeLimitType;
         dataLogConfiguration.MaximumFileSizeInKiloBytes = dataLog.MaximumFileSizeInKiloBytes;
         dataLogConfiguration.MaximumFileTimeInMinutes = dataLog.MaximumFileTimeInMinutes;
         dataLogConfiguration.CloseFileOnAcquisitionComplete = dataLog.CloseFileOnAcquisitionComplete;
         dataLogConfiguration.IncludePreTriggerData = dataLog.IncludePreTriggerData;
         dataLogConfiguration.AutoReset = dataLog.AutoReset;
         dataLogConfiguration.ResetDurationOnPostTrigger = dataLog.ResetDurationOnPostTrigger;
         dataLogConfiguration.OutputHeader = dataLog.OutputHeader;
         dataLogConfiguration.OutputLoggingDetails = dataLog.OutputLoggingDetails;
         dataLogConfiguration.ExcludeResetFiles = dataLog.ExcludeResetFiles;
         dataLogConfiguration.EmailEnabled = dataLog.EmailEnabled;
         dataLogConfiguration.FtpEnabled = dataLog.FtpEnabled;

         var moduleDataLog = dataLog as IModuleDataLog;
         var moduleDataLogConfiguration = dataLogConfiguration as DataLogModuleConfiguration;
         if ((moduleDataLog != null) && (moduleDataLogConfiguration != null))
         {
            moduleDataLogConfiguration.OutputModuleConfiguration = moduleDataLog.OutputModuleConfiguration;
            moduleDataLogConfiguration.SaveInterval = moduleDataLog.SaveInterval;
            moduleDataLogConfiguration.TimestampFormat = moduleDataLog.TimestampFormat;
         }

         var sensorDataLog = dataLog as ISensorDataLog;
         var sensorDataLogConfiguration = dataLogConfiguration as DataLogSensorConfiguration;
         if ((sensorDataLog != null) && (sensorDataLogConfiguration != null))
         {
            sensorDataLogConfiguration.SelectionType = sensorDataLog.SelectionType;
            sensorDataLogConfiguration.OutputFbgValues = sensorDataLog.OutputFbgValues;
            sensorDataLogConfiguration.TriggerOnWarning = sensorDataLog.TriggerOnWarning;
            sensorDataLogConfiguration.TriggerOnAlarm = sensorDataLog.TriggerOnAlarm;
            sensorDataLogConfiguration.TriggerOnSensorMissing = sensorDataLog.TriggerOnSensorMissing;

            // Sensor lists are stored as transducer IDs, the same keys PopulateDataLog passes to
            // GetTransducer, so a logged transducer round-trips by its ID. Clearing first keeps
            // repeated saves from piling up duplicate names.
            sensorDataLogConfiguration.LoggedSensorNames.Clear();
            foreach (var transducer in sensorDataLog.LoggedTransducers)
            {
               sensorDataLogConfiguration.LoggedSensorNames.Add(transducer.ID);
            }
            sensorDataLogConfiguration.TriggeredSensorNames.Clear();
            foreach (var transducer in sensorDataLog.TriggerTransducers)
            {
               sensorDataLogConfiguration.TriggeredSensorNames.Add(transducer.ID);
            }
            sensorDataLogConfiguration.LoggedNames = sensorDataLog.LoggedNames;
         }
      }
      #endregion

      #region Event Handling

      /// <summary>
      /// Raised by SetStatus when the dirty flag flips in either direction, carrying empty
      /// EventArgs.
      /// </summary>
      public event EventHandler StatusChanged;

      /// <summary>
      /// Checks for subscribers before invoking, so a configuration with no listeners raises
      /// nothing. Derived classes can override it to react to or suppress the notification.
      /// </summary>
      protected virtual void OnStatusChanged(EventArgs e)
      {
         if (StatusChanged != null)
         {
            StatusChanged(this, e);
         }
      }

      #endregion
      #region Internals

      /// <summary>
      /// Regenerates the module configuration from the live module before serializing, so the file
      /// captures current instrument settings. The other sections are written as they stand, so
      /// their Save* methods should run first if live state is to be included. HasChanged is left
      /// as it was.
      /// </summary>
      internal void Save(StreamWriter streamWriter)
      {
         SetModuleConfiguration();

         var serializer = new XmlSerializer(typeof(Configuration));
         serializer.Serialize(streamWriter, this);
      }
      /// <summary>
      /// Copies the command manager's enabled flag and port into the stored section; it does not
      /// change the manager.
      /// </summary>
      internal void SaveCommandInterface()
      {
         var manager = CommandManager.GetInstance();

         CommandInterfaceConfiguration.Enabled = manager.Enabled;
         CommandInterfaceConfiguration.Port = manager.Port;
      }
      /// <summary>
      /// The port is set before Start, so the manager starts on the configured port. A disabled
      /// configuration stops it.
      /// </summary>
      internal void LoadCommandInterface()
      {
         var manager = CommandManager.GetInstance();

         manager.Port = CommandInterfaceConfiguration.Port;
         if (CommandInterfaceConfiguration.Enabled)
         {
            manager.Start();
         }
         else
         {
            manager.Stop();
         }
      }
      /// <summary>
      /// Pulls the manager's storage options and its first five logs into the matching
      /// configurations. The manager must hold at least five items, ordered as listed at the
      /// data-log fields, or the indexer throws.
      /// </summary>
      internal void SaveDataLogs()
      {
         var manager = DataLogManager.GetInstance();

         DataLogManagerConfiguration.LocalDataStoragePath = manager.LocalDataStoragePath;
         DataLogManagerConfiguration.OrganizeStoragePathByYearAndMonth = manager.OrganizeStoragePathByYearAndMonth;
         DataLogManagerConfiguration.AppendTimestampToFileName = manager.AppendTimestampToFileName;
         DataLogManagerConfiguration.EmailAddress = manager.EmailAddress;

         PopulateDataLogConifiguration(manager.Items[0], SpectralResponseDataLogConfiguration);
         PopulateDataLogConifiguration(manager.Items[1], PeakWavelengthDataLogConfiguration);
         PopulateDataLogConifiguration(manager.Items[2], SensorDataLogConfiguration);
         PopulateDataLogConifiguration(manager.Items[3], TriggeredSensorDataLogConfiguration);
         PopulateDataLogConifiguration(manager.Items[4], DortevikEventDataLogConfiguration);
      }
      internal void LoadDataLogs()
      {
         var manager = DataLogManager.GetInstance();

         // Make sure the configuration gets loaded with the right path
         if (Directory.Exists(DataLogManagerConfiguration.LocalDataStoragePath))
         {
            manager.LocalDataStoragePath = DataLogManagerConfiguration.LocalDataStoragePath;
         }
         else
         {
            manager.LocalDataStoragePath = Sensomatic3000.DefaultPathData;
            var description = string.Format("The configured data saving path '{0}' does not exist and has been replaced with the default path '{1}'.", DataLogManagerConfiguration.LocalDataStoragePath, Sensomatic3000.DefaultPathData);
            // The event is stamped with local time from DateTime.Now and names this configuration
            // as its source.
            DortevikEventLog.GetInstance().AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning, description, DateTime.Now);
         }
         manager.OrganizeStoragePathByYearAndMonth = DataLogManagerConfiguration.OrganizeStoragePathByYearAndMonth;
         manager.AppendTimestampToFileName = DataLogManagerConfiguration.AppendTimestampToFileName;
         manager.EmailAddress = DataLogManagerConfiguration.EmailAddress;

         // Same fixed index mapping as SaveDataLogs, applied after the manager-wide options so
         // each log sees the chosen storage path.
         PopulateDataLog(manager.Items[0], SpectralResponseDataLogConfiguration);
         PopulateDataLog(manager.Items[1], PeakWavelengthDataLogConfiguration);
         PopulateDataLog(manager.Items[2], SensorDataLogConfiguration);
         PopulateDataLog(manager.Items[3], TriggeredSensorDataLogConfiguration);
         PopulateDataLog(manager.Items[4], DortevikEventDataLogConfiguration);
      }
      /// <summary>
      /// Rebuilds the stored subscription list from the service. Only
      /// DortevikEmailEventNotificationSubscription subscriptions are requested, and the list is
      /// cleared first so saving twice does not duplicate entries.
      /// </summary>
      internal void SaveEventNotificationConfiguration()
      {
         var eventNotificationService = DortevikEventNotificationService.GetInstance();

         EventNotificationConfiguration.Enabled = eventNotificationService.Enabled;
         EventNotificationConfiguration.AggregationTimeInSeconds = eventNotificationService.AggregationTimeInSeconds;
         EventNotificationConfiguration.Subscriptions.Clear();
         foreach (var email in eventNotificationService.GetSubscriptions<DortevikEmailEventNotificationSubscription>())
         {
            var emailEventNotificationConfiguration = new EmailEventNotificationConfiguration();

            emailEventNotificationConfiguration.EmailAddress = email.EmailAddress;
            emailEventNotificationConfiguration.Name = email.Name;
            emailEventNotificationConfiguration.ApplicationEventSeverities = email.ApplicationEventSeverities;
            emailEventNotificationConfiguration.InstrumentEventSeverities = email.InstrumentEventSeverities;
            emailEventNotificationConfiguration.SensorEventSeverities = email.SensorEventSeverities;
            emailEventNotificationConfiguration.Enabled = email.Enabled;

            EventNotificationConfiguration.Subscriptions.Add(emailEventNotificationConfiguration);
         }
      }
      internal void LoadEventNotificationConfiguration()
      {
         var eventNotificationService = DortevikEventNotificationService.GetInstance();

         // Unsubscribe all, and then re-add emails as per our configuration. This ensures that we don't end up with a duplicate configuration.
         eventNotificationService.UnsubscribeAll();

         // The service is started or stopped before the aggregation time and subscriptions are
         // applied.
         if (EventNotificationConfiguration.Enabled)
         {
            eventNotificationService.Start();
         }
         else
         {
            eventNotificationService.Stop();
         }

         eventNotificationService.AggregationTimeInSeconds = EventNotificationConfiguration.AggregationTimeInSeconds;
         foreach (var email in EventNotificationConfiguration.Subscriptions)
         {
            // Null entries in the stored list are skipped rather than subscribed.
            if (email != null)
            {
               // Each stored entry becomes one Subscribe call that carries its own enabled flag,
               // so disabled subscriptions are still registered with the service.
               eventNotificationService.Subscribe(email.EmailAddress, email.Name, email.ApplicationEventSeverities, email.InstrumentEventSeverities, email.SensorEventSeverities, email.Enabled);
            }
         }
      }
      /// <summary>
      /// The registered e-mail handler must be a DortevikEmailMessageHandler, or the cast throws
      /// InvalidCastException. The same holds in LoadEmailServerConfiguration.
      /// </summary>
      internal void SaveEmailServerConfiguration()
      {
         var handler = (DortevikEmailMessageHandler)DortevikMessageManager.GetInstance().GetRegisteredHandler<IDortevikEmailMessage>();

         // Copies host, return address, port, SSL and login settings from the handler into the
         // stored section.
         EmailServerConfiguration.HostName = handler.HostName;
         EmailServerConfiguration.ReturnAddress = handler.ReturnAddress;
         EmailServerConfiguration.Port = handler.Port;
         EmailServerConfiguration.EnableSsl = handler.EnableSsl;
         EmailServerConfiguration.LoginRequired = handler.LoginRequired;
         EmailServerConfiguration.Username = handler.Username;
         EmailServerConfiguration.Password = handler.Password;
      }
      /// <summary>
      /// The registered FTP handler must be a DortevikFtpMessageHandler for this cast to succeed.
      /// </summary>
      internal void SaveFtpConfiguration()
      {
         var handler = (DortevikFtpMessageHandler)DortevikMessageManager.GetInstance().GetRegisteredHandler<IDortevikFtpMessage>();

         // Copies host address, credentials and the compression flag from the handler into the
         // stored section.
         FtpServerConfiguration.HostAddress = handler.HostAddress;
         FtpServerConfiguration.Username = handler.Username;
         FtpServerConfiguration.Password = handler.Password;
         FtpServerConfiguration.UseCompression = handler.UseCompression;
      }
      /// <summary>
      /// Sound files are applied in one UpdateSoundFiles call before the play and latch flags. The
      /// manager is started only when Enabled is set; a disabled configuration leaves its current
      /// run state as it was.
      /// </summary>
      internal void LoadSoundAlarmManagerConfiguration()
      {
         var manager = SoundAlarmManager.GetInstance();
         manager.UpdateSoundFiles(SoundAlarmManagerConfiguration.SoundFilePath, SoundAlarmManagerConfiguration.AlarmSoundFileName, SoundAlarmManagerConfiguration.WarningSoundFileName, SoundAlarmManagerConfiguration.OtherSoundFileName);
         manager.PlaySoundOnAlarm = SoundAlarmManagerConfiguration.PlaySoundOnAlarm;
         manager.LatchSoundOnAlarm = SoundAlarmManagerConfiguration.LatchSoundOnAlarm;
         manager.PlaySoundOnWarning = SoundAlarmManagerConfiguration.PlaySoundOnWarning;
         manager.LatchSoundOnWarning = SoundAlarmManagerConfiguration.LatchSoundOnWarning;
         manager.PlaySoundOnOther = SoundAlarmManagerConfiguration.PlaySoundOnOther;
         manager.LatchSoundOnOther = SoundAlarmManagerConfiguration.LatchSoundOnOther;
         // The stored PlayIntervalInSeconds feeds the manager's LoopIntervalInSeconds;
         // SaveSoundAlarmManagerConfiguration maps it back the same way.
         manager.LoopIntervalInSeconds = SoundAlarmManagerConfiguration.PlayIntervalInSeconds;
         if (SoundAlarmManagerConfiguration.Enabled)
         {
            manager.Start();
         }
      }
      /// <summary>
      /// Captures every sound setting, including the manager's Enabled state, so the next
      /// LoadSoundAlarmManagerConfiguration starts the manager only if it was enabled when saved.
      /// </summary>
      internal void SaveSoundAlarmManagerConfiguration()
      {
         var manager = SoundAlarmManager.GetInstance();

         SoundAlarmManagerConfiguration.SoundFilePath = manager.SoundFilePath;
         SoundAlarmManagerConfiguration.AlarmSoundFileName = manager.AlarmSoundFileName;
         SoundAlarmManagerConfiguration.PlaySoundOnAlarm = manager.PlaySoundOnAlarm;
         SoundAlarmManagerConfiguration.LatchSoundOnAlarm = manager.LatchSoundOnAlarm;
         SoundAlarmManagerConfiguration.WarningSoundFileName = manager.WarningSoundFileName;
         SoundAlarmManagerConfiguration.PlaySoundOnWarning = manager.PlaySoundOnWarning;
         SoundAlarmManagerConfiguration.LatchSoundOnWarning = manager.LatchSoundOnWarning;
         SoundAlarmManagerConfiguration.OtherSoundFileName = manager.OtherSoundFileName;
         SoundAlarmManagerConfiguration.PlaySoundOnOther = manager.PlaySoundOnOther;
         SoundAlarmManagerConfiguration.LatchSoundOnOther = manager.LatchSoundOnOther;
         SoundAlarmManagerConfiguration.PlayIntervalInSeconds = manager.LoopIntervalInSeconds;
         SoundAlarmManagerConfiguration.Enabled = manager.Enabled;
      }
      /// <summary>
      /// Reading TransducerManagerConfiguration here seeds ten default groups when the stored list
      /// is empty, so the manager always receives at least one group.
      /// </summary>
      internal void LoadTransducerManager()
      {
         var transducerManager = TransducerManager.GetInstance();

         transducerManager.PreTriggerScanCount = TransducerManagerConfiguration.PreTriggerScanCount;
         // The stored groups are wrapped in a new ObservableCollection before being handed to the
         // manager.
         transducerManager.Groups = new ObservableCollection<TransducerGroup, TransducerGroupEventArgs>(TransducerManagerConfiguration.Groups);
      }
      /// <summary>
      /// Pushes the stored server settings onto the registered e-mail handler, the reverse of
      /// SaveEmailServerConfiguration.
      /// </summary>
      internal void LoadEmailServerConfiguration()
      {
         var handler = (DortevikEmailMessageHandler)DortevikMessageManager.GetInstance().GetRegisteredHandler<IDortevikEmailMessage>();

         handler.HostName = EmailServerConfiguration.HostName;
         handler.ReturnAddress = EmailServerConfiguration.ReturnAddress;
         handler.Port = EmailServerConfiguration.Port;
         handler.EnableSsl = EmailServerConfiguration.EnableSsl;
         handler.LoginRequired = EmailServerConfiguration.LoginRequired;
         handler.Username = EmailServerConfiguration.Username;
         handler.Password = EmailServerConfiguration.Password;
      }
      /// <summary>
      /// Same cast requirement as SaveFtpConfiguration; it pushes host, credentials and compression
      /// onto the handler.
      /// </summary>
      internal void LoadFtpServerConfiguration()
      {
         var handler = (DortevikFtpMessageHandler)DortevikMessageManager.GetInstance().GetRegisteredHandler<IDortevikFtpMessage>();

         handler.HostAddress = FtpServerConfiguration.HostAddress;
         handler.Username = FtpServerConfiguration.Username;
         handler.Password = FtpServerConfiguration.Password;
         handler.UseCompression = FtpServerConfiguration.UseCompression;
      }
      /// <summary>
      /// Clears the manager first, so transducers not in the stored list are dropped, then adds the
      /// stored ones in order. Run it before LoadDataLogs and LoadTransducerIndicators, both of
      /// which look transducers up by ID.
      /// </summary>
      internal void LoadTransducers()
      {
         var transducerManager = TransducerManager.GetInstance();

         transducerManager.Clear();

         foreach(var transducer in Transducers)
            transducerManager.AddItem(transducer);
      }
      /// <summary>
      /// Stores the pre-trigger scan count and the manager's group collection in the transducer
      /// manager section.
      /// </summary>
      internal void SaveTransducerManager()
      {
         var transducerManager = TransducerManager.GetInstance();

         TransducerManagerConfiguration.PreTriggerScanCount = transducerManager.PreTriggerScanCount;
         TransducerManagerConfiguration.Groups = transducerManager.Groups;
      }
      /// <summary>
      /// Refills the stored list in manager order. Mutating the collection never reaches the
      /// Transducers setter, so HasChanged is not set.
      /// </summary>
      internal void SaveTransducers()
      {
         var transducerManager = TransducerManager.GetInstance();

         Transducers.Clear();

         foreach (var item in transducerManager.Items)
         {
            Transducers.Add(item);
         }
      }
      /// <summary>
      /// Replaces the image monitor configuration with a fresh one, writing the field directly so
      /// no change is signalled. Each indicator is stored by its transducer ID, position and view
      /// mode.
      /// </summary>
      internal void SaveTransducerIndicators(TransducerImageMonitor transducerImageMonitor)
      {
         mTransducerImageMonitorConfiguration = new TransducerImageMonitorConfiguration();

         foreach (var transducerIndicator in transducerImageMonitor.TransducerIndicators)
         {
            var configuration = new TransducerIndicatorConfiguration();
            
            configuration.TransducerName = transducerIndicator.Transducer.ID;
            configuration.XPosition = transducerIndicator.XPosition;
            configuration.YPosition = transducerIndicator.YPosition;
            // An indicator counts as visible when it has a parent control, so a detached indicator
            // is saved as hidden.
            configuration.Visible = (transducerIndicator.Parent != null);
            configuration.ViewMode = transducerIndicator.ViewMode;

            mTransducerImageMonitorConfiguration.TransducerIndicators.Add(configuration);
         }
      }
      /// <summary>
      /// Sizes the stored array to the charts given and discards earlier entries. For example, four
      /// charts give four entries, with entry i taken from chart i.
      /// </summary>
      internal void SaveTransducerWaveformCharts(TransducerWaveformChart[] transducerWaveformCharts)
      {
         mTransducerWaveformChartConfigurations = new TransducerWaveformChartConfiguration[transducerWaveformCharts.Length];

         for (var i = 0; i < transducerWaveformCharts.Length; i++)
         {
            var transducerWaveformChart = transducerWaveformCharts[i];
            var configuration = new TransducerWaveformChartConfiguration();

            mTransducerWaveformChartConfigurations[i] = configuration;

            configuration.SelectedMeasurementType = transducerWaveformChart.SelectedMeasurementType;
            configuration.SelectedTransducerNames = transducerWaveformChart.SelectedTransducerNames;
            configuration.XHistoryCount = transducerWaveformChart.XHistoryCount;
            configuration.UpdateInterval = transducerWaveformChart.UpdateInterval;
            configuration.ShowLimits = transducerWaveformChart.ShowLimits;
         }
      }
      /// <summary>
      /// Entries whose transducer name is unknown to the manager are skipped, so indicators come
      /// back only for transducers loaded beforehand.
      /// </summary>
      internal void LoadTransducerIndicators(TransducerImageMonitor transducerImageMonitor)
      {
         var transducerManager = TransducerManager.GetInstance();

         foreach (var configuration in TransducerImageMonitorConfiguration.TransducerIndicators)
         {
            var transducer = transducerManager.GetTransducer(configuration.TransducerName);
            if (transducer != null)
            {
               transducerImageMonitor.ConfigureTransducerIndicator(transducer, configuration.XPosition, configuration.YPosition, configuration.Visible, configuration.ViewMode);
            }
         }
      }

      /// <summary>
      /// Raises StatusChanged only on a real transition. While the flag is false, SetStatus(true)
      /// raises once; further SetStatus(true) calls do nothing until SetStatus(false) clears the
      /// flag, which raises again.
      /// </summary>
      internal void SetStatus(bool hasChanged)
      {
         if (hasChanged != mHasChanged)
         {
            mHasChanged = hasChanged;
            OnStatusChanged(new EventArgs());
         }
      }
      #endregion
   }
}
