/*
 * Keeps the single set of transducers in step with the module manager. It is built by the static
 * constructor, which subscribes to module, port and sensor events. Each peak-wavelength update
 * appends the module timestamp to a history buffer, calls Update on every transducer and then
 * raises TransducersUpdated. Because expressions refer to sensors and other transducers by name,
 * adding, removing or changing a transducer, sensor or port makes the affected transducers
 * revalidate their expressions. Static helpers split expressions into tokens, substitute
 * sub-expressions and find referenced sensors and transducers. Alarm, warning and missing-sensor
 * state is folded across transducers, both for callers and for the sound alarm manager.
 */
using System;
using System.Collections.ObjectModel;
using Bestcode.MathParser;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module.Analysis;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Notification;

namespace LanraTix.Instrumentation.Module.Transducers
{
    public sealed class TransducerManager : DortevikManagerBase<Transducer, TransducerEventArgs, TransducerChangedEventArgs, TransducerChangedItem>, INotificationStatusProvider
    {
        private static TransducerManager sTransducerManager;
        /// <summary>
        /// SplitExpression emits each of these characters as its own token. For example, "S1-2"
        /// splits into "S1", "-", "2", while "." is not a delimiter, so "1.5" stays a single token.
        /// </summary>
        private static readonly char[] mExpressionDelimiters;
        private ModuleManager mModuleManager;
        private DortevikModuleBase mModule;
        /// <summary>
        /// Starts with room for one entry. Its Length is the pre-trigger scan count, and it gains
        /// one timestamp per peak-wavelength update. It becomes column 0 of every GetHistory
        /// result.
        /// </summary>
        private CircularBuffer<double?> mTimestampHistoryBuffer = new CircularBuffer<double?>(1);

        public event EventHandler<ModuleEventArgs> TransducersUpdated;
        public event EventHandler<TransducerEventArgs> AlarmLimitExceeded;
        public event EventHandler<TransducerEventArgs> WarningLimitExceeded;
        public event EventHandler<TransducerEventArgs> SensorMissing;

        /// <summary>
        /// These delegates are created once in the constructor, then attached to each added
        /// transducer and detached from each removed one.
        /// </summary>
        private EventHandler<TransducerEventArgs> mAlarmLimitExceeded;
        private EventHandler<TransducerEventArgs> mWarningLimitExceeded;
        private EventHandler<TransducerEventArgs> mSensorMissing;

        private ObservableCollection<TransducerGroup, TransducerGroupEventArgs> mGroups =
                                         new ObservableCollection<TransducerGroup, TransducerGroupEventArgs>();

        /// <summary>
        /// Touching any static member, including ExpressionDelimiters or SplitExpression, runs this
        /// constructor. It builds the singleton, which in turn fetches ModuleManager and subscribes
        /// to its events.
        /// </summary>
        static TransducerManager()
        {
            mExpressionDelimiters = new char[] { ' ', '+', '-', '*', '/', '%', '[', ']', '{', '}', '(', ')', ',', '<', '>', '^' };
            sTransducerManager = new TransducerManager();
        }

        private TransducerManager()
        {
            mModuleManager = ModuleManager.GetInstance();
            // Starts from the primary module. ModuleManager_ItemAdded later replaces it, and
            // ModuleManager_ItemRemoved sets it to null.
            mModule = mModuleManager.PrimaryModule;
            mModuleManager.ItemAdded += ModuleManager_ItemAdded;
            mModuleManager.ItemRemoved += ModuleManager_ItemRemoved;
            mModuleManager.PeakWavelengthsUpdated += ModuleManager_PeakWavelengthsUpdated;
            mModuleManager.PortItemChanged += ModuleManager_PortItemChanged;
            mModuleManager.SensorItemChanged += ModuleManager_SensorItemChanged;
            mModuleManager.SensorAdded += ModuleManager_SensorAdded;
            mModuleManager.SensorRemoved += ModuleManager_SensorRemoved;

            mAlarmLimitExceeded = new EventHandler<TransducerEventArgs>(Transducer_AlarmLimitExceeded);
            mWarningLimitExceeded = new EventHandler<TransducerEventArgs>(Transducer_WarningLimitExceeded);
            mSensorMissing = new EventHandler<TransducerEventArgs>(Transducer_SensorMissing);

            // Registers this instance as an INotificationStatusProvider with the sound alarm
            // manager as soon as the singleton exists.
            SoundAlarmManager.GetInstance().AddNotificationStatusProvider(this);
        }

