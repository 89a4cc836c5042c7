/*
 * Singleton service that batches events from the event log and hands each batch to its
 * subscriptions. Start attaches a handler to the log's EventAdded; each accepted event is queued,
 * and a one-shot timer is started if it is idle, so events arriving within the aggregation window
 * (10 seconds by default) are delivered together when it fires. The elapsed handler swaps the
 * queue out under its lock and calls NotifySubscriptions on the copy, on a timer thread. After
 * Stop, a batch still queued is cleared at the next tick without being sent, because
 * NotifySubscriptions does nothing while Enabled is false.
 */
using System;
using System.Threading;
using System.Timers;

using LanraTix.Messaging;
using LanraTix.EventLogging;

namespace LanraTix.Notification {
    public sealed class DortevikEventNotificationService : DortevikNotificationServiceBase<DortevikEventCollection> {

        #region CONSTRUCTORS

        /// <summary>
        /// The static constructor creates the single instance on first use of the type, and the
        /// private constructor keeps other code from creating more.
        /// </summary>
        static DortevikEventNotificationService() {
            sDortevikNotificationService = new DortevikEventNotificationService();
        }

        private DortevikEventNotificationService()
            : base() {

            mAggregatedDortevikEvents = new DortevikEventCollection();
            mDortevikEventLog = DortevikEventLog.GetInstance();
            mDortevikEventAddedEventHandler = new EventHandler<DortevikLoggingEventArgs>(DortevikEventLog_EventAdded);

            mAggregationTimeInSeconds = cDefaultAggregationTimeInSeconds;
            // The timer interval is in milliseconds: 10 s × 1000 = 10000 ms.
            mAggregationTimer = new System.Timers.Timer(mAggregationTimeInSeconds * 1000);
            // With AutoReset false, each start fires once, so a window opens only when the first
            // event of a new batch arrives.
            mAggregationTimer.AutoReset = false;
            mAggregationTimer.Elapsed += new ElapsedEventHandler(AggregationTimer_Elapsed);
        }

        #endregion

        #region PRIVATE MEMBERS

        private static DortevikEventNotificationService sDortevikNotificationService;
        private const int cDefaultAggregationTimeInSeconds = 10;

        private int mAggregationTimeInSeconds;
        private DortevikEventCollection mAggregatedDortevikEvents;
        private System.Timers.Timer mAggregationTimer;
        private IDortevikEventLog mDortevikEventLog;
        private Predicate<IDortevikEvent> mEventFilter;
        private Action<IDortevikMessage> mMessageFilter;
        private EventHandler<DortevikLoggingEventArgs> mDortevikEventAddedEventHandler;

        #endregion

        #region PUBLIC MEMBERS

        public int AggregationTimeInSeconds {
            get { return mAggregationTimeInSeconds; }
            // The timer takes milliseconds, so 30 becomes 30000.
            set { mAggregationTimeInSeconds = value; mAggregationTimer.Interval = value * 1000; }
        }

        /// <summary>
        /// With no EventFilter set, the EventAdded handler queues nothing, so no notifications go
        /// out until a predicate is assigned.
        /// </summary>
        public Predicate<IDortevikEvent> EventFilter {
            get { return mEventFilter; }
            set { mEventFilter = value; }
        }

        /// <summary>
        /// Called on each built message just before it is transmitted; it can edit the message but
        /// cannot cancel it, since it returns nothing.
        /// </summary>
        public Action<IDortevikMessage> MessageFilter {
            get { return mMessageFilter; }
            set { mMessageFilter = value; }
        }

        #endregion

        #region GETINSTANCE ROUTINE

        public static DortevikEventNotificationService GetInstance() {
            return sDortevikNotificationService;
        }

        #endregion

        #region BASE METHODS
        public override void Start() {
            base.Start();
            mDortevikEventLog.EventAdded += mDortevikEventAddedEventHandler;
        }

        public override void Stop() {
            mDortevikEventLog.EventAdded -= mDortevikEventAddedEventHandler;
            base.Stop();
        }
        #endregion

        #region SUBSCRIPTION METHODS

        public void Subscribe(IDortevikEventNotificationSubscription subscription) {
            InternalSubscribe(subscription);
        }

        /// <summary>
        /// Builds an email subscription, registers it and returns it, so the caller can keep its
        /// token or change its settings later.
        /// </summary>
        public DortevikEmailEventNotificationSubscription Subscribe(string emailAddress, string name, DortevikEventSeverity applicationEventSeverities, DortevikEventSeverity instrumentEventSeverities, DortevikEventSeverity sensorEventSeverities, bool enabled) {
            DortevikEmailEventNotificationSubscription subscription = new DortevikEmailEventNotificationSubscription(emailAddress, name, applicationEventSeverities, instrumentEventSeverities, sensorEventSeverities, enabled);
            InternalSubscribe(subscription);
            return subscription;
        }

        #endregion

        #region EVENT HANDLERS

        private void DortevikEventLog_EventAdded(object sender, DortevikLoggingEventArgs e) {

            // only process events raised by other objects that pass the event filter
            if (Enabled && (e.Item.Source != this) && (EventFilter != null) && (EventFilter(e.Item))) {
                lock (mAggregatedDortevikEvents) {
                    mAggregatedDortevikEvents.Add(e.Item);
                }
                // The timer is started only when it is idle, so later events join the current
                // window instead of pushing delivery back.
                if (!mAggregationTimer.Enabled) {
                    mAggregationTimer.Start();

                }
            }
        }

        private void AggregationTimer_Elapsed(object sender, ElapsedEventArgs e) {
            // With AutoReset false the timer is already stopped here; it stays stopped until the
            // next accepted event opens a new window.
            mAggregationTimer.Stop();
            // The name is set only when the pooled thread has none, since the same thread may
            // return here already named.
            if (Thread.CurrentThread.Name == null) {
                Thread.CurrentThread.Name = string.Format("Send Notification @ {0:g}", DateTime.Now);
            }
            Thread.CurrentThread.IsBackground = true;

            DortevikEventCollection eventsToNotify;
            // Copying and clearing under the same lock that EventAdded uses puts each event in
            // exactly one batch; notification then runs outside the lock, so new events can queue
            // meanwhile.
            lock (mAggregatedDortevikEvents) {
                eventsToNotify = new DortevikEventCollection();
                foreach (IDortevikEvent dortevikEvent in mAggregatedDortevikEvents) {
                    eventsToNotify.Add(dortevikEvent);
                }
                mAggregatedDortevikEvents.Clear();
            }
            this.NotifySubscriptions(eventsToNotify);
        }


        #endregion
    }
}
