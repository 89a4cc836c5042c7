/*
 * Writes tab-separated sensor log lines from transducer and optical sensor readings, built on the
 * module log base class. PreStart turns SelectionType into the set of things to save: either whole
 * transducers plus their distinct optical sensors, or, for Custom, a name list mapped to
 * transducers, module sensors or null placeholders. Header, WritePreTriggerData and Update then
 * all emit columns in that same order, so the three must change together. Live rows arrive through
 * the manager's TransducersUpdated event and pre-trigger rows come from the manager's history,
 * both thinned by SaveInterval through the shared mUpdateCount. Warning, alarm and sensor-missing
 * events on trigger transducers resume a paused log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;

namespace LanraTix.Instrumentation.DataLogging
{
    public class SensorDataLog : ModuleDataLogBase, ISensorDataLog
    {
        #region Private Members

        #region Things being logged

        /// <summary>
        /// Shared manager obtained in the constructor; it supplies the transducer items, live
        /// update events, limit events and scan history used below.
        /// </summary>
        private TransducerManager mTransducerManager;

        /// <summary>
        /// Distinct sensors of the saved transducers, rebuilt in PreStart in first-seen order; it
        /// stays empty in Custom mode because no transducers are saved there.
        /// </summary>
        private Collection<OpticalSensorBase> mOpticalSensors;

        #region Transducers

        /// <summary>
        /// User-picked transducers used when SelectionType is Selected; entries are removed when
        /// the manager drops the transducer.
        /// </summary>
        private ObservableCollection<Transducer, TransducerEventArgs> mLoggedTransducers;

        /// <summary>
        /// Snapshot taken in PreStart of the transducers whose columns are written; later selection
        /// changes do not alter the columns until the next start.
        /// </summary>
        private Collection<Transducer> mSavingTransducers;

        #endregion

        #region Trigger Transducers

        /// <summary>
        /// Only limit events for transducers in this collection resume logging.
        /// </summary>
        private ObservableCollection<Transducer, TransducerEventArgs> mTriggerTransducers;

        #endregion

        // Used for serial logging
        private string[] mLoggedNames;

        // Used for serial logging
        private Collection<object> mSavingObjects = new Collection<object>();

        #endregion

        private TransducerSelectionType mSelectionType;

        #region Event Handlers

        private EventHandler<ModuleEventArgs> mTransducersUpdatedEventHandler;

        /// <summary>
        /// The three limit handler fields point at the same method; keeping each delegate in a
        /// field lets the disconnect override remove exactly what the connect override added.
        /// </summary>
        private EventHandler<TransducerEventArgs> mTransducerManagerWarningLimitExceededEventHandler;

        private EventHandler<TransducerEventArgs> mTransducerManagerAlarmLimitExceededEventHandler;

        private EventHandler<TransducerEventArgs> mTransducerManagerSensorMissingEventHandler;

        #endregion

        /// <summary>
        /// When true, non-Custom logs add each optical sensor's wavelength, and its level when
        /// power is measured, after the transducer columns.
        /// </summary>
        private bool mOutputFbgValues = true;

        #region Trigger Options

        private bool mTriggerOnWarning = true;

        private bool mTriggerOnAlarm = true;

        private bool mTriggerOnSensorMissing = true;

        #endregion

        #region Datalogging Background Task

        /// <summary>
        /// Counts update events and history entries alike, so SaveInterval thinning runs on across
        /// pre-trigger and live data; PreStart resets it.
        /// </summary>
        private int mUpdateCount;

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Manager add and remove events are hooked at once, while the update and limit
        /// subscriptions are made later by the connect overrides.
        /// </summary>
        protected SensorDataLog(string name, string fullTimestampFormat) : base(name, fullTimestampFormat)
        {
            mTransducerManager = TransducerManager.GetInstance();
            mTransducerManager.ItemRemoved += TransducerManager_ItemRemoved;
            mTransducerManager.ItemAdded += TransducerManager_ItemAdded;

            mTransducerManagerWarningLimitExceededEventHandler = TransducerManager_LimitExceeded;
            mTransducerManagerAlarmLimitExceededEventHandler = TransducerManager_LimitExceeded;
            mTransducerManagerSensorMissingEventHandler = TransducerManager_LimitExceeded;
            
            mTransducersUpdatedEventHandler = TransducerCollection_TransducersUpdated;

            #region Transducers

            mSavingTransducers = new Collection<Transducer>();

            #endregion

            #region Logged Transducers

            mLoggedTransducers = new ObservableCollection<Transducer, TransducerEventArgs>();
            // Any change to either collection raises a SelectedData change notification through
            // LoggedTransducers_Changed.
            mLoggedTransducers.ItemAdded += LoggedTransducers_Changed;
            mLoggedTransducers.ItemRemoved += LoggedTransducers_Changed;

            #endregion

            #region Trigger Transducers

            mTriggerTransducers = new ObservableCollection<Transducer, TransducerEventArgs>();
            mTriggerTransducers.ItemAdded += LoggedTransducers_Changed;
            mTriggerTransducers.ItemRemoved += LoggedTransducers_Changed;

            #endregion

            #region Sensors

            mOpticalSensors = new Collection<OpticalSensorBase>();

            #endregion
        }

        public SensorDataLog(string fullTimestampFormat)
            : this("Sensor", fullTimestampFormat)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Builds the file header: the base header, then optional configuration blocks, then one
        /// tab-separated title line whose column order matches the rows written by Update and
        /// WritePreTriggerData.
        /// </summary>
        protected override string Header
        {
            get
            {
                StringBuilder header = new StringBuilder(base.Header);

                if (OutputLoggingDetails)
                {
                    #region Output Logging Details

                    // In Custom mode neither configuration block is written, though the blank line
                    // after the transducer block still is.
                    if (SelectionType != TransducerSelectionType.Custom)
                    {
                        foreach (Transducer transducer in mSavingTransducers)
                        {
                            header.AppendLine(transducer.Configuration);
                        }
                    }

                    header.AppendLine();

                    if (OutputFbgValues && SelectionType != TransducerSelectionType.Custom)
                    {
                        foreach (OpticalSensorBase sensor in mOpticalSensors)
                        {
                            header.AppendLine(sensor.Configuration);
                        }

                        header.AppendLine();
                    }

                    #endregion
                }
                
                // Output timestamp format and transducer names
                if (TimestampFormat != TimestampFormat.None)
                {
                    // Delta format titles the column in seconds; every other format except None
                    // uses a plain Timestamp title.
                    header.Append(TimestampFormat == TimestampFormat.Delta ? "Time (sec)\t" : "Timestamp\t");
                }

                if (SelectionType != TransducerSelectionType.Custom)
                {
                    foreach (Transducer transducer in mSavingTransducers)
                    {
                        header.Append(string.Format("{0}\t", transducer.ID));
                    }

                    if (OutputFbgValues)
                    {
                        foreach (OpticalSensorBase sensor in mOpticalSensors)
                        {
                            if (Module.PowerMeasurementSupported)
                            {
                                // With power measurement each sensor takes two columns, wavelength
                                // then level, matching the paired values the row methods write per
                                // sensor.
                                header.Append(string.Format("{0} (nm)\tLevel (db)\t", sensor.Alias));
                            }
                            else
                            {
                                header.Append(string.Format("{0}\t", sensor.Alias));
                            }
                        }
                    }
                }
                else
                {
                    // Custom columns are titled with the requested names themselves, including
                    // names that resolved to nothing in PreStart.
                    foreach (string item in mLoggedNames)
                    {
                        header.Append(string.Format("{0}\t", item));
                    }
                }

                if (header.Length > 0)
                {
                    // Drops the final character, which is the trailing tab whenever a column title
                    // was appended.
                    header.Remove(header.Length - 1, 1);
                }

                return header.ToString();
            }
        }

        public TransducerSelectionType SelectionType
        {
            get { return mSelectionType; }
            set
            {
                // The notification is raised only on a real change; assigning the current value is
                // silent.
                if (mSelectionType != value)
                {
                    mSelectionType = value;
                    OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.SelectedData));
                }
            }
        }

        public bool OutputFbgValues
        {
            get { return mOutputFbgValues; }
            set { mOutputFbgValues = value; }
        }

        public override LoggedDataType LoggedDataType
        {
            get { return LoggedDataType.Sensor; }
        }

        public bool TriggerOnWarning
        {
            get { return mTriggerOnWarning; }
            set { mTriggerOnWarning = value; }
        }

        public bool TriggerOnAlarm
        {
            get { return mTriggerOnAlarm; }
            set { mTriggerOnAlarm = value; }
        }

        public bool TriggerOnSensorMissing
        {
            get { return mTriggerOnSensorMissing; }
            set { mTriggerOnSensorMissing = value; }
        }

        public ObservableCollection<Transducer, TransducerEventArgs> LoggedTransducers
        {
            get { return mLoggedTransducers; }
            set { mLoggedTransducers = value; }
        }

        public ObservableCollection<Transducer, TransducerEventArgs> TriggerTransducers
        {
            get { return mTriggerTransducers; }
            set { mTriggerTransducers = value; }
        }

        public string[] LoggedNames
        {
            get { return mLoggedNames; }
            set { mLoggedNames = value; }
        }

        #endregion

        #region Protected Methods

        protected override void ConnectUpdateEventHandlers()
        {
            base.ConnectUpdateEventHandlers();
            // Live rows come only from this event, so this subscription is what drives Update.
            mTransducerManager.TransducersUpdated += mTransducersUpdatedEventHandler;
        }

        protected override void DisconnectUpdateEventHandlers()
        {
            base.DisconnectUpdateEventHandlers();
            mTransducerManager.TransducersUpdated -= mTransducersUpdatedEventHandler;
        }

        protected override void ConnectTriggerEventHandlers()
        {
            base.ConnectTriggerEventHandlers();
            // Each limit event is hooked only when its flag is set at connect time.
            if (TriggerOnWarning)
            {
                mTransducerManager.WarningLimitExceeded += mTransducerManagerWarningLimitExceededEventHandler;
            }
            if (TriggerOnAlarm)
            {
                mTransducerManager.AlarmLimitExceeded += mTransducerManagerAlarmLimitExceededEventHandler;
            }
            if (TriggerOnSensorMissing)
            {
                mTransducerManager.SensorMissing += mTransducerManagerSensorMissingEventHandler;
            }
        }

        protected override void DisconnectTriggerEventHandlers()
        {
            base.DisconnectTriggerEventHandlers();
            // Removal reads the flags again, so only handlers whose flag is set now are removed;
            // every handler is removed only if the flags still hold the values they had at connect
            // time.
            if (TriggerOnWarning)
            {
                mTransducerManager.WarningLimitExceeded -= mTransducerManagerWarningLimitExceededEventHandler;
            }
            if (TriggerOnAlarm)
            {
                mTransducerManager.AlarmLimitExceeded -= mTransducerManagerAlarmLimitExceededEventHandler;
            }
            if (TriggerOnSensorMissing)
            {
                mTransducerManager.SensorMissing -= mTransducerManagerSensorMissingEventHandler;
            }
        }
        
        /// <summary>
        /// Writes buffered scans from the manager's history before live rows. As indexed here,
        /// history[0] holds timestamps, rows 1 to N the saved transducers, the next rows the sensor
        /// wavelengths and, with power measurement, the rows after those the levels; within a row,
        /// index 0 is the most recent entry.
        /// </summary>
        protected override void WritePreTriggerData()
        {
            double?[][] history;

            if (SelectionType != TransducerSelectionType.Custom)
            {
                // Sensors are passed only when FBG output is on, so sensor rows exist only in that
                // case.
                history = mTransducerManager.GetHistory(mSavingTransducers, mOutputFbgValues ? mOpticalSensors : null);
            }
            else
            {
                history = mTransducerManager.GetHistory(mSavingObjects);
            }

            // The loop goes backward because we are trying to get the history in the order in which they were taken. The index is from most recent to least recent.
            for (int i = history[0].Length - 1; i > 0; i--)
            {
                // The shared counter advances even for entries with no timestamp, and those
                // entries are skipped; with SaveInterval 3, entries met at counts 0, 3 and 6 are
                // written.
                if (mUpdateCount++ % SaveInterval == 0 && history[0][i].HasValue)
                {
                    StringBuilder scanHistory = new StringBuilder(GetTimestamp(history[0][i].Value));

                    if (SelectionType != TransducerSelectionType.Custom)
                    {
                        // j starts at 1 because row 0 holds timestamps; transducer values use
                        // three decimals.
                        for (int j = 1; j < mSavingTransducers.Count + 1; j++)
                        {
                            scanHistory.AppendFormat("{0}\t", history[j][i].HasValue ? history[j][i].Value.ToString("F3") : DefaultNullValueAsString);
                        }

                        if (mOutputFbgValues)
                        {
                            for (int j = 0; j < mOpticalSensors.Count; j++)
                            {
                                if (Module.PowerMeasurementSupported)
                                {
                                    // Level rows sit one sensor block after the wavelength rows:
                                    // with 2 transducers and 3 sensors, wavelengths are rows 3 to
                                    // 5 and levels rows 6 to 8, so sensor j = 1 reads rows 4 and
                                    // 7.
                                    scanHistory.AppendFormat("{0}\t{1}\t", history[j + mSavingTransducers.Count + 1][i].HasValue ? history[j + mSavingTransducers.Count + 1][i].Value.ToString("F5") : DefaultNullValueAsString, history[j + mOpticalSensors.Count + mSavingTransducers.Count + 1][i].HasValue ? history[j + mOpticalSensors.Count + mSavingTransducers.Count + 1][i].Value.ToString("F2") : DefaultNullValueAsString);
                                }
                                else
                                {
                                    scanHistory.AppendFormat("{0}\t", history[j + mSavingTransducers.Count + 1][i].HasValue ? history[j + mSavingTransducers.Count + 1][i].Value.ToString("F5") : DefaultNullValueAsString);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Custom rows follow mSavingObjects one to one; null placeholders and
                        // other types get the default value so the columns stay aligned with the
                        // header names.
                        for (int j = 1; j < mSavingObjects.Count + 1; j++)
                        {
                            if (mSavingObjects[j - 1] is Transducer)
                            {
                                scanHistory.AppendFormat("{0}\t", history[j][i].HasValue ? history[j][i].Value.ToString("F3") : DefaultNullValueAsString);
                            }
                            else if (mSavingObjects[j - 1] is OpticalSensorBase)
                            {
                                scanHistory.AppendFormat("{0}\t", history[j][i].HasValue ? history[j][i].Value.ToString("F5") : DefaultNullValueAsString);
                            }
                            else
                            {
                                scanHistory.AppendFormat("{0}\t", DefaultNullValueAsString);
                            }
                        }
                    }
                    
                    if (scanHistory.Length > 0)
                    {
                        // Strips the trailing tab left by the last column.
                        scanHistory.Remove(scanHistory.Length - 1, 1);
                    }

                    OutputLine(scanHistory.ToString());
                }
            }
        }

        /// <summary>
        /// Writes one live row from current readings while logging is active, in the same column
        /// order as Header. Any exception is caught and logged as a warning, so the failed row is
        /// dropped and later updates still run.
        /// </summary>
        protected void Update()
        {
            try
            {
                if (IsLogging)
                {
                    // Live rows are stamped with the module's time, whereas pre-trigger rows use
                    // the timestamps stored in the history.
                    StringBuilder scanHistory = new StringBuilder(GetTimestamp(Module.TimeStamp));

                    if (SelectionType != TransducerSelectionType.Custom)
                    {
                        foreach (Transducer transducer in mSavingTransducers)
                        {
                            scanHistory.AppendFormat("{0}\t", transducer.HasValue ? transducer.Current.Value.ToString("F3") : DefaultNullValueAsString);
                        }

                        if (mOutputFbgValues)
                        {
                            foreach (OpticalSensorBase sensor in mOpticalSensors)
                            {
                                // Only Bragg grating sensors supply a Level value. Other sensors
                                // get the default value in the level column when power is measured.
                                if (sensor is FiberBraggGratingSensor)
                                {
                                    FiberBraggGratingSensor fbgSensor = sensor as FiberBraggGratingSensor;

                                    if (Module.PowerMeasurementSupported)
                                    {
                                        scanHistory.AppendFormat("{0}\t{1}\t", fbgSensor.Current.HasValue ? fbgSensor.Current.Value.ToString("F5") : DefaultNullValueAsString, fbgSensor.Level.HasValue ? fbgSensor.Level.Value.ToString("F2") : DefaultNullValueAsString);
                                    }
                                    else
                                    {
                                        scanHistory.AppendFormat("{0}\t", fbgSensor.Current.HasValue ? fbgSensor.Current.Value.ToString("F5") : DefaultNullValueAsString);
                                    }
                                }
                                else
                                {
                                    // For non-grating sensors the format string sets the column
                                    // count: with power measurement the second argument fills the
                                    // level column with the default value, and without it the
                                    // extra argument is ignored.
                                    scanHistory.AppendFormat(Module.PowerMeasurementSupported ? "{0}\t{1}\t" : "{0}\t", sensor.Current.HasValue ? sensor.Current.Value.ToString("F5") : DefaultNullValueAsString, DefaultNullValueAsString);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < mSavingObjects.Count; i++)
                        {
                            // Transducer values use three decimals and optical readings five, as
                            // in the pre-trigger rows.
                            if (mSavingObjects[i] is Transducer)
                            {
                                scanHistory.AppendFormat("{0}\t", ((Transducer)mSavingObjects[i]).HasValue ? ((Transducer)mSavingObjects[i]).Current.Value.ToString("F3") : DefaultNullValueAsString);
                            }
                            else if (mSavingObjects[i] is OpticalSensorBase)
                            {
                                scanHistory.AppendFormat("{0}\t", ((OpticalSensorBase)mSavingObjects[i]).Current.HasValue ? ((OpticalSensorBase)mSavingObjects[i]).Current.Value.ToString("F5") : DefaultNullValueAsString);
                            }
                            else
                            {
                                scanHistory.AppendFormat("{0}\t", DefaultNullValueAsString);
                            }
                        }
                    }
                    
                    if (scanHistory.Length > 0)
                    {
                        scanHistory.Remove(scanHistory.Length - 1, 1);
                    }

                    OutputLine(scanHistory.ToString());
                }
            }
            catch (Exception e)
            {
                LogDortevikEvent(string.Format("Sensor data logging failed to update: {0}", DortevikException.GetAllMessages(e)), DortevikEventSeverity.Warning);
            }
        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Fixes the saved columns for this run before logging starts; Header, WritePreTriggerData
        /// and Update all read the collections built here.
        /// </summary>
        protected override void PreStart()
        {
            base.PreStart();
            // Resetting to zero means the first entry met in a run passes the SaveInterval test.
            mUpdateCount = 0;

            mSavingTransducers.Clear();

            #region Get Saving Transducers

            mSavingObjects.Clear();

            if (SelectionType == TransducerSelectionType.All || SelectionType == TransducerSelectionType.Visible)
            {
                foreach (Transducer transducer in mTransducerManager.Items)
                {
                    // For All every manager item is saved; for Visible only items whose Visible
                    // flag is set.
                    if (SelectionType == TransducerSelectionType.All || (SelectionType == TransducerSelectionType.Visible && transducer.Visible))
                    {
                        mSavingTransducers.Add(transducer);
                    }
                }
            }
            else if (SelectionType == TransducerSelectionType.Selected)
            {
                foreach (Transducer transducer in mLoggedTransducers)
                {
                    mSavingTransducers.Add(transducer);
                }
            }
            else if (SelectionType == TransducerSelectionType.Custom)
            {
                if (mLoggedNames != null)
                {
                    foreach (string name in mLoggedNames)
                    {
                        // Names resolve to a transducer first, then to a module sensor, so a name
                        // matching both is saved as the transducer. An unresolved name adds null
                        // so each saved object keeps its name's position in LoggedNames.
                        if (mTransducerManager.GetTransducer(name) != null)
                        {
                            mSavingObjects.Add(mTransducerManager.GetTransducer(name));
                        }
                        else if (Module.FindSensor(name) != null)
                        {
                            mSavingObjects.Add(Module.FindSensor(name));
                        }
                        else
                        {
                            mSavingObjects.Add(null);
                        }
                    }
                }
            }

            // Save all sensors associated with the transducers to be saved
            mOpticalSensors.Clear();

            // Sensors shared by several transducers are added once; in Custom mode no transducers
            // were collected, so this list ends up empty.
            foreach (Transducer transducer in mSavingTransducers)
            {
                foreach (OpticalSensorBase sensor in transducer.Sensors)
                {
                    if (!mOpticalSensors.Contains(sensor))
                    {
                        mOpticalSensors.Add(sensor);
                    }
                }
            }

            #endregion
        }

        public override void Stop()
        {
            base.Stop();
        }
        #endregion

        private void TransducerManager_ItemAdded(object sender, TransducerEventArgs e)
        {
            OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.SelectedData));
        }

        /// <summary>
        /// Keeps both selections free of transducers the manager no longer holds.
        /// </summary>
        private void TransducerManager_ItemRemoved(object sender, TransducerEventArgs e)
        {
            mLoggedTransducers.Remove(e.Item);
            mTriggerTransducers.Remove(e.Item);
        }

        /// <summary>
        /// Shared by the warning, alarm and sensor-missing events. Only transducers listed in
        /// TriggerTransducers resume logging; the information event is logged only when logging was
        /// paused, while Resume is called either way.
        /// </summary>
        private void TransducerManager_LimitExceeded(object sender, TransducerEventArgs e)
        {
            if (mTriggerTransducers.Contains(e.Item))
            {
                if (!IsLogging)
                {
                    LogDortevikEvent(string.Format("Triggered Data Logging (to file '{0}') resumed.", FileName), DortevikEventSeverity.Information);
                }

                Resume();
            }
        }

        private void LoggedTransducers_Changed(object sender, TransducerEventArgs e)
        {
            OnItemChanged(new DataLogChangedEventArgs(this, DataLogChangedItem.SelectedData));
        }

        #region Update Transducer Data

        /// <summary>
        /// Thins live rows: with SaveInterval 5, update events counted 0, 5 and 10 are written and
        /// the rest only advance the counter.
        /// </summary>
        private void TransducerCollection_TransducersUpdated(object sender, ModuleEventArgs e)
        {
            if (mUpdateCount++ % SaveInterval == 0)
            {
                Update();
            }
        }

        #endregion
    }
}
