/*
 * Records every sensor reading of the current module and every transducer reading into the shared
 * data archive at a set interval, and keeps the archive under a size limit. A one-shot update
 * timer is re-armed after each scan so scans land on multiples of the update interval, while an
 * hourly repeating timer checks the archive size and drops old data when it is over the limit.
 * Start and Stop drive both timers and the mIsEnabled flag, which also decides whether a finished
 * scan re-arms the update timer.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using LanraTix.DataArchiving;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;

namespace LanraTix.Instrumentation.DataLogging
{
    public class SystemDatabaseLog : DortevikLoggingBase
    {
        private const int _MinimumUpdateIntervalInSeconds = 1;
        private const int _DefaultUpdateIntervalInSeconds = 60;

        private const double _DefaultTruncateSizeInGigabytes = 1;
        private const int _TruncateIntervalInHours = 1;
        private const int _TruncateArchiveDataRemoveNumberOfDays = 1;

        /// <summary>
        /// Binary gigabyte, 1024 cubed bytes.
        /// </summary>
        private const long _BytesPerGigabyte = 1073741824;


        /// <summary>
        /// Checked after each scan; it is what keeps the one-shot update timer running.
        /// </summary>
        private bool mIsEnabled;

        private Timer mUpdateTimer;
        private Timer mTruncateTimer;

        private ModuleManager mModuleManager;
        /// <summary>
        /// Starts as the primary module and is replaced by each module the manager adds afterwards.
        /// </summary>
        private DortevikModuleBase mModule;
        private TransducerManager mTransducerManager;

        private DataArchive mDataArchive;
        private long mUpdateIntervalInTicks;

        private long mTruncateLimitInBytes;

        public SystemDatabaseLog()
        {
            mDataArchive = DataArchive.GetInstance();

            mModuleManager = ModuleManager.GetInstance();
            mModuleManager.ItemAdded += ModuleManager_ItemAdded;
            mModule = mModuleManager.PrimaryModule;

            mTransducerManager = TransducerManager.GetInstance();

            mUpdateTimer = new Timer();
            mUpdateTimer.Elapsed += UpdateTimer_Elapsed;
            // One-shot, so the next scan is scheduled only after the current one finishes;
            // UpdateDataArchive re-arms it.
            mUpdateTimer.AutoReset = false;
            // mIsEnabled is still false here, so the interval is only stored and no timer starts.
            SetUpdateIntervalInSeconds(_DefaultUpdateIntervalInSeconds);

            mTruncateTimer = new Timer();
            mTruncateTimer.Elapsed += TruncateTimer_Elapsed;
            mTruncateTimer.Interval = TimeSpan.FromHours(_TruncateIntervalInHours).TotalMilliseconds;
            mTruncateTimer.AutoReset = true;
            SetTruncateLimitInGigabytes(_DefaultTruncateSizeInGigabytes);
        }

        protected override DortevikEventType DortevikEventType
        {
            get { return DortevikEventType.Application; }
        }

        /// <summary>
        /// Takes one snapshot: all module sensors by name, then all transducers by ID, with missing
        /// values as NaN, written under a single timestamp.
        /// </summary>
        private void UpdateDataArchive()
        {
            // Scans are skipped while the module has failed connection attempts, but the timer is
            // still re-armed while archiving is enabled.
            if (mModule.FailedConnectionAttempts == 0)
            {
                List<NamedDataPoint> scan = new List<NamedDataPoint>(mModule.Sensors.Count + mTransducerManager.NumberOfItems);
                // The timestamp is taken before the lock, so waiting for the module does not shift
                // it.
                DateTime date = DateTime.Now;

                try
                {
                    // Readings are gathered under a lock on the module object, which holds off any
                    // other code locking that same object.
                    lock (mModule)
                    {
                        foreach (DortevikSensorBase sensor in mModule.Sensors)
                        {
                            scan.Add(new NamedDataPoint(sensor.Name, sensor.Current.HasValue ? sensor.Current.GetValueOrDefault() : double.NaN));
                        }

                        foreach (Transducer transducer in mTransducerManager.Items)
                        {
                            scan.Add(new NamedDataPoint(transducer.ID, transducer.Current.HasValue ? transducer.Current.GetValueOrDefault() : double.NaN));
                        }
                    }
                    // Archive errors are caught and logged as warnings, and the timer is still
                    // re-armed below.
                    mDataArchive.AddDataPoints(date, scan);
                }
                catch (Exception e)
                {
                    LogDortevikEvent("An error occured updating the data archive: " + DortevikException.GetAllMessages(e), DortevikEventSeverity.Warning);
                }
            }

            if (mIsEnabled)
            {
                RestartArchiving();
            }
        }

        private void TruncateDataArchive()
        {
            // Removes data at most once per hourly check; if the archive is still over the limit
            // afterwards, a later check removes more.
            if (mDataArchive.GetTotalSizeInBytes() > mTruncateLimitInBytes)
            {
                try
                {
                    mDataArchive.TruncateDataPoints(_TruncateArchiveDataRemoveNumberOfDays);
                    LogDortevikEvent(string.Format("System database has been truncated to maintain a size less than {0:F1} GB.", mTruncateLimitInBytes / (double)_BytesPerGigabyte), DortevikEventSeverity.Information);
                }
                catch (Exception e)
                {
                    LogDortevikEvent("An error occured truncating the data archive: " + DortevikException.GetAllMessages(e), DortevikEventSeverity.Warning);
                }
            }
        }

        private void RestartArchiving()
        {
            mUpdateTimer.Interval = GetNextTimerIntervalInMilliseconds(mUpdateIntervalInTicks);
            mUpdateTimer.Start();
        }

        private double GetNextTimerIntervalInMilliseconds(long updateIntervalInTicks)
        {
            DateTime now = DateTime.Now;
            // Integer division floors now to the last multiple of the interval, then one interval
            // is added. With 60 seconds and a time of 10:15:42.3, next is 10:16:00 and the result
            // is 17700 ms; exactly on a boundary the full interval is returned, so the result is
            // never zero.
            DateTime next = new DateTime(now.Ticks / updateIntervalInTicks * updateIntervalInTicks);
            next = next.AddTicks(updateIntervalInTicks);

            return next.Subtract(now).TotalMilliseconds;
        }

        /// <summary>
        /// Truncation checks begin ticking hourly, so the first size check comes an hour after
        /// Start, while the first scan is scheduled at the next interval boundary.
        /// </summary>
        public void Start()
        {
            mIsEnabled = true;

            mTruncateTimer.Start();

            RestartArchiving();
        }

        public void Stop()
        {
            // Clearing the flag first means a scan already running on the timer thread will not
            // re-arm the update timer.
            mIsEnabled = false;

            mUpdateTimer.Stop();
            mTruncateTimer.Stop();
        }

        public void SetUpdateIntervalInSeconds(int updateIntervalInSeconds)
        {
            if (updateIntervalInSeconds < _MinimumUpdateIntervalInSeconds)
            {
                throw new DortevikException(string.Format("Cannot set Data Archive update to {0} seconds. Data Archive update interval must be greater than {1} seconds.", updateIntervalInSeconds, _MinimumUpdateIntervalInSeconds));
            }

            // While running, the pending timer is stopped and re-armed so the new interval applies
            // at once, aligned to its own boundary.
            if (mIsEnabled)
            {
                mUpdateTimer.Stop();
            }

            mUpdateIntervalInTicks = TimeSpan.FromSeconds(updateIntervalInSeconds).Ticks;

            if (mIsEnabled)
            {
                RestartArchiving();
            }
        }

        public void SetTruncateLimitInGigabytes(double truncateLimitInGigabytes)
        {
            // A limit of 1.5 gives 1610612736 bytes; any fractional byte is dropped by the cast.
            mTruncateLimitInBytes = (long)(truncateLimitInGigabytes * _BytesPerGigabyte);
        }

        private void TruncateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TruncateDataArchive();
        }

        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateDataArchive();
        }

        private void ModuleManager_ItemAdded(object sender, ModuleEventArgs e)
        {
            // Whichever module is added last becomes the archive source, replacing the primary
            // module chosen in the constructor.
            mModule = e.Item;
        }
    }
}
