/*
 * The common part of every notification subscription is an enabled flag, a token built from a
 * fresh Guid that identifies the subscription, and a SubscriptionChanged event raised when state
 * changes. Subclasses supply GetNotificationStrategy, the delegate a service calls with each item.
 * Tokens are equal when their Guids are equal, and their hash follows the Guid.
 */
using System;

namespace LanraTix.Notification {
    public abstract class DortevikNotificationSubscriptionBase<TItem> : IDortevikNotificationSubscription<TItem> {
        
        #region PRIVATE MEMBERS

        private DortevikNotificationSubscriptionToken mToken;

        #endregion

        internal DortevikNotificationSubscriptionBase(bool enabled) {
            mEnabled = enabled;
            mToken = new DortevikNotificationSubscriptionToken();
        }

        #region PUBLIC MEMBERS

        private bool mEnabled = true;

        public bool Enabled {
            get { return mEnabled; }
            set {
                // Only a real change raises SubscriptionChanged.
                if (value != mEnabled) {
                    mEnabled = value;
                    OnSubscriptionChanged(EventArgs.Empty);
                }
            }
        }

        public DortevikNotificationSubscriptionToken SubscriptionToken {
            get { return mToken; }
        }

        #endregion

        public event EventHandler SubscriptionChanged;

        abstract public Action<TItem> GetNotificationStrategy();

        protected void OnSubscriptionChanged(EventArgs e) {
            if (SubscriptionChanged != null) {
                SubscriptionChanged(this, e);
            }
        }
    }

    public class DortevikNotificationSubscriptionToken : IEquatable<DortevikNotificationSubscriptionToken> {
        /// <summary>
        /// Default construction.  Creates a unique guid
        /// </summary>
        public DortevikNotificationSubscriptionToken() {
            _token = Guid.NewGuid();
        }

        public bool Equals(DortevikNotificationSubscriptionToken other) {
            //check whether the compared object is null. 
            if (other == null) return false; 
            // This gives value equality on the Guid; operator == is not overloaded, so == between
            // two tokens still compares references.
            return Object.Equals(_token, other._token); 
        }

        public override bool Equals(Object obj) {
            // Reference equality, a fast path for the same instance.
            if (this == obj) return true;
            else return Equals(obj as DortevikNotificationSubscriptionToken);
        }

        public override int GetHashCode() {
            return _token.GetHashCode();
        }

        readonly Guid _token;
    }
}
