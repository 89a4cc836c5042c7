/*
 * Base for subscriptions that turn a batch of logged events into one message. Each subscription
 * keeps a severity mask for each of the application, instrument and sensor event types. An event
 * is included when its source is not of an excluded type and its severity shares a bit with the
 * mask for its type. GetNotificationStrategy returns the delegate the service calls with a batch:
 * it builds an HTML list of the included events, lets the service's MessageFilter adjust it, and
 * passes it to the subclass to transmit. Subclasses supply the message object, the excluded types
 * and the transmit step.
 */
using System;

using LanraTix.EventLogging;
using LanraTix.Messaging;

namespace LanraTix.Notification {
    public abstract class DortevikEventNotificationSubscription : DortevikNotificationSubscriptionBase<DortevikEventCollection>, IDortevikEventNotificationSubscription {
        #region PRIVATE MEMBERS

        private string mName;
        private DortevikEventSeverity mApplicationEventSeverities;
        private DortevikEventSeverity mInstrumentEventSeverities;
        private DortevikEventSeverity mSensorEventSeverities;

        #endregion

        internal DortevikEventNotificationSubscription(string name, DortevikEventSeverity applicationEventSeverities, DortevikEventSeverity instrumentEventSeverities, DortevikEventSeverity sensorEventSeverities, bool enabled)
            : base(enabled) {
            mName = name;

            mApplicationEventSeverities = applicationEventSeverities;
            mInstrumentEventSeverities = instrumentEventSeverities;
            mSensorEventSeverities = sensorEventSeverities;
        }

        public string Name {
            get { return mName; }
            set {
                // String != compares values case-sensitively, so a change of case alone counts as
                // a change.
                if (value != mName) {
                    mName = value;
                    OnSubscriptionChanged(EventArgs.Empty);
                }
            }
        }

        public DortevikEventSeverity ApplicationEventSeverities {
            get { return mApplicationEventSeverities; }
            set {
                if (value != mApplicationEventSeverities) {
                    mApplicationEventSeverities = value;
                    OnSubscriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raises SubscriptionChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public DortevikEventSeverity InstrumentEventSeverities {
            get { return mInstrumentEventSeverities; }
            set {
                mInstrumentEventSeverities = value;
                OnSubscriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like InstrumentEventSeverities, it raises SubscriptionChanged on every assignment.
        /// </summary>
        public DortevikEventSeverity SensorEventSeverities {
            get { return mSensorEventSeverities; }
            set {
                mSensorEventSeverities = value;
                OnSubscriptionChanged(EventArgs.Empty);
            }
        }

        #region ABSTRACT MEMBERS

        abstract protected Type[] ExcludedTypes {
            get;
        }

        /// <summary>
        /// Called once per batch; the returned object is given a subject and text, then passed back
        /// to TransmitMessage.
        /// </summary>
        abstract protected IDortevikMessage GetDortevikMessage();

        abstract protected void TransmitMessage(IDortevikMessage message);

        #endregion

        /// <summary>
        /// Returns null when no event in the batch passes NotifyForDortevikEvent, so nothing is sent for
        /// an empty or fully filtered batch.
        /// </summary>
        private IDortevikMessage CreateMessage(DortevikEventCollection events) {
            int IncludedEventCount = 0;
            // The message is created before filtering; when no event qualifies, it is discarded by
            // returning null.
            IDortevikMessage message = this.GetDortevikMessage();

            if (message is IDortevikEmailMessage) {
                (message as IDortevikEmailMessage).Subject = "ENLIGHT Alert";
            }

            message.Text = "<b>The following event(s) were logged:</b><br /><br /><UL>";
            foreach (IDortevikEvent dortevikEvent in events) {
                if (NotifyForDortevikEvent(dortevikEvent)) {
                    // Both placeholders use DateAndTimeLogged: D gives the current culture's long
                    // date pattern and t its short time pattern.
                    message.Text += string.Format("<li>{0:D} at {0:t}: {1}</li>", dortevikEvent.DateAndTimeLogged, dortevikEvent.Description);
                    IncludedEventCount++;
                }
            }
            message.Text += "</UL>";

            if (IncludedEventCount <= 0)
                return null;

            return message;
        }

        private bool IsSourceExcludedType(IDortevikEvent dortevikEvent) {
            bool IsExcludedType = false;
            for (int index = 0; index < ExcludedTypes.Length; index++) {
                // IsInstanceOfType also matches sources that derive from or implement an excluded
                // type; a null Source matches none.
                if (ExcludedTypes[index].IsInstanceOfType(dortevikEvent.Source)) {
                    IsExcludedType = true;
                    break;
                }
            }
            return IsExcludedType;
        }

        /// <summary>
        /// Exclusion wins over any severity match, and severity is tested as bit flags against the
        /// mask for the event's own type. If ApplicationEventSeverities includes Warning, an
        /// Application event of severity Warning gives a nonzero AND and is included, while a
        /// Sensor event of the same severity is judged only by SensorEventSeverities. Any other
        /// event type is never included.
        /// </summary>
        protected bool NotifyForDortevikEvent(IDortevikEvent dortevikEvent) {
            bool NotifyForDortevikEvent = false;
            if (IsSourceExcludedType(dortevikEvent)) {
                NotifyForDortevikEvent = false;
            } else if ((dortevikEvent.Type == DortevikEventType.Application) && ((this.ApplicationEventSeverities & dortevikEvent.Severity) > 0)) {
                NotifyForDortevikEvent = true;
            } else if ((dortevikEvent.Type == DortevikEventType.Sensor) && ((this.SensorEventSeverities & dortevikEvent.Severity) > 0)) {
                NotifyForDortevikEvent = true;
            } else if ((dortevikEvent.Type == DortevikEventType.Instrument) && ((this.InstrumentEventSeverities & dortevikEvent.Severity) > 0)) {
                NotifyForDortevikEvent = true;
            }
            return NotifyForDortevikEvent;
        }

        /// <summary>
        /// The returned delegate runs the service's MessageFilter, when one is set, on the message before sending it.
        /// </summary>
        public override Action<DortevikEventCollection> GetNotificationStrategy() {
            // The service is looked up through its singleton on each call, so the MessageFilter in
            // force at send time is used.
            return delegate(DortevikEventCollection Events) {
                IDortevikMessage AggregatedEventMessage = this.CreateMessage(Events);
                if (AggregatedEventMessage != null) {
                    if (DortevikEventNotificationService.GetInstance().MessageFilter != null)
                        DortevikEventNotificationService.GetInstance().MessageFilter(AggregatedEventMessage);
                    this.TransmitMessage(AggregatedEventMessage);
                }
            };
        }

    }

}
