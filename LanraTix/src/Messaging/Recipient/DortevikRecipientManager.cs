using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanraTix.Messaging.Recipient
{
    /// <summary>
    /// Manages a collection of erroreceipients.
    /// </summary>
    public class DortevikRecipientManager : IDortevikRecipientManager
    {
        #region Constants / Statics
        private static DortevikRecipientManager sDortevikRecipientManager;        // Singleton instance.
        #endregion

        #region Events

        /// <summary>
        /// <see cref="IDortevikRecipientManager.RecipientAdded"/>
        /// </summary>
        public event EventHandler<DortevikRecipientEventArgs> RecipientAdded;

        /// <summary>
        /// <see cref="IDortevikRecipientManager.RecipientRemoved"/>
        /// </summary>
        public event EventHandler<DortevikRecipientEventArgs> RecipientRemoved;
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Recipients are compared with Equals, which is reference equality unless IDortevikRecipient
        /// implementations override it.
        /// </summary>
        private Collection<IDortevikRecipient> mRecipients = new Collection<IDortevikRecipient>();         // Current error recipience.
        #endregion

        #region Static Constructor
        /// <summary>
        /// Static Constructor
        /// </summary>
        static DortevikRecipientManager()
        {
            sDortevikRecipientManager = new DortevikRecipientManager();
        }
        #endregion

        #region Private Constructor
        /// <summary>
        /// Private constructor guards singleton instance.
        /// </summary>
        private DortevikRecipientManager()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// <see cref="IDortevikRecipientManager.Count"/>
        /// </summary>
        public int Count
        {
            get { return mRecipients.Count; }
        }

        /// <summary>
        /// <see cref="IDortevikRecipientManager.Recipients"/>
        /// </summary>
        public IEnumerable<IDortevikRecipient> Recipients
        {
            get
            {
                // Enumeration is lazy over the live collection, so adding or removing while
                // iterating throws.
                foreach (IDortevikRecipient recipient in mRecipients) 
                { 
                    yield return recipient; 
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a reference to the singleton.
        /// </summary>
        /// <returns></returns>
        public static DortevikRecipientManager GetInstance()
        {
            return sDortevikRecipientManager;
        }
        #endregion

        #region Public IDortevikRecipientManager Implementation

        /// <summary>
        /// Raises the RecipientAdded event.
        /// </summary>
        protected void OnRecipientAdded(DortevikRecipientEventArgs e)
        {
            if (RecipientAdded != null)
            {
                RecipientAdded(this, e);
            }
        }

        /// <summary>
        /// Raises the RecipientRemoved event.
        /// </summary>
        protected void OnRecipientRemoved(DortevikRecipientEventArgs e)
        {
            if (RecipientRemoved != null)
            {
                RecipientRemoved(this, e);
            }
        }

        /// <summary>
        /// <see cref="IDortevikRecipientManager.AddRecipient"/>
        /// </summary>
        public void AddRecipient(IDortevikRecipient recipient)
        {
            // A duplicate add is ignored and raises no event.
            if (mRecipients.Contains(recipient) == false)
            {
                mRecipients.Add(recipient);
                OnRecipientAdded(new DortevikRecipientEventArgs(recipient));
            }
        }

        /// <summary>
        /// <see cref="IDortevikRecipientManager.RemoveRecipient"/>
        /// </summary>
        public void RemoveRecipient(IDortevikRecipient recipient)
        {
            if (mRecipients.Contains(recipient))
            {
                mRecipients.Remove(recipient);
                OnRecipientRemoved(new DortevikRecipientEventArgs(recipient));
            }
        }

        /// <summary>
        /// <see cref="IDortevikRecipientManager.Clear"/>
        /// </summary>
        public void Clear()
        {
            // Clearing walks backwards and removes one recipient at a time, so a RecipientRemoved
            // event fires for each of them.
            for (int i = mRecipients.Count - 1; i >= 0; i--)
            {
                RemoveRecipient(mRecipients[i]);
            }
        }
        #endregion
    }
}
