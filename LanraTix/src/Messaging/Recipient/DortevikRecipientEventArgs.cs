using System;
using LanraTix.EventLogging;

namespace LanraTix.Messaging.Recipient
{
    /// <summary>
    /// EventArgs derivative for passing along an IDortevikRecipient item.
    /// </summary>
    public class DortevikRecipientEventArgs : DortevikItemEventArgs<IDortevikRecipient>
    {
        /// <summary>
        /// Construct a DORTEVIK recipient event args around a DORTEVIK recipient.
        /// </summary>
        public DortevikRecipientEventArgs(IDortevikRecipient recipient) : base(recipient)
        {
        }
    }
}
