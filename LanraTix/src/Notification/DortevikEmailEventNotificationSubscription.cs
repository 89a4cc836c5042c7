/*
 * Email form of an event notification subscription: it holds a target address, gets email messages
 * from the message manager singleton, and submits them there. Events whose source is a message
 * manager or message handler are never included in its mail.
 */
using System;

using LanraTix.EventLogging;
using LanraTix.Messaging;

namespace LanraTix.Notification {
    public class DortevikEmailEventNotificationSubscription : DortevikEventNotificationSubscription {
        private string mEmailAddress;
        private readonly Type[] mDefaultExcludedTypes = new Type[] { typeof(IDortevikMessageManager), typeof(IDortevikMessageHandler) };

        public DortevikEmailEventNotificationSubscription(string emailAddress, string name, DortevikEventSeverity applicationEventSeverities, DortevikEventSeverity instrumentEventSeverities, DortevikEventSeverity sensorEventSeverities, bool enabled)
            : base(name, applicationEventSeverities, instrumentEventSeverities, sensorEventSeverities, enabled) {
            mEmailAddress = emailAddress;
        }

        #region OVERRIDES

        protected override Type[] ExcludedTypes {
            get { return mDefaultExcludedTypes; }
        }

        #endregion

        #region PUBLIC MEMBERS

        public string EmailAddress {
            get { return mEmailAddress; }
            set {
                // The comparison ignores case, so changing only letter case keeps the old value
                // and raises no SubscriptionChanged.
                if (!string.Equals(value, mEmailAddress, StringComparison.CurrentCultureIgnoreCase)) {
                    mEmailAddress = value;
                    OnSubscriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region PROTECTED MEMBERS

        /// <summary>
        /// The address is set here and again in TransmitMessage.
        /// </summary>
        protected override IDortevikMessage GetDortevikMessage() {
            IDortevikEmailMessage message = DortevikMessageManager.GetInstance().CreateMessage<IDortevikEmailMessage>();
            message.EmailAddress = this.EmailAddress;
            return message;
        }

        /// <summary>
        /// The cast to the concrete DortevikEmailMessage throws for any other implementation;
        /// reapplying the address means a change between message creation and sending takes effect.
        /// </summary>
        protected override void TransmitMessage(IDortevikMessage message) {
            ((DortevikEmailMessage)message).EmailAddress = this.EmailAddress;
            DortevikMessageManager.GetInstance().Submit(message);
        }
        #endregion
    }
}
