using System.Diagnostics.CodeAnalysis;
using LanraTix.Messaging;

namespace LanraTix.Messaging
{
    // Public to cas mocks for this interface. The effect of such visibility is mitigated by the service framework.
    public interface IDortevikMessageManager
    {
        int PendingMessageCount { get; }
        /// <summary>
        /// Send returns a result, while Submit returns nothing, so the caller never sees a
        /// submitted message's outcome.
        /// </summary>
        bool Send(IDortevikMessage message);
        void Submit(IDortevikMessage message);
        void Reset();
        /// <summary>
        /// Handlers are registered by instance, but looked up and removed by message type
        /// parameter.
        /// </summary>
        void RegisterHandler(IDortevikMessageHandler handler);
        IDortevikMessageHandler GetRegisteredHandler<TMessage>() where TMessage : IDortevikMessage;
        void UnregisterHandler<TMessage>() where TMessage : IDortevikMessage;
        TMessage CreateMessage<TMessage>() where TMessage : IDortevikMessage;
    }
}
