/*
 * A Collection<T> subclass that raises ItemAdded after each insert and ItemRemoved after each
 * removal, creating the event args of the given type by reflection from the item. The file also
 * holds DortevikItemEventArgs, the base event data carrying one item, which the manager and
 * notification types build on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanraTix
{
    /// <summary>
    /// Collection that raises ItemAdded and ItemRemoved for each insert and remove; TDortevikEventArgs
    /// must have a public constructor taking one item.
    /// </summary>
    public class ObservableCollection<TItem, TDortevikEventArgs> : Collection<TItem>
        where TDortevikEventArgs : DortevikItemEventArgs<TItem>
    {
        public ObservableCollection()
        {
        }

        public ObservableCollection(IEnumerable<TItem> items)
        {
            foreach (TItem Item in items)
            {
                // Items pass through Add and so InsertItem, but no handler can be attached yet, so
                // these events reach nobody.
                Add(Item);
            }
        }

        #region Events

        public event EventHandler<TDortevikEventArgs> ItemAdded;
        public event EventHandler<TDortevikEventArgs> ItemRemoved;

        #endregion

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            OnItemAdded((TDortevikEventArgs)Activator.CreateInstance(typeof(TDortevikEventArgs), new object[] { item }));
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the event can carry it.
            TItem item = this[index];
            base.RemoveItem(index);
            OnItemRemoved((TDortevikEventArgs)Activator.CreateInstance(typeof(TDortevikEventArgs), new object[] { item }));
        }

        protected override void ClearItems()
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                // Each base.Remove goes through the overridden RemoveItem, so ItemRemoved fires
                // once per item, last to first; base.ClearItems then runs on an already empty
                // list.
                base.Remove(Items[index]);
            }
            base.ClearItems();
        }

        protected void OnItemAdded(TDortevikEventArgs e)
        {
            if (ItemAdded != null)
            {
                ItemAdded(this, e);
            }
        }

        protected void OnItemRemoved(TDortevikEventArgs e)
        {
            if (ItemRemoved != null)
            {
                ItemRemoved(this, e);
            }
        }
    }

    public class DortevikItemEventArgs<TItem> : EventArgs
    {
        #region Private Members

        private TItem mItem;

        #endregion

        #region Constructors

        /// <summary>
        /// This single-item constructor is the one Activator.CreateInstance finds when given new
        /// object[] { item }.
        /// </summary>
        public DortevikItemEventArgs(TItem item)
        {
            mItem = item;
        }

        #endregion

        #region Public Members

        public TItem Item
        {
            get { return mItem; }
        }

        #endregion

    }
}
