using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LanraTix.Messaging.Recipient;

namespace LanraTix.Messaging.Recipient
{
    // Visibility is public for cast mocking with the framework.
    // No code outside of the framework has access.
    public interface IDortevikRecipientManager
    {
        event EventHandler<DortevikRecipientEventArgs> RecipientAdded;
        event EventHandler<DortevikRecipientEventArgs> RecipientRemoved; 
        int Count { get; }
        /// <summary>
        /// IEnumerable gives callers no add or remove. Changes go through AddRecipient and
        /// RemoveRecipient, and Count avoids enumerating.
        /// </summary>
        IEnumerable<IDortevikRecipient> Recipients { get; }
        void AddRecipient(IDortevikRecipient recipient);
        void RemoveRecipient(IDortevikRecipient recipient);
        void Clear();
    }
}
