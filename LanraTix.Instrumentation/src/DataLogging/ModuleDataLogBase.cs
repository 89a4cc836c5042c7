/*
 * Base class for data logs that record readings from one instrument module. It turns module
 * timestamps into the time column and extends the inherited header with the save interval, the
 * timestamp format and, optionally, the module configuration. The constructor binds to the module
 * manager's primary module and follows its add and remove events, so the watched module can change
 * during the object's life. A module change while logging stops the log first. Derived logs call
 * GetTimestamp once per output row, and ResetCounters records the module's current time as the
 * baseline that the Delta and Full formats subtract.
 */
namespace LanraTix.Instrumentation.DataLogging
{
    using LanraTix;
    using LanraTix.Instrumentation.Module;
    using System;
    using System.Text;

    public abstract class ModuleDataLogBase : LanraTix.DataLogging.DataLogBase, IModuleDataLog, LanraTix.DataLogging.IDataLog, IDortevikItemChanged<LanraTix.DataLogging.DataLogChangedEventArgs>
    {
        public static readonly string DefaultNullValueAsString = "NaN";
        private LanraTix.Instrumentation.Module.ModuleManager mModuleManager;
        private LanraTix.Instrumentation.Module.DortevikModuleBase mModule;
        private bool mOutputModuleConfiguration;
        /// <summary>
        /// Derived logs write one row per SaveInterval update events and use this value as a modulo
        /// divisor, so it must be at least 1.
        /// </summary>
        private int mSaveInterval = 1;
        /// <summary>
        /// Module time captured by the last ResetCounters; Delta and Full timestamps are measured
        /// from it.
        /// </summary>
        private double mInitialTimestamp;
        private TimestampFormat mTimestampFormat = TimestampFormat.Native;
        private string mFullTimestampFormat;

        public ModuleDataLogBase(string name, string fullTimestampFormat)
            : base(name)
        {
            this.mModuleManager = LanraTix.Instrumentation.Module.ModuleManager.GetInstance();
            // Any module that is added replaces the current one, and any removal clears it to
            // null, both through SetModule.
            this.mModuleManager.ItemAdded += new EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs>(this.ModuleManager_ItemAdded);
            this.mModuleManager.ItemRemoved += new EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs>(this.ModuleManager_ItemRemoved);
            this.mModule = this.mModuleManager.PrimaryModule;
            this.mFullTimestampFormat = fullTimestampFormat;
        }

        protected LanraTix.Instrumentation.Module.ModuleManager ModuleManager
        {
            get
            {
                return this.mModuleManager;
            }
        }

        protected LanraTix.Instrumentation.Module.DortevikModuleBase Module
        {
            get
            {
                return this.mModule;
            }
        }

        protected override string Header
        {
            get
            {
                StringBuilder builder = new StringBuilder(base.Header);
                if (base.OutputLoggingDetails)
                {
                    builder.AppendLine();
                    builder.AppendFormat("Data Save Interval: {0}\r\n", this.SaveInterval);
                    builder.AppendFormat("Timestamp Format: {0}\r\n", this.TimestampFormat);
                    builder.AppendLine();
                }
                // The configuration is appended after the details block with no separator of its
                // own.
                if (this.OutputModuleConfiguration)
                {
                    builder.Append(this.Module.Configuration);
                }
                return builder.ToString();
            }
        }

        protected double InitialTimeStamp
        {
            get
            {
                return this.mInitialTimestamp;
            }
        }

        protected virtual bool LinefeedAfterTimeStamp
        {
            get
            {
                return false;
            }
        }

        public abstract LoggedDataType LoggedDataType { get; }

        public int SaveInterval
        {
            get
            {
                return this.mSaveInterval;
            }
            set
            {
                this.mSaveInterval = value;
            }
        }

        public TimestampFormat TimestampFormat
        {
            get
            {
                return this.mTimestampFormat;
            }
            set
            {
                this.mTimestampFormat = value;
            }
        }

        public bool OutputModuleConfiguration
        {
            get
            {
                return this.mOutputModuleConfiguration;
            }
            set
            {
                this.mOutputModuleConfiguration = value;
            }
        }

        private void SetModule(LanraTix.Instrumentation.Module.DortevikModuleBase module)
        {
            if (this.mModule != module)
            {
                // Stop runs before mModule is replaced, so overrides that unsubscribe from the
                // module still reach the old one; switching away from a null module stops nothing.
                if ((this.mModule != null) && base.IsLogging)
                {
                    this.Stop();
                }
                this.mModule = module;
            }
        }

        protected string GetTimestamp(double timestamp)
        {
            string str = string.Empty;
            // On SM125 a timestamp below the initial one is taken as the module clock restarting;
            // resetting rebases to the module's current time, so Delta and Full values stay
            // non-negative.
            if ((this.mModule.ModuleType == ModuleType.SM125) && (timestamp < this.InitialTimeStamp))
            {
                this.ResetCounters();
            }
            // Example with InitialTimeStamp 100.0 and timestamp 102.5: Native writes 102.500000,
            // Delta writes 2.500000, and Full writes InitialDateTime plus 2.5 seconds as the
            // culture short date followed by the configured time format. The separator is a tab,
            // or a line break when a subclass puts the timestamp on its own line. Any other
            // format, such as None, yields an empty string.
            switch (this.TimestampFormat)
            {
                case TimestampFormat.Native:
                    str = string.Format("{0:F6}{1}", timestamp, this.LinefeedAfterTimeStamp ? "\r\n" : "\t");
                    break;

                case TimestampFormat.Delta:
                    str = string.Format("{0:F6}{1}", timestamp - this.InitialTimeStamp, this.LinefeedAfterTimeStamp ? "\r\n" : "\t");
                    break;

                case TimestampFormat.Full:
                {
                    DateTime time = base.InitialDateTime.AddSeconds(timestamp - this.InitialTimeStamp);
                    str = string.Format("{0} {1}{2}", time.ToString("d"), time.ToString(this.mFullTimestampFormat), this.LinefeedAfterTimeStamp ? "\r\n" : "\t");
                    break;
                }
            }
            return str.ToString();
        }

        protected override void ConnectUpdateEventHandlers()
        {
            base.ConnectUpdateEventHandlers();
        }

        protected override void ResetCounters()
        {
            base.ResetCounters();
            // The module time is read after the base reset, so the baseline is the module's time
            // at the moment the counters are reset.
            this.mInitialTimestamp = this.mModule.TimeStamp;
        }

        private void ModuleManager_ItemAdded(object sender, LanraTix.Instrumentation.Module.ModuleEventArgs e)
        {
            this.SetModule(e.Item);
        }

        private void ModuleManager_ItemRemoved(object sender, LanraTix.Instrumentation.Module.ModuleEventArgs e)
        {
            this.SetModule(null);
        }
    }
}
