namespace LanraTix.Messaging.Recipient
{
    /// <summary>
    /// Default implementation of IDortevikRecipient.
    /// </summary>
    public class DortevikRecipient : IDortevikRecipient
    {
        private string mName;           // Recipient name.
        private string mEmailAddress;   // Recipient email address.

        /// <summary>
        /// Construct a default DORTEVIK erroreceipient.
        /// </summary>
        public DortevikRecipient()
            : this(string.Empty, string.Empty)
        {
        }
        /// <summary>
        /// Construct a DORTEVIK error message recipient.
        /// </summary>
        public DortevikRecipient(string name, string emailAddress)
        {
            // Both fields may be empty strings. The default constructor creates such a recipient.
            this.mName = name;
            this.mEmailAddress = emailAddress;
        }

        #region IDortevikRecipient Implementation

        /// <summary>
        /// <see cref="IDortevikRecipient.Name"/>
        /// </summary>
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        /// <summary>
        /// <see cref="IDortevikRecipient.EmailAddress"/>
        /// </summary>
        public string EmailAddress
        {
            get { return this.mEmailAddress; }
            set { this.mEmailAddress = value; }
        }
        #endregion
    }
}
