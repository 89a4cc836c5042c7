/*
 * Abstract base for a timed text-file logger. Activate either starts at once or arms the
 * start/stop timer. Start runs PreStart to arm the duration, acquisition, repeat and flush timers,
 * then Resume opens a file and hooks the subclass update handlers so they can call OutputLine.
 * Pause and Stop unhook the handlers and close the file, and CloseFile may hand the closed file to
 * email and FTP messages. A one-second flush timer flushes output, rolls over to a new file by
 * time or size, and counts the seconds behind the output rate. mPauseResumeStopLock serialises
 * state changes and mWriteLock guards the stream writer; the timers raise their events on
 * thread-pool threads.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using LanraTix.EventLogging;
using LanraTix.Messaging;

namespace LanraTix.DataLogging
{
    /// <summary>
    ///  Regularly accumulates data (~1Hz). Writes to a file when file saving is enabled.
    ///  Data is not accumulated when file saving is disabled.
    /// </summary>
    public abstract class DataLogBase : DortevikLoggingBase, IDataLog, IDortevikItemChanged<DataLogChangedEventArgs>
    {
        /// <summary>
        /// Gives 14 digits that sort chronologically as plain text, so timestamped file names list
        /// in the order they were opened.
        /// </summary>
        private const string mFileNameDateFormatSpecifier = "yyyyMMddHHmmss";
        /// <summary>
        /// Also sets the unit of mElaspsedSeconds, which the flush handler increments once per
        /// tick.
        /// </summary>
        private const int mDefaultFlushDelayInSeconds = 1; // Interval: Every second
        private const int mDefaultMaximumFileSizeInKiloBytes = 256;
        /// <summary>
        /// Default rollover period used only when FileSizeLimitType is Time.
        /// </summary>
        private const double mDefaultMaximuFileTimeInMinutes = 10;

        private Collection<IDataLogConfigurationProvider> mConfigurationProviders = new Collection<IDataLogConfigurationProvider>();
        private string mName;
        private string mFileName;
        private string mFileExtension = "txt";
        private bool mEnabled;
        private string mFilePathAndName;
        private bool mIsLogging;
        private bool mIsStarted;
        private Duration mTotalDuration = new Duration(1, DurationType.Minutes);
        private DurationControl mDurationControl;
        private DateTime mStartTime = DateTime.MinValue;
        private StartType mStartType;
        private AcquisitionType mAcquisitionType;
        private Duration mAcquisitionDuration = new Duration(10, DurationType.Seconds);
        private Duration mRepeatInterval = new Duration(1, DurationType.Hours);
        private FileLimitType mFileSizeLimitType;
        private double mMaximumFileTimeInMinutes = mDefaultMaximuFileTimeInMinutes;
        /// <summary>
        /// Stored in bytes: the default of 256 KB becomes 262144. MaximumFileSizeInKiloBytes
        /// converts in both directions.
        /// </summary>
        private int mMaximumFileSizeInBytes = mDefaultMaximumFileSizeInKiloBytes * 1024; // Convert Kilobytes to Bytes
        private bool mCloseFileOnAcquisitionComplete = true;
        private bool mIncludePreTriggerData = true;
        private bool mAutoReset = true;
        private bool mResetDurationOnPostTrigger = true;
        private bool mOutputHeader = true;
        private bool mOutputLoggingDetails = true;
        private bool mExcludeResetFiles;
        private bool mEmailEnabled;
        private bool mFtpEnabled;

        private DataLogManager mDataLogManager;
        private DortevikMessageManager mDortevikMessageManager;

        private int mNumberOfFiles;
        private StreamWriter mStreamWriter;
        /// <summary>
        /// Moment at which the flush handler closes the current file and opens a new one;
        /// StartNewFile sets it each time a file is opened.
        /// </summary>
        private DateTime mStreamOpenNewDate;
        /// <summary>
        /// Resume, Pause and Stop take mPauseResumeStopLock before this one, always in that order;
        /// OutputLine and the flush handler take only this lock.
        /// </summary>
        private object mWriteLock = new object();
        private object mPauseResumeStopLock = new object();

        private DateTime mInitialDateTime;
        /// <summary>
        /// Set by OutputLine and cleared after a flush, so the flush timer touches the writer only
        /// when there is new output.
        /// </summary>
        private bool mUpdated;
        private System.Timers.Timer mStartStopTimer;
        private System.Timers.Timer mAcquisitionTimer;
        private System.Timers.Timer mRepeatTimer;
        private System.Timers.Timer mFlushTimer;
        /// <summary>
        /// Sum of line.Length over the written lines, counting characters without line terminators;
        /// reset when a file opens or logging stops.
        /// </summary>
        private long mNumberOfBytes;
        /// <summary>
        /// Number of flush ticks since the current file was opened; it is the divisor for
        /// OutputRateInKiloBytesPerSecond.
        /// </summary>
        private long mElaspsedSeconds;
        /// <summary>
        /// Resume calls since PreStart; the value 0 marks the first Resume, which calls
        /// ResetCounters.
        /// </summary>
        private long mResumeCount;

        public event EventHandler<DataLogChangedEventArgs> ItemChanged;

        public DataLogBase(string name)
        {
            mName = name;

            mDataLogManager = DataLogManager.GetInstance();
            mDortevikMessageManager = DortevikMessageManager.GetInstance();

            // One-shot timer with two roles: the delay before a scheduled start, then the fixed
            // total duration. The handler tells the roles apart with mIsStarted.
            mStartStopTimer = new System.Timers.Timer();
            mStartStopTimer.AutoReset = false;
            mStartStopTimer.Elapsed += new ElapsedEventHandler(StartStopTimer_Elapsed);

            mAcquisitionTimer = new System.Timers.Timer();
            mAcquisitionTimer.AutoReset = false;
            mAcquisitionTimer.Elapsed += new ElapsedEventHandler(AcquisitionTimer_Elapsed);

            mRepeatTimer = new System.Timers.Timer();
            // Periodic, so each repeat interval produces a new Resume until Stop.
            mRepeatTimer.AutoReset = true;
            mRepeatTimer.Elapsed += new ElapsedEventHandler(RepeatTimer_Elapsed);

            // 1 second becomes 1000 ms; periodic for as long as the log is started.
            mFlushTimer = new System.Timers.Timer(mDefaultFlushDelayInSeconds * 1000); // Convert to milliseconds
            mFlushTimer.AutoReset = true;
            mFlushTimer.Elapsed += new ElapsedEventHandler(FlushTimer_Elapsed);
        }

        protected override DortevikEventType DortevikEventType
        {
            get
            {
                return DortevikEventType.Application;
            }
        }

        protected virtual string Header
        {
            get
            {
                StringBuilder headerSb = new StringBuilder(1000);

                // With details off the header is an empty string; StartNewFile then writes only a
                // blank line and no line count.
                if (mOutputLoggingDetails)
                {
                    headerSb.AppendFormat("\r\nCulture: {0} \r\n", CultureInfo.CurrentCulture.Name);
                    headerSb.AppendFormat("Date: {0:d} {0:HH:mm:ss.fffff}\r\n", DateTime.Now);
                    headerSb.AppendLine();

                    foreach (IDataLogConfigurationProvider dataLogConfigurationProvider in mConfigurationProviders)
                    {
                        // Each provider's text is appended in the order the providers were added,
                        // with nothing inserted between them.
                        headerSb.Append(dataLogConfigurationProvider.DataLogConfiguration);
                    }

                    headerSb.AppendLine();
                }

                return headerSb.ToString();
            }
        }

        protected DateTime InitialDateTime
        {
            get
            {
                return mInitialDateTime;
            }
        }

        public bool Enabled
        {
            get
            {
                return mEnabled;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }

            set
            {
                mName = value;
            }
        }

        public string FileName
        {
            get
            {
                return mFileName;
            }

            set
            {
                mFileName = value;
            }
        }

        public string FileExtension
        {
            get
            {
                return mFileExtension;
            }

            set
            {
                mFileExtension = value;
            }
        }

        public bool IsLogging
        {
            get { return mIsLogging; }
        }

        public DurationControl DurationControl
        {
            get
            {
                return mDurationControl;
            }
            set
            {
                mDurationControl = value;
            }
        }

        public Duration TotalDuration
        {
            get
            {
                return mTotalDuration;
            }
            set
            {
                mTotalDuration = value;
            }
        }

        public StartType StartType
        {
            get
            {
                return mStartType;
            }
            set
            {
                mStartType = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return mStartTime;
            }
            set
            {
                mStartTime = value;
            }
        }

        public AcquisitionType AcquistionType
        {
            get
            {
                return mAcquisitionType;
            }
            set
            {
                mAcquisitionType = value;
            }
        }

        public Duration AcquisitionDuration
        {
            get
            {
                return mAcquisitionDuration;
            }
            set
            {
                mAcquisitionDuration = value;
            }
        }

        public Duration RepeatInterval
        {
            get
            {
                return mRepeatInterval;
            }
            set
            {
                mRepeatInterval = value;
            }
        }

        public FileLimitType FileSizeLimitType
        {
            get
            {
                return mFileSizeLimitType;
            }
            set
            {
                mFileSizeLimitType = value;
            }
        }

        public double MaximumFileTimeInMinutes
        {
            get { return mMaximumFileTimeInMinutes; }
            set { mMaximumFileTimeInMinutes = value; }
        }

        public int MaximumFileSizeInKiloBytes
        {
            // Integer division truncates: 300 KB is stored as 307200 bytes and reads back as 300.
            // A size that is not a multiple of 1024 cannot occur through this setter.
            get { return mMaximumFileSizeInBytes / 1024; }
            set { mMaximumFileSizeInBytes = value * 1024; }
        }

        public bool CloseFileOnAcquisitionComplete
        {
            get { return mCloseFileOnAcquisitionComplete; }
            set { mCloseFileOnAcquisitionComplete = value; }
        }

        public bool IncludePreTriggerData
        {
            get { return mIncludePreTriggerData; }
            set { mIncludePreTriggerData = value; }
        }

        public bool AutoReset
        {
            get { return mAutoReset; }
            set { mAutoReset = value; }
        }

        public bool ResetDurationOnPostTrigger
        {
            get { return mResetDurationOnPostTrigger; }
            set { mResetDurationOnPostTrigger = value; }
        }

        public bool OutputHeader
        {
            get { return mOutputHeader; }
            set { mOutputHeader = value; }
        }

        public bool OutputLoggingDetails
        {
            get { return mOutputLoggingDetails; }
            set { mOutputLoggingDetails = value; }
        }

        public bool ExcludeResetFiles
        {
            get { return mExcludeResetFiles; }
            set { mExcludeResetFiles = value; }
        }

        public bool EmailEnabled
        {
            get { return mEmailEnabled; }
            set { mEmailEnabled = value; }
        }

        public bool FtpEnabled
        {
            get { return mFtpEnabled; }
            set { mFtpEnabled = value; }
        }

        public int NumberOfFiles
        {
            get { return mNumberOfFiles; }
        }

        public double OutputRateInKiloBytesPerSecond
        {
            get
            {
                // The rate is 0 before the first flush tick, so there is no division by zero.
                if (mElaspsedSeconds <= 0)
                {
                    return 0.0;
                }

                // Example: 51200 characters after 10 ticks gives 50 / 10 = 5.0 KB/s.
                return (mNumberOfBytes / 1024.0) / mElaspsedSeconds;
            }
        }

        public double CurrentSizeInKiloBytes
        {
            get { return mNumberOfBytes / 1024.0; }
        }

        public override string ToString()
        {
            // Returns the acquisition type's name, not the log's Name.
            return AcquistionType.ToString();
        }

        private void Start()
        {
            if (String.IsNullOrEmpty(mFilePathAndName))
            {
                LogDortevikEvent(String.Format("Data Logging ({0}) started.", Name), DortevikEventSeverity.Information);
            }
            else
            {
                LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' started.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
            }

            // Start does nothing if logging is already in progress, apart from the start message
            // logged above.
            if (!IsLogging)
            {
                try
                {
                    // Set before PreStart, so when the start/stop timer next fires it is treated
                    // as the end of a fixed duration and calls Stop rather than starting again.
                    mIsStarted = true;
                    PreStart();

                    // Triggered logs open no file here. Their trigger handlers, connected in
                    // PreStart, are expected to call Resume.
                    if (AcquistionType != AcquisitionType.Triggered)
                    {
                        // Call resume to open the file initially
                        Resume();
                    }
                }
                catch (Exception exception)
                {
                    // Any failure in PreStart or Resume disables the log through Stop, which also
                    // closes a partly opened file.
                    Stop();
                    LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' FAILED with the following error: {2}", Name, Path.GetFileName(mFilePathAndName), DortevikException.GetAllMessages(exception)), DortevikEventSeverity.Alarm);
                }
            }
        }

        /// <summary>
        /// Sets the rollover deadline, builds the path, creates the directory if needed, and opens
        /// an appending writer. It resets the size and second counters, writes the header only for
        /// a new file, and counts the file. Callers hold mWriteLock.
        /// </summary>
        private void StartNewFile()
        {
            bool fileExists = false;
            DateTime now = DateTime.Now;

            if (this.FileSizeLimitType == FileLimitType.Time)
            {
                // Example: with 10 minutes, a file opened at 09:55 rolls over at 10:05.
                mStreamOpenNewDate = now.AddMinutes(MaximumFileTimeInMinutes);
            }
            else
            {
                // In Size mode files still roll over at midnight on the first day of the next
                // month; AddMonths carries December into January of the next year.
                mStreamOpenNewDate = new DateTime(now.Year, now.Month, 1).AddMonths(1);
            }

            if (mDataLogManager.AppendTimestampToFileName)
            {
                // We know the timestamp is unique, so don't bother checking to see if the file exists
                mFilePathAndName = String.Format("{0}\\{1}.{2}.{3}",
                    mDataLogManager.GetManagedFilePath(now), Path.GetFileNameWithoutExtension(mFileName), now.ToString(mFileNameDateFormatSpecifier), FileExtension);
            }
            else
            {
                // Without a timestamp the same name is reused. An existing file is appended to,
                // and the check below keeps its header from being written a second time.
                mFilePathAndName = String.Format("{0}\\{1}.{2}",
                        mDataLogManager.GetManagedFilePath(now), Path.GetFileNameWithoutExtension(mFileName), FileExtension);

                fileExists = File.Exists(mFilePathAndName);
            }

            string directory = Path.GetDirectoryName(mFilePathAndName);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The second argument selects append mode; the file is created if it does not exist.
            mStreamWriter = new StreamWriter(mFilePathAndName, true);
            mNumberOfBytes = 0;
            mElaspsedSeconds = 0;

            if (this.OutputHeader && !fileExists)
            {
                // The first file of a run always gets a header; when ExcludeResetFiles is set,
                // later files opened in the same run get none.
                if (mNumberOfFiles == 0 || !mExcludeResetFiles)
                {
                    string headerLines = this.Header;
                    // Splitting on '\n' counts the lines. A header containing 5 newlines splits
                    // into 6 parts, so "7" is prepended, the extra 1 covering the count line
                    // itself.
                    int numberOfLines = headerLines.Split('\n').Length;
                    if (numberOfLines > 1)
                    {
                        // Needed to render header in Origin
                        headerLines = headerLines.Insert(0, String.Format("{0}\r\n", numberOfLines + 1));
                    }

                    mStreamWriter.WriteLine(headerLines);
                    mStreamWriter.Flush();
                }
            }

            // Counts the files opened since PreStart; the count feeds the ExcludeResetFiles check
            // above.
            mNumberOfFiles++;

            LogDortevikEvent(String.Format("Data Logging ({0}) file '{1}' opened.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
        }

        /// <summary>
        /// Does nothing if no file is open. Otherwise it flushes, closes and forgets the writer,
        /// then optionally queues the closed file for email as an attachment and for FTP as text.
        /// Callers hold mWriteLock.
        /// </summary>
        private void CloseFile()
        {
            if (mStreamWriter != null)
            {
                mStreamWriter.Flush();
                mStreamWriter.Close();
                mStreamWriter = null;
                LogDortevikEvent(String.Format("Data Logging ({0}) file '{1}' closed.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);

                // Email is sent only when it is enabled here and the manager has an address.
                if (this.EmailEnabled && !String.IsNullOrEmpty(mDataLogManager.EmailAddress))
                {
                    IDortevikEmailMessage emailMessage = mDortevikMessageManager.CreateMessage<IDortevikEmailMessage>();
                    emailMessage.EmailAddress = mDataLogManager.EmailAddress;
                    emailMessage.Subject = "DORTEVIK-ENLIGHT Data: " + Path.GetFileName(mFilePathAndName);
                    emailMessage.Attachments.Add(mFilePathAndName);
                    mDortevikMessageManager.Submit(emailMessage);
                }

                // The cast needs the registered FTP handler to be an DortevikFtpMessageHandler. It
                // is fetched and cast even when FTP is disabled.
                DortevikFtpMessageHandler ftpMessageHandler = (DortevikFtpMessageHandler)mDortevikMessageManager.GetRegisteredHandler<IDortevikFtpMessage>();
                // FTP needs the flag plus a non-empty host, username and password on the handler.
                if (this.FtpEnabled && !String.IsNullOrEmpty(ftpMessageHandler.HostAddress) && !String.IsNullOrEmpty(ftpMessageHandler.Username) && !String.IsNullOrEmpty(ftpMessageHandler.Password))
                {
                    IDortevikFtpMessage ftpMessage = mDortevikMessageManager.CreateMessage<IDortevikFtpMessage>();
                    ftpMessage.FileName = Path.GetFileName(mFilePathAndName);
                    // The whole file is read into memory and sent as the message text, not as an
                    // attachment.
                    using (StreamReader reader = new StreamReader(mFilePathAndName))
                    {
                        ftpMessage.Text = reader.ReadToEnd();
                    }

                    mDortevikMessageManager.Submit(ftpMessage);
                }
            }
        }

        /// <summary>
        /// Occurs before the start is queued up.
        /// </summary>
        protected virtual void PreStart()
        {
            // In Fixed mode the start/stop timer now measures the total duration; the default of 1
            // minute gives 60000 ms.
            if (DurationControl == LanraTix.DataLogging.DurationControl.Fixed)
            {
                mStartStopTimer.Interval = TotalDuration.TimeSpan.TotalMilliseconds;
                mStartStopTimer.Start();
            }

            if (this.AcquistionType != AcquisitionType.Continuous)
            {
                // The acquisition window is set for both Repeated and Triggered; Resume starts it
                // once per window.
                mAcquisitionTimer.Interval = AcquisitionDuration.TimeSpan.TotalMilliseconds;

                if (this.AcquistionType == AcquisitionType.Repeated)
                {
                    // Example: the default of 1 hour gives 3600000 ms between windows.
                    mRepeatTimer.Interval = RepeatInterval.TimeSpan.TotalMilliseconds;
                    mRepeatTimer.Start();
                }
                else if (this.AcquistionType == AcquisitionType.Triggered)
                {
                    ConnectTriggerEventHandlers();
                }
            }

            // Resetting these means the next Resume calls ResetCounters and the first file gets
            // its header.
            mNumberOfFiles = 0;
            mResumeCount = 0;

            // Flushing, rollover and second counting run from here until Stop, including while
            // paused.
            mFlushTimer.Start();
        }

        protected virtual void ResetCounters()
        {
            // Overrides should call the base so InitialDateTime marks the first Resume of the run.
            mInitialDateTime = DateTime.Now;
        }

        protected void Resume()
        {
            lock (mPauseResumeStopLock)
            {
                // A Resume queued behind Stop finds the log disabled and does nothing.
                if (Enabled)
                {
                    if (!IsLogging)
                    {
                        lock (mWriteLock)
                        {
                            // The writer may still be open if CloseFileOnAcquisitionComplete is
                            // false, so later windows append to the same file.
                            if (mStreamWriter == null)
                            {
                                StartNewFile();
                            }

                            // Set before the handlers are connected, so the first update they
                            // deliver passes OutputLine's IsLogging check.
                            mIsLogging = true;

                            ConnectUpdateEventHandlers();

                            if (mResumeCount == 0)
                            {
                                ResetCounters();
                            }

                            // mWriteLock is held here, so pre-trigger lines are written before any
                            // live line that other threads send through OutputLine.
                            if (this.AcquistionType == AcquisitionType.Triggered && this.IncludePreTriggerData)
                            {
                                WritePreTriggerData();
                            }
                        }

                        // Continuous logging has no window and runs until Stop.
                        if (this.AcquistionType != AcquisitionType.Continuous)
                        {
                            mAcquisitionTimer.Start();
                        }

                        OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.IsLogging));
                    }
                    else if (this.AcquistionType == AcquisitionType.Triggered && ResetDurationOnPostTrigger)
                    {
                        mAcquisitionTimer.Stop();
                        mAcquisitionTimer.Start();
                    }

                    // Counts every call made while the log is enabled, including calls that only
                    // restart the window or find logging already running.
                    mResumeCount++;
                }
            }
        }

        /// <summary>
        /// Ends a window but leaves the timers and Enabled unchanged, so a repeat tick or trigger
        /// can call Resume again.
        /// </summary>
        protected void Pause()
        {
            lock (mPauseResumeStopLock)
            {
                mIsLogging = false;
                DisconnectUpdateEventHandlers();

                if (CloseFileOnAcquisitionComplete)
                {
                    lock (mWriteLock)
                    {
                        CloseFile();
                    }
                }

                OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.IsLogging));
            }
        }

        /// <summary>
        /// Subclass hook, called under mWriteLock during Resume for Triggered logs with
        /// IncludePreTriggerData.
        /// </summary>
        protected virtual void WritePreTriggerData()
        {
        }

        /// <summary>
        /// Subclass hook for subscribing to data updates that call OutputLine; Pause and Stop undo
        /// it through DisconnectUpdateEventHandlers.
        /// </summary>
        protected virtual void ConnectUpdateEventHandlers()
        {
        }

        protected virtual void DisconnectUpdateEventHandlers()
        {
        }

        /// <summary>
        /// Subclass hook called once in PreStart for Triggered logs; Stop undoes it through
        /// DisconnectTriggerEventHandlers.
        /// </summary>
        protected virtual void ConnectTriggerEventHandlers()
        {
        }

        protected virtual void DisconnectTriggerEventHandlers()
        {
        }

        protected void OutputLine(string line)
        {
            // The first check skips the lock when idle. The check is repeated under the lock
            // because Pause or Stop may clear the flag or close the writer in between.
            if (IsLogging)
            {
                lock (mWriteLock)
                {
                    if (IsLogging && mStreamWriter != null)
                    {
                        mStreamWriter.WriteLine(line);
                    }
                }

                // Counted after the lock is released, using the character count without the
                // terminator, so CurrentSizeInKiloBytes approximates the data size.
                mNumberOfBytes += line.Length;
                mUpdated = true;
            }
        }

        protected virtual void OnItemChanged(DataLogChangedEventArgs e)
        {
            if (ItemChanged != null)
            {
                // Runs on the caller's thread, which is often a timer thread.
                ItemChanged(this, e);
            }
        }

        public void Activate()
        {
            if (String.IsNullOrEmpty(mFilePathAndName))
            {
                LogDortevikEvent(String.Format("Data Logging ({0}) activated.", Name), DortevikEventSeverity.Information);
            }
            else
            {
                LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' activated.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
            }

            // Calling this while already enabled only logs the message.
            if (!Enabled)
            {
                mEnabled = true;

                // Cleared so that the first firing of the start/stop timer performs Start.
                mIsStarted = false;
                if (StartType == LanraTix.DataLogging.StartType.Immediate)
                {
                    Start();
                }
                else
                {
                    DateTime now = DateTime.Now;

                    // Start types not handled below keep 1 ms, so the timer starts them almost at
                    // once.
                    int millisecondsUntilStart = 1;
                    switch (StartType)
                    {
                        case StartType.NextMinute:
                            DateTime nextMinute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes(1);
                            // Example: at 10:15:42.500 the next minute is 10:16:00, which gives
                            // 17500 ms.
                            millisecondsUntilStart = (int)nextMinute.Subtract(now).TotalMilliseconds;
                            break;

                        case StartType.NextHour:
                            DateTime nextHour = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(1);
                            // Example: at 10:15:42.500 the next hour is 11:00:00, which gives
                            // 2657500 ms.
                            millisecondsUntilStart = (int)nextHour.Subtract(now).TotalMilliseconds;
                            break;

                        case StartType.NextDay:
                            // Midnight tomorrow is at most 86400000 ms away, which fits in int.
                            DateTime nextDay = now.Date.AddDays(1);
                            millisecondsUntilStart = (int)nextDay.Subtract(now).TotalMilliseconds;
                            break;

                        case StartType.Time:

                            double millisecondsUntilDelayTime;
                            // Only the time of day of StartTime is used. Example: StartTime 08:00
                            // and now 09:00 gives tomorrow at 08:00, 82800000 ms away. An equal
                            // time also waits a full day.
                            if (this.StartTime.TimeOfDay > now.TimeOfDay)
                            {
                                millisecondsUntilDelayTime = this.StartTime.TimeOfDay.Subtract(now.TimeOfDay).TotalMilliseconds;
                            }
                            else
                            {
                                millisecondsUntilDelayTime = now.Date.AddDays(1).Add(this.StartTime.TimeOfDay).Subtract(now).TotalMilliseconds;
                            }

                            millisecondsUntilStart = (int)millisecondsUntilDelayTime;
                            break;
                    }

                    mStartStopTimer.Interval = millisecondsUntilStart;
                    mStartStopTimer.Start();
                }

                // Re-checked because a failed immediate Start calls Stop, which clears mEnabled
                // and has already raised the Enabled change.
                if (mEnabled)
                {
                    OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.Enabled));
                }
            }
        }

        public virtual void Stop()
        {
            lock (mPauseResumeStopLock)
            {
                // Stop does nothing when the log is not enabled, so repeated calls are harmless.
                if (Enabled)
                {
                    // The timers are stopped first so that no Elapsed handler starts a new window
                    // while the log is being torn down.
                    mAcquisitionTimer.Stop();
                    mRepeatTimer.Stop();
                    mStartStopTimer.Stop();
                    mFlushTimer.Stop();

                    if (AcquistionType == AcquisitionType.Triggered)
                    {
                        DisconnectTriggerEventHandlers();
                    }

                    lock (mWriteLock)
                    {
                        if (IsLogging)
                        {
                            mIsLogging = false;
                            DisconnectUpdateEventHandlers();
                            LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' stopped.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
                            OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.IsLogging));
                        }

                        // Resetting these makes NumberOfFiles, CurrentSizeInKiloBytes and the
                        // output rate read zero while disabled.
                        mNumberOfBytes = 0;
                        mElaspsedSeconds = 0;
                        mNumberOfFiles = 0;

                        CloseFile();
                    }

                    // Cleared while still holding mPauseResumeStopLock, so any Resume waiting on
                    // the lock then sees the log disabled.
                    mEnabled = false;

                    LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' disabled.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
                    OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.Enabled));
                }
            }
        }

        public void AddConfigruationProvider(IDataLogConfigurationProvider dataLogConfigurationProvider)
        {
            // A provider already in the list is not added again; the header lists the providers in
            // the order they were added.
            if (!mConfigurationProviders.Contains(dataLogConfigurationProvider))
            {
                mConfigurationProviders.Add(dataLogConfigurationProvider);
            }
        }

        public void RemoveConfigurationProvider(IDataLogConfigurationProvider dataLogConfigurationProvider)
        {
            mConfigurationProviders.Remove(dataLogConfigurationProvider);
        }

        private void StartStopTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Before Start this fires as a scheduled start; after Start it marks the end of a
            // fixed duration.
            if (!mIsStarted)
            {
                Start();
            }
            else
            {
                Stop();
            }
        }

        private void AcquisitionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The acquisition timer is only started for Repeated and Triggered logs, so Continuous
            // logs never pause here.
            if (IsLogging)
            {
                try
                {
                    // Triggered logs without AutoReset stop after one window. Other logs pause and
                    // wait for the next repeat tick or trigger.
                    if (this.AcquistionType != AcquisitionType.Triggered || this.AutoReset)
                    {
                        // Pause instead of Stop as resume has the current context information
                        Pause();
                        LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' paused.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
                    }
                    else
                    {
                        Stop();
                    }
                }
                catch (Exception exception)
                {
                    LogDortevikEvent(String.Format("Data Logging ({0}) to file '{1}' pause FAILED with the following error: {2}", Name, Path.GetFileName(mFilePathAndName), DortevikException.GetAllMessages(exception)), DortevikEventSeverity.Alarm);
                }
            }
        }

        private void RepeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // If the previous window is still open because it is longer than the interval,
                // Resume only increments mResumeCount for Repeated logs.
                Resume();
                LogDortevikEvent(String.Format("Repeated Data Logging ({0}) to file '{1}' resumed.", Name, Path.GetFileName(mFilePathAndName)), DortevikEventSeverity.Information);
            }
            catch (Exception exception)
            {
                LogDortevikEvent(String.Format("Repeated Data Logging ({0}) to file '{1}' resume FAILED with the following error: {2}", Name, Path.GetFileName(mFilePathAndName), DortevikException.GetAllMessages(exception)), DortevikEventSeverity.Alarm);
            }
        }

        private void FlushTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            long length = 0;

            // length stays 0 on ticks without new output, so a Size rollover is only checked on
            // ticks that flushed data.
            if (mUpdated)
            {
                lock (mWriteLock)
                {
                    if (mStreamWriter != null)
                    {
                        mStreamWriter.Flush();
                        mUpdated = false;

                        // Length of the file after the flush, including the header and any content
                        // that was there before appending.
                        length = mStreamWriter.BaseStream.Length;
                    }
                }
            }

            // Example: a limit of 256 KB is 262144 bytes, so a length of 262200 closes this file
            // and opens a new one. The time check also applies in Size mode through the month-end
            // deadline.
            if (DateTime.Now >= mStreamOpenNewDate ||
                (this.mFileSizeLimitType == FileLimitType.Size && length > mMaximumFileSizeInBytes))
            {
                lock (mWriteLock)
                {
                    // Rollover happens only while a file is open; a paused log that has closed its
                    // file is skipped.
                    if (mStreamWriter != null)
                    {
                        CloseFile();
                        StartNewFile();
                    }
                }
            }

            // Incremented on every tick, including paused ones, and reset by StartNewFile and
            // Stop.
            mElaspsedSeconds++;
        }

    }
}