        public static char[] ExpressionDelimiters
        {
            // Returns the same static array that SplitExpression tests every non-whitespace
            // character against.
            get { return TransducerManager.mExpressionDelimiters; }
        }

        protected override DortevikEventType DortevikEventType
        {
            get { return DortevikEventType.Sensor; }
        }

        public ObservableCollection<TransducerGroup, TransducerGroupEventArgs> Groups
        {
            get { return mGroups; }
            set { mGroups = value; }
        }

        /// <summary>
        /// Gets or sets the number of historical values of the peak wavelengths that will be saved in a trigger session.
        /// </summary>
        /// <returns>The pre-trigger scan count.</returns>
        public int PreTriggerScanCount
        {
            // The count is read back from the timestamp buffer, so it is 1 until first set.
            get { return mTimestampHistoryBuffer.Length; }
            // The timestamp buffer, each transducer's history and the sensors' histories are
            // resized together so that every history column stays the same length as the
            // timestamp column.
            set
            {
                mTimestampHistoryBuffer.Length = value;
                mModuleManager.HistoryCount = value;
                foreach (Transducer transducer in Items)
                {
                    transducer.HistoryCount = value;
                }
            }
        }

        /// <summary>
        /// Gets a list of all the unique optical sensors assigned to the transducers.
        /// </summary>
        /// <value>The optical sensors.</value>
        public OpticalSensorCollection OpticalSensors
        {
            get
            {
                // Built fresh on every read. Sensors are kept in order of first appearance across
                // transducers, non-optical sensors are skipped, and a sensor shared by several
                // transducers is added once, as judged by the collection's Contains.
                OpticalSensorCollection sensorCollection = new OpticalSensorCollection();
                for (int i = 0; i < Items.Count; i++)
                {
                    foreach (DortevikSensorBase sensor in Items[i].Sensors)
                    {
                        if (sensor is OpticalSensorBase)
                        {
                            OpticalSensorBase opticalSensor = (OpticalSensorBase)sensor;
                            if (!sensorCollection.Contains(opticalSensor))
                            {
                                sensorCollection.Add(opticalSensor);
                            }
                        }
                    }
                }
                return sensorCollection;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the alarm has been triggered.
        /// </summary>
        /// <value><c>true</c> if alarm triggered; otherwise, <c>false</c>.</value>
        public bool AlarmTriggered
        {
            get
            {
                bool triggered = false;
                // Only active transducers count. The loop stops at the first match, and with no
                // transducers the result is false. The five properties below follow the same
                // pattern for their own flag.
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.AlarmTriggered)
                    {
                        triggered = true;
                        break;
                    }
                }
                return triggered;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the warning alarm has been triggered.
        /// </summary>
        /// <value><c>true</c> if warning triggered; otherwise, <c>false</c>.</value>
        public bool WarningTriggered
        {
            get
            {
                bool triggered = false;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.WarningTriggered)
                    {
                        triggered = true;
                        break;
                    }
                }
                return triggered;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any sensors are missing.
        /// </summary>
        /// <value><c>true</c> if missing sensor is triggered; otherwise, <c>false</c>.</value>
        public bool MissingSensorTriggered
        {
            get
            {
                bool triggered = false;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.MissingSensorTriggered)
                    {
                        triggered = true;
                        break;
                    }
                }
                return triggered;
            }
        }

