/*
 * Keeps an ordered list of items, each able to report its own changes, and rebroadcasts those
 * changes as the manager's ItemChanged event. Adding an item attaches one shared handler to the
 * item's ItemChanged and raises ItemAdded; removing it detaches the handler and raises
 * ItemRemoved. Event args of the generic types are built with Activator.CreateInstance, so each
 * args type needs a public constructor taking either the item alone or the item and its changed
 * value.
 */
using LanraTix.EventLogging;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanraTix {
    /// <summary>
    /// base manager class that provides the event handling infrastructure for its managed items
    /// </summary>
    /// <typeparam name="TItem">
    /// The type of the managed item
    /// </typeparam>
    /// <typeparam name="TItemEventArgs">
    /// The type of the event args for add and remove item events
    /// </typeparam>
    /// <typeparam name="TItemChangedEventArgs">
    /// The type of the event args for the item changed event
    /// </typeparam>
    /// <typeparam name="TChangedEnum">
    /// The type of enum that identifies the changed element in the item
    /// </typeparam>
    public abstract class DortevikManagerBase<TItem, TItemEventArgs, TItemChangedEventArgs, TChangedEnum> : DortevikLoggingBase
        where TItem : IDortevikItemChanged<TItemChangedEventArgs>
        where TItemEventArgs : DortevikItemEventArgs<TItem>
        where TItemChangedEventArgs : DortevikItemChangedEventArgs<TItem, TChangedEnum>
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// One delegate instance, created in the constructor and reused, so the -= in
        /// DisconnectAddItemEventHandlers removes exactly the handler that += attached.
        /// </summary>
        private EventHandler<TItemChangedEventArgs> mItemChangedEventHandler;
        private List<TItem> mItems = new List<TItem>();

        #endregion

        #region EVENTS

        public event EventHandler<TItemChangedEventArgs> ItemChanged;
        public event EventHandler<TItemEventArgs> ItemAdded;
        public event EventHandler<TItemEventArgs> ItemRemoved;

        #endregion

        #region CONSTRUCTORS

        protected DortevikManagerBase() {
            mItemChangedEventHandler = new EventHandler<TItemChangedEventArgs>(DortevikManagerBase_DortevikItemChanged);
        }

        #endregion

        #region PUBLIC MEMBERS

        public int NumberOfItems {
            get { return mItems.Count; }
        }

        public ReadOnlyCollection<TItem> Items {
            // Wraps the live list rather than copying it, so readers see later adds and removes.
            get { return new ReadOnlyCollection<TItem>(mItems); }
        }

        #endregion

        #region PROTECTED ROUTINES

        protected virtual void OnItemChanged(TItemChangedEventArgs e) {
            if (ItemChanged != null) {
                ItemChanged(this, e);
            }
        }

        protected virtual void OnItemAdded(TItemEventArgs e) {
            if (ItemAdded != null) {
                ItemAdded(this, e);
            }
        }

        protected virtual void OnItemRemoved(TItemEventArgs e) {
            if (ItemRemoved != null) {
                ItemRemoved(this, e);
            }
        }

        #endregion

        #region PRIVATE CONNECTION MEMBERS

        /// <summary>
        /// Virtual so subclasses can hook more item events; an override that skips the base call
        /// leaves the item's changes unforwarded.
        /// </summary>
        virtual protected void ConnectAddItemEventHandlers(TItem item) {
            item.ItemChanged += mItemChangedEventHandler;
        }

        virtual protected void DisconnectAddItemEventHandlers(TItem item) {
            item.ItemChanged -= mItemChangedEventHandler;
        }


        #endregion

        #region ADD AND REMOVE ITEM ROUTINES

        public void AddItem(TItem item) {
            lock (mItems) {
                // An item already present is ignored, so it is never subscribed twice and
                // ItemAdded fires once per item.
                if (!mItems.Contains(item)) {
                    mItems.Add(item);
                    ConnectAddItemEventHandlers(item);
                    OnItemAdded((TItemEventArgs)Activator.CreateInstance(typeof(TItemEventArgs), new object[] { item }));
                }
            }
        }

        public void InsertItem(int index, TItem item) {
            lock (mItems) {
                if (!mItems.Contains(item)) {
                    // The index goes straight to List.Insert, which throws
                    // ArgumentOutOfRangeException outside 0..Count.
                    mItems.Insert(index, item);
                    ConnectAddItemEventHandlers(item);
                    OnItemAdded((TItemEventArgs)Activator.CreateInstance(typeof(TItemEventArgs), new object[] { item }));
                }
            }
        }

        public void RemoveItem(TItem item) {
            lock (mItems) {
                if (mItems.Contains(item)) {
                    // The handler is detached before removal, so no change from the item is
                    // forwarded after ItemRemoved.
                    DisconnectAddItemEventHandlers(item);
                    mItems.Remove(item);
                    OnItemRemoved((TItemEventArgs)Activator.CreateInstance(typeof(TItemEventArgs), new object[] { item }));
                }
            }
        }

        /// <summary>
        /// Moves an existing item, clamping the index to 0..Count measured after removal: with 3
        /// items, SetIndex(x, 10) leaves 2 and inserts x at 2, the end. Unknown items are ignored,
        /// and no event is raised.
        /// </summary>
        public void SetIndex(TItem item, int index) {
            if (mItems.IndexOf(item) > -1) {
                mItems.Remove(item);
                mItems.Insert(Math.Min(Math.Max(index, 0), mItems.Count), item);
            }
        }

        public void Clear() {
            lock (mItems) {
                // Walks backwards so removals never shift indices still to visit; each item goes
                // through RemoveItem, which detaches its handler and raises ItemRemoved. The
                // nested lock on the same list succeeds because Monitor locks are re-entrant on
                // one thread.
                for (int Index = mItems.Count - 1; Index >= 0; Index--) {
                    RemoveItem(mItems[Index]);
                }
            }
        }

        #endregion

        #region DORTEVIK ITEM EVENTHANDLERS


        private void DortevikManagerBase_DortevikItemChanged(object sender, DortevikItemChangedEventArgs<TItem, TChangedEnum> e) {
            // Builds a new manager-level args object with the same item and changed value, so
            // subscribers receive the manager as sender.
            OnItemChanged((TItemChangedEventArgs)Activator.CreateInstance(typeof(TItemChangedEventArgs), new object[] { e.Item, e.ChangedItem }));
        }

        #endregion

    }
}
