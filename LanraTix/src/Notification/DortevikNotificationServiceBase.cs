/*
 * Base for notification services. It holds the subscription list, an enabled flag switched by
 * Start and Stop, and the loop that delivers an item to subscribers. Subclasses register
 * subscriptions through InternalSubscribe and push data through NotifySubscriptions. While the
 * service is enabled, each enabled subscription for the service's item type gets the item through
 * the delegate from its GetNotificationStrategy, and any exception is logged as a warning instead
 * of propagating. Each subscription's own change event is re-raised as SubscriptionChanged, and
 * subscriptions are found and removed by their token.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LanraTix.Messaging;
using LanraTix.EventLogging;

namespace LanraTix.Notification {
    public abstract class DortevikNotificationServiceBase<TItem> : DortevikLoggingBase, IDortevikNotificationService {
        #region CONSTRUCTORS

        protected DortevikNotificationServiceBase()
            : base() {
            mSubscriptions = new List<IDortevikNotificationSubscription>();
            // A single handler instance, so the -= in Unsubscribe matches the += in
            // InternalSubscribe.
            mSubscriptionChangedEventHandler = new EventHandler(DortevikNotificationServiceBase_SubscriptionChanged);
        }
        #endregion

        #region DortevikLoggingBase

        protected override DortevikEventType DortevikEventType {
            get { return DortevikEventType.Application; }
        }

        #endregion

        #region PRIVATE MEMBERS

        private bool mEnabled;
        private readonly List<IDortevikNotificationSubscription> mSubscriptions;
        private EventHandler mSubscriptionChangedEventHandler;

        #endregion

        #region PUBLIC MEMBERS

        /// <summary>
        /// Starts false, so nothing is delivered until Start runs.
        /// </summary>
        public bool Enabled {
            get { return mEnabled; }
        }

        public ReadOnlyCollection<IDortevikNotificationSubscription> Subscriptions {
            // Wraps the live list, so it reflects later changes; it is not a snapshot.
            get { return new ReadOnlyCollection<IDortevikNotificationSubscription>(mSubscriptions); }
        }

        #endregion

        protected void InternalSubscribe(IDortevikNotificationSubscription subscription) {
            lock (mSubscriptions) {
                // There is no duplicate check: a subscription added twice is stored twice, gets
                // the handler twice and is notified twice per item.
                mSubscriptions.Add(subscription);
            }
            // Attached and announced after the lock is released, so SubscriptionAdded handlers do
            // not run while the list is locked.
            subscription.SubscriptionChanged += mSubscriptionChangedEventHandler;
            OnSubscriptionAdded(new DortevikNotificationEventArgs(subscription));
        }

        protected void NotifySubscriptions(TItem item) {
            if (Enabled) {
                // Iterates a copy of the list taken under the lock.
                IDortevikNotificationSubscription[] snapshot;
                lock (mSubscriptions) {
                    snapshot = mSubscriptions.ToArray();
                }
                foreach (IDortevikNotificationSubscription subscription in snapshot) {
                    if (subscription.Enabled) {
                        // Subscriptions for another item type are skipped: in the event service,
                        // where TItem is DortevikEventCollection, only
                        // IDortevikNotificationSubscription<DortevikEventCollection> instances are
                        // called.
                        if (subscription is IDortevikNotificationSubscription<TItem>) {
                            // The strategy is fetched fresh for each delivery, and a null strategy
                            // is skipped.
                            Action<TItem> notificationAction = ((IDortevikNotificationSubscription<TItem>)subscription).GetNotificationStrategy();
                            if (notificationAction != null) {
                                // A failing subscription is logged and the loop continues, so the
                                // rest still receive the item.
                                try {
                                    notificationAction(item);
                                } catch (Exception ex) {
                                    this.LogDortevikEvent(string.Format("Error performing notification: {0}", DortevikException.GetAllMessages(ex)), DortevikEventSeverity.Warning);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Event Raisers

        /// <summary>
        /// These are public delegate fields rather than events, so outside code subscribes with +=
        /// as usual but can also assign or invoke them directly.
        /// </summary>
        public System.EventHandler<DortevikNotificationEventArgs> SubscriptionChanged;
        protected void OnSubscriptionChanged(DortevikNotificationEventArgs e) {
            if (SubscriptionChanged != null) {
                SubscriptionChanged(this, e);
            }
        }

        public System.EventHandler<DortevikNotificationEventArgs> SubscriptionAdded;
        protected void OnSubscriptionAdded(DortevikNotificationEventArgs e) {
            if (SubscriptionAdded != null) {
                SubscriptionAdded(this, e);
            }
        }

        public System.EventHandler<DortevikNotificationEventArgs> SubscriptionRemoved;
        protected void OnSubscriptionRemoved(DortevikNotificationEventArgs e) {
            if (SubscriptionRemoved != null) {
                SubscriptionRemoved(this, e);
            }
        }

        #endregion

        #region GETSUBSCRIPTION ROUTINES

        public TSubscription GetSubscription<TSubscription>(DortevikNotificationSubscriptionToken token) where TSubscription : IDortevikNotificationSubscription {
            IDortevikNotificationSubscription subscription = null;
            lock (mSubscriptions) {
                foreach (IDortevikNotificationSubscription notificationSubscription in mSubscriptions) {
                    // Tokens are compared with ==, which the token class does not overload, so
                    // this is reference identity: the caller must pass the very object the
                    // subscription exposes, not a copy that is only Equals-equal. With no match,
                    // null is returned.
                    if ((notificationSubscription is TSubscription) && (notificationSubscription.SubscriptionToken == token)) {
                        subscription = notificationSubscription;
                        break;
                    }
                }
            }
            return (TSubscription)subscription;
        }

        /// <summary>
        /// Filters by runtime type into a new collection, so the result is a snapshot, unlike
        /// Subscriptions.
        /// </summary>
        public ReadOnlyCollection<TSubscription> GetSubscriptions<TSubscription>() where TSubscription : IDortevikNotificationSubscription {
            Collection<TSubscription> subscriptions = new Collection<TSubscription>();
            lock (mSubscriptions) {
                foreach (IDortevikNotificationSubscription subscription in mSubscriptions) {
                    if (subscription is TSubscription) {
                        subscriptions.Add((TSubscription)subscription);
                    }
                }
            }
            return new ReadOnlyCollection<TSubscription>(subscriptions);
        }

        #endregion

        #region ROUTINES

        /// <summary>
        /// Virtual: the event service overrides Start and Stop to attach to and detach from the
        /// event log around these flag changes.
        /// </summary>
        virtual public void Start() {
            mEnabled = true;
        }

        virtual public void Stop() {
            mEnabled = false;
        }

        #endregion

        #region TOKEN SUBSCRIPTION

        public void Unsubscribe(DortevikNotificationSubscriptionToken token) {
            IDortevikNotificationSubscription subscriptionToRemove = null;
            lock (mSubscriptions) {
                foreach (IDortevikNotificationSubscription subscription in mSubscriptions) {
                    // The same reference comparison as in GetSubscription; an unknown token
                    // removes nothing and raises no event.
                    if (subscription.SubscriptionToken == token) {
                        subscriptionToRemove = subscription;
                        break;
                    }
                }
                if (subscriptionToRemove != null) {
                    // Detached under the lock before removal, so no further change events are
                    // forwarded; SubscriptionRemoved is raised only after the lock is released.
                    subscriptionToRemove.SubscriptionChanged -= mSubscriptionChangedEventHandler;
                    mSubscriptions.Remove(subscriptionToRemove);
                }
            }
            if (subscriptionToRemove != null) {
                OnSubscriptionRemoved(new DortevikNotificationEventArgs(subscriptionToRemove));
            }
        }

        #endregion

        #region UNSUBSCRIBE ALL ROUTINES


        public void UnsubscribeAll() {
            // Every subscription implements the interface, so this removes them all.
            this.UnsubscribeAll<IDortevikNotificationSubscription>();
        }

        public void UnsubscribeAll<TSubscription>() where TSubscription : IDortevikNotificationSubscription {
            // Walks a copy taken under the lock backwards, because Unsubscribe removes from the live list.
            IDortevikNotificationSubscription[] snapshot;
            lock (mSubscriptions) {
                snapshot = mSubscriptions.ToArray();
            }
            for (int index = snapshot.Length - 1; index >= 0; index--) {
                if (snapshot[index] is TSubscription)
                    Unsubscribe(snapshot[index].SubscriptionToken);
            }
        }

        #endregion

        #region SUBSCRIPTION EVENT HANDLER

        /// <summary>
        /// The sender is the subscription itself, as raised by DortevikNotificationSubscriptionBase.
        /// </summary>
        private void DortevikNotificationServiceBase_SubscriptionChanged(object sender, EventArgs e) {
            OnSubscriptionChanged(new DortevikNotificationEventArgs((IDortevikNotificationSubscription)sender));
        }

        #endregion
    }
}
