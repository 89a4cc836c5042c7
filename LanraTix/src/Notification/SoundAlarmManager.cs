/*
 * Singleton that keeps replaying an alarm, warning or other sound while registered providers
 * report matching statuses. Start runs a repeating timer, every second by default. On each tick
 * the statuses of all providers are OR-ed together and at most one sound is played, checking alarm
 * first, then warning, then other. UpdateSoundFiles points each of the three SoundPlayer objects
 * at a file under one folder and starts loading it. Provider changes, file updates and the tick
 * all take the same lock, so a tick never sees the provider list or players mid-change.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Media;
using System.Timers;

using LanraTix.EventLogging;

namespace LanraTix.Notification {
    public sealed class SoundAlarmManager : DortevikLoggingBase {

        #region CONSTANTS

        public const string FileExtension = "wav";
        /// <summary>
        /// FileSearchString evaluates to "*.wav", a pattern suitable for directory searches.
        /// </summary>
        public const string FileSearchString = "*." + FileExtension;
        /// <summary>
        /// Seconds; the constructor turns it into the timer's interval, 1 × 1000 = 1000 ms.
        /// </summary>
        private const int mDefaultPlayIntervalInSeconds = 1;
        #endregion

        #region PRIVATE MEMBERS

        private static SoundAlarmManager sSoundAlarmManager;
        private bool mEnabled;
        private string mSoundFilePath;
        private string mAlarmSoundFileName;
        private string mWarningSoundFileName;
        private string mOtherSoundFileName;
        /// <summary>
        /// Repeating (AutoReset true), so the chosen sound is replayed on every tick while its
        /// status persists.
        /// </summary>
        private Timer mLoopTimer;
        private SoundPlayer mOtherSoundPlayer;
        private SoundPlayer mAlarmSoundPlayer;
        private SoundPlayer mWarningSoundPlayer;

        private bool mPlaySoundOnAlarm = true;
        private bool mPlaySoundOnWarning = true;
        private bool mPlaySoundOnOther = true;
        private bool mLatchSoundOnAlarm = true;
        private bool mLatchSoundOnWarning = true;
        private bool mLatchSoundOnOther = true;

        private object mLock = new object();
        private Collection<INotificationStatusProvider> mNotificationStatusProviders = new Collection<INotificationStatusProvider>();

        #endregion

        #region CONSTRUCTORS

        static SoundAlarmManager() {
            sSoundAlarmManager = new SoundAlarmManager();
        }
        private SoundAlarmManager() {
            mOtherSoundPlayer = new SoundPlayer();
            mAlarmSoundPlayer = new SoundPlayer();
            mWarningSoundPlayer = new SoundPlayer();

            mLoopTimer = new Timer(mDefaultPlayIntervalInSeconds * 1000);
            mLoopTimer.AutoReset = true;
            mLoopTimer.Elapsed += new ElapsedEventHandler(LoopTimer_Elapsed);
        }

        #endregion

        #region DortevikLoggingBase

        protected override DortevikEventType DortevikEventType {
            get { return DortevikEventType.Application; }
        }

        #endregion

        #region PUBLIC MEMBERS


        public bool Enabled {
            get { return mEnabled; }
        }

        /// <summary>
        /// The timer stores milliseconds: setting 2.5 gives 2500 ms, which reads back as 2.5.
        /// </summary>
        public double LoopIntervalInSeconds {
            get { return mLoopTimer.Interval / 1000.0; }
            set { mLoopTimer.Interval = value * 1000.0; }
        }

        public string SoundFilePath {
            get { return mSoundFilePath; }
        }

        public string AlarmSoundFileName {
            get { return mAlarmSoundFileName; }
        }

        public string WarningSoundFileName {
            get { return mWarningSoundFileName; }
        }

        public string OtherSoundFileName {
            get { return mOtherSoundFileName; }
        }

        public bool PlaySoundOnAlarm {
            get { return mPlaySoundOnAlarm; }
            set { mPlaySoundOnAlarm = value; }
        }

        public bool PlaySoundOnWarning {
            get { return mPlaySoundOnWarning; }
            set { mPlaySoundOnWarning = value; }
        }

        public bool PlaySoundOnOther {
            get { return mPlaySoundOnOther; }
            set { mPlaySoundOnOther = value; }
        }

        public bool LatchSoundOnAlarm {
            get { return mLatchSoundOnAlarm; }
            set { mLatchSoundOnAlarm = value; }
        }

        public bool LatchSoundOnWarning {
            get { return mLatchSoundOnWarning; }
            set { mLatchSoundOnWarning = value; }
        }

        public bool LatchSoundOnOther {
            get { return mLatchSoundOnOther; }
            set { mLatchSoundOnOther = value; }
        }

        public static SoundAlarmManager GetInstance() {
            return sSoundAlarmManager;
        }

        #endregion

        #region PRIVATE MEMBERS

        private void UpdateSoundPlayerFile(SoundPlayer soundPlayer, string path, string fileName) {
            try {
                // A player changes only when the file exists; otherwise it keeps its previous
                // SoundLocation, so an empty or missing name does not silence a sound already set.
                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(fileName) && System.IO.File.Exists(Path.Combine(SoundFilePath, fileName))) {
                    soundPlayer.SoundLocation = Path.Combine(SoundFilePath, fileName);
                    // LoadAsync starts loading without blocking the caller, which holds the lock.
                    soundPlayer.LoadAsync();
                }
            } catch (Exception e) {
                // Any exception, such as one from Path.Combine or from loading, is logged as a
                // warning, and the remaining players are still updated by the caller.
                this.LogDortevikEvent(string.Format("Update sound file {0}\\{1} failed: {2}",
                    path, fileName, DortevikException.GetAllMessages(e)), DortevikEventSeverity.Warning);
            }

        }

        #endregion

        #region ALARM SOUND AND LIGHT ROUTINES

        /// <summary>
        /// Enabled only records Start and Stop; the tick never checks it, and stopping the timer is
        /// what silences the loop.
        /// </summary>
        public void Start() {
            mEnabled = true;
            mLoopTimer.Start();
        }

        public void Stop() {
            mLoopTimer.Stop();
            mEnabled = false;
        }

        public void UpdateSoundFiles(string path, string alarmSoundFileName, string warningSoundFileName, string otherSoundFileName) {

            lock (mLock) {
                mSoundFilePath = path;
                mAlarmSoundFileName = alarmSoundFileName;
                mWarningSoundFileName = warningSoundFileName;
                mOtherSoundFileName = otherSoundFileName;

                UpdateSoundPlayerFile(mAlarmSoundPlayer, path, alarmSoundFileName);
                UpdateSoundPlayerFile(mWarningSoundPlayer, path, warningSoundFileName);
                UpdateSoundPlayerFile(mOtherSoundPlayer, path, otherSoundFileName);
            }
        }

        public void AddNotificationStatusProvider(INotificationStatusProvider notificationStatusProvider) {
            lock (mLock) {
                // Duplicates are ignored, so a provider counts once in the OR.
                if (!mNotificationStatusProviders.Contains(notificationStatusProvider))
                    mNotificationStatusProviders.Add(notificationStatusProvider);
            }

        }

        public void RemoveNotificationStatusProvider(INotificationStatusProvider notificationStatusProvider) {
            lock (mLock) {
                if (mNotificationStatusProviders.Contains(notificationStatusProvider))
                    mNotificationStatusProviders.Remove(notificationStatusProvider);
            }
        }

        private void LoopTimer_Elapsed(object sender, ElapsedEventArgs e) {

            lock (mLock) {

                // Starts with no flags, so with no providers nothing plays.
                NotificationStatus overallNotificationStatus = 0;

                // Exceeded bits play whenever the matching PlaySound flag is on, while Triggered
                // bits play only if the matching Latch flag is also on. If one provider reports
                // WarningTriggered and another AlarmExceeded, both bits are set and the alarm
                // branch wins.
                foreach (INotificationStatusProvider notificationStatusProvider in mNotificationStatusProviders) {
                    overallNotificationStatus |= notificationStatusProvider.NotificationStatus;
                }

                // alarm
                if (PlaySoundOnAlarm && (
                      ((overallNotificationStatus & NotificationStatus.AlarmExceeded) > 0) ||
                      (mLatchSoundOnAlarm && ((overallNotificationStatus & NotificationStatus.AlarmTriggered) > 0))
                     ))
                {
                    // Once the alarm conditions hold, an unset alarm file means silence on this
                    // tick; the warning and other sounds are not tried instead.
                    if (!string.IsNullOrEmpty(mAlarmSoundPlayer.SoundLocation))
                        mAlarmSoundPlayer.Play();
                }


                // warning
                else if (PlaySoundOnWarning && (
                      ((overallNotificationStatus & NotificationStatus.WarningExceeded) > 0) ||
                      (mLatchSoundOnWarning && ((overallNotificationStatus & NotificationStatus.WarningTriggered) > 0))
                     ))
                {
                    // Reached only when the alarm conditions did not hold, with the same
                    // empty-location rule.
                    if (!string.IsNullOrEmpty(mWarningSoundPlayer.SoundLocation))
                        mWarningSoundPlayer.Play();
                }


                // other
                else if (PlaySoundOnOther && (
                      ((overallNotificationStatus & NotificationStatus.OtherExceeded) > 0) ||
                      (mLatchSoundOnOther && ((overallNotificationStatus & NotificationStatus.OtherTriggered) > 0))
                     ) && !string.IsNullOrEmpty(mOtherSoundPlayer.SoundLocation))
                {
                    // Lowest priority: this plays only when neither the alarm nor the warning
                    // conditions matched.
                    mOtherSoundPlayer.Play();
                }
            }

        }
        #endregion
    }
}
