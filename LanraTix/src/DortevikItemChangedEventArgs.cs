/*
 * Event data that carries an item, through the DortevikItemEventArgs base, together with a
 * TChangedEnum value naming which aspect of that item changed.
 */
using LanraTix;

namespace LanraTix
{
    public class DortevikItemChangedEventArgs<TItem, TChangedEnum> : DortevikItemEventArgs<TItem>
    {


        #region Private Members

        private TChangedEnum mChangedProperty;

        #endregion

        #region Constructors

        /// <summary>
        /// DortevikManagerBase builds derived args types through Activator.CreateInstance with
        /// exactly (item, changed value), so subclasses need a matching public constructor.
        /// </summary>
        public DortevikItemChangedEventArgs(TItem item, TChangedEnum changedProperty)
            : base(item)
        {
            mChangedProperty = changedProperty;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// specifies which aspect (i.e. property) of an item
        /// has been changed
        /// </summary>
        public TChangedEnum ChangedItem
        {
            get { return mChangedProperty; }
        }

        #endregion

    }
}
