using System.Collections.ObjectModel;

namespace LanraTix.Messaging
{
    #region Class DortevikEmailMessage

    /// <summary>
    /// Defaults an e-mail message of the IDortevikEmailMessage type.
    /// </summary>
    public class DortevikEmailMessage : DortevikMessage, IDortevikEmailMessage
    {
        #region Private Member Variables
        /// <summary>
        /// The address is handed unchanged to MailMessage as the recipient, so it may hold several
        /// comma-separated addresses.
        /// </summary>
        private string mEmailAddress;       // Target e-mail address.
        private string mSubject;            // Subject of the e-mail message.
        /// <summary>
        /// Email attachments to send with email
        /// </summary>
        private Collection<string> mAttachments = new Collection<string>();
        #endregion

        /// <summary>
        /// Internal constructor prevents user instantiation of this class.
        /// </summary>
        internal DortevikEmailMessage()
            : base()
        {
        }

        #region IDortevikEmailMessage Implementation

        /// <summary>
        /// <see cref="IDortevikEmailMessage.EmailAddress"/>
        /// </summary>
        public string EmailAddress
        {
            get { return mEmailAddress; }
            set { mEmailAddress = value; }
        }

        /// <summary>
        /// <see cref="IDortevikEmailMessage.Subject"/>
        /// </summary>
        public string Subject
        {
            get { return this.mSubject; }
            set { this.mSubject = value; }
        }

        /// <summary>
        /// <see cref="IDortevikEmailMessage.Attachments"/>
        /// </summary>
        public Collection<string>  Attachments
        {
            // The setter replaces the whole collection. If it is set to null, Send throws when it
            // enumerates the attachments, and that send is reported as a failure.
            get { return this.mAttachments; }
            set { this.mAttachments = value; }
        }
        #endregion
    }
    #endregion
}