        public bool ExceedsAlarmLimits
        {
            get
            {
                bool exceeds = false;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.ExceedsAlarmLimits)
                    {
                        exceeds = true;
                        break;
                    }
                }
                return exceeds;
            }
        }

        public bool ExceedsWarningLimits
        {
            get
            {
                bool exceeds = false;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.ExceedsWarningLimits)
                    {
                        exceeds = true;
                        break;
                    }
                }
                return exceeds;
            }
        }

        public bool IsMissingSensors
        {
            get
            {
                bool isMissingSensors = false;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.IsActive && transducer.IsMissingSensors)
                    {
                        isMissingSensors = true;
                        break;
                    }
                }
                return isMissingSensors;
            }
        }
        /// <summary>
        /// Gets the number of hidden (non-visible) transducers.
        /// </summary>
        /// <value>The number of hidden transducers.</value>
        public int HiddenTransducerCount
        {
            get
            {
                // Counts every transducer whose Visible is false, whether or not it is active.
                int hiddenTransducers = 0;
                foreach (Transducer transducer in Items)
                {
                    if (!transducer.Visible)
                    {
                        hiddenTransducers++;
                    }
                }
                return hiddenTransducers;
            }
        }

        public NotificationStatus NotificationStatus
        {
            get
            {
                // Zero means no flags. Transducers are filtered on a non-zero Status rather than
                // IsActive, and each raised condition is ORed in. Missing sensors, whether current
                // or triggered, map to AlarmExceeded. For example, one transducer over its warning
                // limits and another missing a sensor yield WarningExceeded | AlarmExceeded.
                NotificationStatus notificationStatus = 0;
                foreach (Transducer transducer in Items)
                {
                    if (transducer.Status != 0)
                    {
                        if (transducer.ExceedsAlarmLimits)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.AlarmExceeded;
                        }
                        if (transducer.AlarmTriggered)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.AlarmTriggered;
                        }
                        if (transducer.ExceedsWarningLimits)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.WarningExceeded;
                        }
                        if (transducer.WarningTriggered)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.WarningTriggered;
                        }
                        if (transducer.IsMissingSensors)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.AlarmExceeded;
                        }
                        if (transducer.MissingSensorTriggered)
                        {
                            notificationStatus = notificationStatus | NotificationStatus.AlarmExceeded;
                        }
                    }
                }
                return notificationStatus;
            }
        }

        public static TransducerManager GetInstance()
        {
            // Returns the instance built by the static constructor, so every call gives the same
            // object.
            return sTransducerManager;
        }

        #region Expression methods
        /// <summary>
        /// Tokenises an expression into operands and single-character delimiters. Whitespace is
        /// dropped without ending an operand. For example, "A1 + 2*(B ref)" gives "A1", "+", "2",
        /// "*", "(", "Bref", ")". A null or empty expression gives an empty array.
        /// </summary>
        public static String[] SplitExpression(string expression)
        {
            //Initialize variables
            String str = null;
            Collection<string> values = new Collection<string>();

            //Walk through the expression one character at a time
            if (!String.IsNullOrEmpty(expression))
            {
                foreach (char ch in expression.ToCharArray())
                {
                    //If the character is not a white space
                    if (!char.IsWhiteSpace(ch))
                    {
                        //If we are on a delimiter character
                        if (Array.IndexOf(ExpressionDelimiters, ch) > -1)
                        {
                            // The pending operand is flushed before the delimiter is added, so
                            // tokens keep their order in the text.
                            if (!String.IsNullOrEmpty(str))
                            {
                                values.Add(str);
                                str = null;
                            }
                            values.Add(ch.ToString());
                        } 
                        //We are not on a delimiter character, so concatenate the current character
                        else
                        {
                            str += ch.ToString();
                        }
                    }
                }
                //If the new string is not empty, add it to the string array
                if (!String.IsNullOrEmpty(str))
                {
                    values.Add(str);
                }
            }
            String[] result = new String[values.Count];
            values.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Replaces whole tokens only, matched case-insensitively under the current culture, and
        /// wraps each replacement in parentheses to keep precedence. For example, "A*B" with
        /// replaceID "b" and replaceExpression "C+1" gives "A*(C+1)", while a token "AB" is left
        /// alone. The tokens are joined with no separator, so all whitespace from the original
        /// disappears.
        /// </summary>
        internal static String ReplaceExpression (String expression, String replaceID, String replaceExpression)
        {
            String[] split = SplitExpression(expression);
            for (int i = 0; i < split.Length; i++ )
            {
                if (split[i].Equals(replaceID, StringComparison.CurrentCultureIgnoreCase))
                {
                    split[i] = String.Format("({0})", replaceExpression);
                }
            }
            return String.Join(String.Empty, split);
        }

        /// <summary>
        /// Upper-cases the expression and each alias so matching ignores case, then compares whole
        /// tokens. A sensor of the first module is included once if its alias, filter alias or
        /// reference alias appears, and results keep that module's sensor order.
        /// </summary>
        internal static Collection<OpticalSensorBase> GetSensors(String expression)
        {
            Collection<OpticalSensorBase> sensList = new Collection<OpticalSensorBase>();
            String[] values = SplitExpression(expression.ToUpper());
            foreach (OpticalSensorBase sensor in ModuleManager.GetInstance().Items[0].Sensors)
            {
                if ((Array.IndexOf(values, sensor.Alias.ToUpper()) > -1) ||
                    (Array.IndexOf(values, sensor.FilterAlias.ToUpper()) > -1) ||
                    (Array.IndexOf(values, sensor.ReferenceAlias.ToUpper()) > -1))
                {
                        sensList.Add(sensor);
                }
            }
            return sensList;
        }

        internal static Collection<Transducer> GetTransducers(String expression)
        {
            Collection<Transducer> transList = new Collection<Transducer>();
            String[] values = SplitExpression(expression.ToUpper());
            // The break after the first hit means the result holds at most one transducer: the
            // first in Items whose ID or ReferenceID appears as a token.
            foreach (Transducer transducer in TransducerManager.GetInstance().Items)
            {
                if ((Array.IndexOf(values, transducer.ID.ToUpper()) > -1) ||
                    (Array.IndexOf(values, transducer.ReferenceID.ToUpper()) > -1))
                {
                    transList.Add(transducer);
                    break;
                }
            }
            return transList;
        }
        /// <summary>
        /// Each call returns a new parser, so callers do not share parser state. ASIN and ACOS are
        /// registered through the nested function classes at the end of this class.
        /// </summary>
        internal static MathParser CreateMathParser()
        {
            MathParser p = new MathParser();
            p.DeleteAllVars();
            p.CreateFunc("ASIN", new ASin());
            p.CreateFunc("ACOS", new ACos());
            p.OptimizationOn = true;
            return p;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Attaches the three relay handlers and hands the transducer the current module, which is
        /// null if the module was removed.
        /// </summary>
        protected override void ConnectAddItemEventHandlers(Transducer item)
        {
            base.ConnectAddItemEventHandlers(item);
            item.AlarmLimitExceeded += mAlarmLimitExceeded;
            item.WarningLimitExceeded += mWarningLimitExceeded;
            item.SensorMissing += mSensorMissing;
            item.SetModule(mModule);
        }

        /// <summary>
        /// Mirrors ConnectAddItemEventHandlers: detaches the same delegate instances and clears the
        /// transducer's module.
        /// </summary>
        protected override void DisconnectAddItemEventHandlers(Transducer item)
        {
            base.DisconnectAddItemEventHandlers(item);
            item.AlarmLimitExceeded -= mAlarmLimitExceeded;
            item.WarningLimitExceeded -= mWarningLimitExceeded;
            item.SensorMissing -= mSensorMissing;
            item.SetModule(null);
        }

        /// <summary>
        /// After the base raises the change, every other transducer is revisited. Invalid ones are
        /// retried, and valid ones are revalidated only if they use the changed transducer. For
        /// example, if B's expression is "A*2" and A changes, B is revalidated. A change of None
        /// triggers nothing.
        /// </summary>
        protected override void OnItemChanged(TransducerChangedEventArgs e)
        {
            base.OnItemChanged(e);

            //Validate any expressions containing the changed ID/Reference ID as needed
            foreach (Transducer transducer in Items)
            {
                //If it is not the same transducer and we aren't just replacing the reference with a constant(since it happens so ofen
                //when the expressions are initially validated)
                if ((transducer != e.Item) && e.ChangedItem != TransducerChangedItem.None)
                {
                    //If the transducer is not valid, it might be valid now
                    if (!transducer.ExpressionIsValid)
                    {
                        transducer.ValidateExpression();
                    }
                    //The transducer is valid, but it may now be invalid if it uses that sensor
                    //or any sub-transducer that uses the changed sensor
                    else if (transducer.TransducerIsUsed(e.Item))
                    {
                        transducer.ValidateExpression();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemAdded"/> event.
        /// </summary>
        /// <param name="e">The <see cref="DortevikItemEventArgs`1.DortevikItemEventArgs`1.TransducerEventArgs"/> instance containing the event data.</param>
        protected override void OnItemAdded(TransducerEventArgs e)
        {
            // The new transducer's history is sized to the pre-trigger scan count so its column
            // matches the timestamp column. If its expression is invalid, no other transducer is
            // retried.
            base.OnItemAdded(e);

            //Set the transducer trigger size to the pre-trigger size
            e.Item.HistoryCount = PreTriggerScanCount;

            //If the transducer processessed correctly, see if any invalid transducers need to be processed
            if (e.Item.ExpressionIsValid)
            {
                foreach (Transducer transducer in Items)
                {
                    if ((transducer != e.Item) && (!transducer.ExpressionIsValid))
                    {
                        // A transducer that failed earlier may have referred to the newly added
                        // one, so it gets another chance here.
                        transducer.ValidateExpression();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemRemoved"/> event.
        /// </summary>
        /// <param name="e">The <see cref="DortevikItemEventArgs`1.DortevikItemEventArgs`1.TransducerEventArgs"/> instance containing the event data.</param>
        protected override void OnItemRemoved(TransducerEventArgs e)
        {
            // Once the base raises the removal, each other transducer that used the removed one is
            // revalidated, but only when the removed transducer was valid.
            base.OnItemRemoved(e);

            //If the transducer is valid, see if any transducers use it and make those transducers invalid.
            foreach (Transducer transducer in Items)
            {
                //If it isn't the current transducer and the transducer is valid and uses this transducer
                if ((transducer != e.Item) && (e.Item.ExpressionIsValid) && transducer.TransducerIsUsed(e.Item))
                {
                    transducer.ValidateExpression();
                }
            }
        }

        /// <summary>
        /// Transducer_AlarmLimitExceededs the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LanraTix.Instrumentation.Module.Transducers.TransducerEventArgs"/> instance containing the event data.</param>
        private void Transducer_AlarmLimitExceeded(object sender, TransducerEventArgs e)
        {
            // Logs at alarm severity with the transducer's ID and current value, then re-raises
            // the event with this manager as sender.
            LogDortevikEvent(string.Format("Sensor '{0}' exceeded its alarm limits: {1}", e.Item.ID, e.Item.Current), DortevikEventSeverity.Alarm);
            if (AlarmLimitExceeded != null)
            {
                AlarmLimitExceeded(this, e);
            }
        }

        /// <summary>
        /// Transducer_WarningLimitExceededs the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LanraTix.Instrumentation.Module.Transducers.TransducerEventArgs"/> instance containing the event data.</param>
        private void Transducer_WarningLimitExceeded(object sender, TransducerEventArgs e)
        {
            // Same as the alarm relay, logged at warning severity.
            LogDortevikEvent(string.Format("Sensor '{0}' exceeded its warning limits: {1}", e.Item.ID, e.Item.Current), DortevikEventSeverity.Warning);
            if (WarningLimitExceeded != null)
            {
                WarningLimitExceeded(this, e);
            }
        }

        /// <summary>
        /// Transducer_SensorMissings the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LanraTix.Instrumentation.Module.Transducers.TransducerEventArgs"/> instance containing the event data.</param>
        private void Transducer_SensorMissing(object sender, TransducerEventArgs e)
        {
            // Unlike the limit relays, missing sensors are passed on without being logged.
            if (SensorMissing != null)
            {
                SensorMissing(this, e);
            }
        }

        private void ModuleManager_ItemAdded(object sender, ModuleEventArgs e)
        {
            // The most recently added module becomes the module for every transducer.
            mModule = e.Item;
            foreach (Transducer transducer in Items)
            {
                transducer.SetModule(mModule);
            }
        }

        private void ModuleManager_ItemRemoved(object sender, ModuleEventArgs e)
        {
            // Every transducer's module is cleared, whichever module was removed.
            foreach (Transducer transducer in Items)
            {
                transducer.SetModule(null);
            }
            mModule = null;
        }

        /// <summary>
        /// ModuleManager_PeakWavelengthsUpdateds the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LanraTix.Instrumentation.Module.ModuleEventArgs"/> instance containing the event data.</param>
        private void ModuleManager_PeakWavelengthsUpdated(object sender, ModuleEventArgs e)
        {
            // The timestamp is appended before the transducers update, so the timestamp buffer and
            // each transducer's history grow by one entry per scan.
            mTimestampHistoryBuffer.Add(mModule.TimeStamp);
            for (int i = 0; i < NumberOfItems; i++)
            {
                Items[i].Update();
            }

            if (TransducersUpdated != null)
            {
                TransducersUpdated(this, e);
            }
        }

        private void ModuleManager_PortItemChanged(object sender, PortChangedEventArgs e)
        {
            // When a port is enabled, only invalid transducers are retried. When it is disabled,
            // every valid transducer is revalidated, whether or not it uses that port's sensors. A
            // distance-compensation change passes the port's sensors to every transducer. Other
            // port changes are ignored.
            if (e.ChangedItem == PortChangedItem.Enabled)
            {
                foreach (Transducer transducer in this.Items)
                {
                    if (((e.Item.Enabled) && (!transducer.ExpressionIsValid)) ||
                        ((!e.Item.Enabled) && (transducer.ExpressionIsValid)))
                    {
                        transducer.ValidateExpression();
                    }
                }
            }
            else if (e.ChangedItem == PortChangedItem.DistanceCompensation)
            {
                foreach (Transducer transducer in this.Items)
                {
                    transducer.CompensateSensorReferenceValues(e.Item.Sensors);
                }
            }
        }

        private void ModuleManager_SensorItemChanged(object sender, SensorChangedEventArgs e)
        {
            foreach (Transducer transducer in Items)
            {
                // Each transducer receives the old and the new alias. A wavelength-limit change
                // makes only the transducers using that sensor recompute their range, and other
                // sensor changes are ignored.
                if (e.ChangedItem == SensorChangedItem.Alias)
                {
                    transducer.UpdateID(e.OriginalAlias, e.Item.Alias);
                }
                else if (e.ChangedItem == SensorChangedItem.WavelengthLimit)
                {
                    if (transducer.SensorIsUsed(e.Item))
                    {
                        transducer.UpdateRange();
                    }
                }
            }
        }

        /// <summary>
        /// Only invalid transducers are retried, since a new sensor can only help an expression
        /// that failed.
        /// </summary>
        private void ModuleManager_SensorAdded(object sender, SensorEventArgs e)
        {
            foreach (Transducer transducer in Items)
            {
                //If the transducer is not valid, then it might become valid after a sensor is added: posible scenario
                //where a sub transducer must revalidate.
                if (!transducer.ExpressionIsValid)
                {
                    transducer.ValidateExpression();
                }
            }
        }

        private void ModuleManager_SensorRemoved(object sender, SensorEventArgs e)
        {
            // Only transducers that use the removed sensor are revalidated.
            foreach (Transducer transducer in Items)
            {
                if (transducer.SensorIsUsed(e.Item))
                {
                    transducer.ValidateExpression();
                }
            }
        }
        #endregion

        #region History Methods
        /// <summary>
        /// Columns are laid out as the timestamp, then one per transducer, then one value column
        /// per sensor, then one level column per sensor. For example, 2 transducers and 3 sensors
        /// give 9 columns: 0 is time, 1–2 are transducers, 3–5 are sensor values and 6–8 are
        /// levels. Sensor k fills columns 3+k and 6+k, and a sensor that is not a fibre Bragg
        /// grating leaves its level column null. If sensors is null, only the timestamp and
        /// transducer columns are returned.
        /// </summary>
        public double?[][] GetHistory(Collection<Transducer> transducers, Collection<OpticalSensorBase> sensors)
        {
            int totalLength = 0;
            totalLength++;  //For the timestamp axis
            totalLength += transducers.Count;
            if (sensors != null)
            {
                totalLength += sensors.Count * 2;   //for the power and the levels of FBG sensors
            }
            double?[][] allHistory = new double?[totalLength][];
            int counter = 0;
            //Timestamp history
            allHistory[counter++] = mTimestampHistoryBuffer.Items;

            //Run through transducers
            foreach (Transducer transducer in transducers)
            {
                allHistory[counter] = transducer.History;
                counter++;
            }

            //Run through sensors
            if (sensors != null)
            {
                foreach (OpticalSensorBase sensor in sensors)
                {
                    allHistory[counter] = sensor.HistoricalValues;
                    if (sensor is FiberBraggGratingSensor)
                    {
                        // The matching level column sits exactly sensors.Count positions after
                        // this sensor's value column.
                        allHistory[counter + sensors.Count] = ((FiberBraggGratingSensor)sensor).LevelHistory;
                    }
                    counter++;
                }
            }

            return allHistory;
        }

        public double?[][] GetHistory(Collection<object> items)
        {
            // Returns one column per item in the given order, after the timestamp column.
            double?[][] allhistory = new double?[1 + items.Count][]; //1 for timestamp

            // Timestamp History
            int counter = 0;
            allhistory[counter++] = mTimestampHistoryBuffer.Items;

            // Go through all members
            foreach (Object item in items)
            {
                if (item is Transducer)
                {
                    allhistory[counter] = ((Transducer)item).History;
                    counter++;
                }
                else if (item is OpticalSensorBase)
                {
                    allhistory[counter] = ((OpticalSensorBase)item).HistoricalValues;
                    counter++;
                }
                else
                {
                    // A column of null entries as long as the timestamp buffer stands in for items
                    // that are neither transducers nor optical sensors.
                    allhistory[counter] = new double?[mTimestampHistoryBuffer.Length]; //zero long data
                    counter++;
                }
            }

            return allhistory;
        }

        public bool Contains(string id)
        {
            bool found = false;
            foreach (Transducer transducer in Items)
            {
                // Compares with the invariant culture, while GetTransducer and IndexOf use the
                // current culture. A null id returns false.
                if (String.Equals(id, transducer.ID, StringComparison.InvariantCultureIgnoreCase))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        public Transducer GetTransducer(string id)
        {
            // Returns null when no ID matches.
            Transducer foundTransducer = null;
            foreach (Transducer transducer in Items)
            {
                if (transducer.ID.Equals(id, StringComparison.CurrentCultureIgnoreCase))
                {
                    foundTransducer = transducer;
                    break;
                }
            }
            return foundTransducer;
        }

        public int IndexOf(string id)
        {
            // Returns -1 when no ID matches. Otherwise it returns the position of the first match.
            int result = -1;
            for (int i = 0; i < NumberOfItems; i++)
            {
                if (Items[i].ID.Equals(id, StringComparison.CurrentCultureIgnoreCase))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        public int IndexOf(Transducer transducer)
        {
            // Finds the transducer by its own equality in the item list, not by ID.
            return Items.IndexOf(transducer);
        }

        /// <summary>
        /// Returns all the transducer IDs
        /// </summary>
        public string[] GetIDs()
        {
            String[] ids;
            // Takes the module object's monitor while copying IDs. A lock needs a non-null object,
            // so this requires a module to be set.
            lock(mModule)
            {
                ids = new string[Items.Count];
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = Items[i].ID;
                }
            }
            return ids;
        }
        #endregion

        #region Math Parser Convinience Functions
        /// <summary>
        /// Backs the parser's ASIN function. Math.Asin returns radians and gives NaN outside the
        /// range -1 to 1. ACOS behaves the same way through Math.Acos.
        /// </summary>
        internal class ASin : OneParameterFunc
        {
            public override IConvertible Run(IParameter[] p)
            {
                return Math.Asin(p[0].GetValueAsDouble());
            }
        }

        internal class ACos : OneParameterFunc
        {
            public override IConvertible Run(IParameter[] p)
            {
                return Math.Acos(p[0].GetValueAsDouble());
            }
        }

        #endregion
    }
}
