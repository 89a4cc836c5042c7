using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LanraTix.EventLogging;

namespace LanraTix.EventLogging
{
    // Public because this interface is the only access for data loggers for external clients.
    public interface IDortevikEventLog
    {
        event EventHandler<DortevikLoggingEventArgs> EventAdded;

        int NumberOfEvents { get; }

        /// <summary>
        /// The logged time is a parameter, so the caller chooses each event's timestamp.
        /// </summary>
        void AddEvent(object source, DortevikEventType type, DortevikEventSeverity severity, string description, DateTime dateAndTimeLogged);

        void Reset();

        IEnumerable<IDortevikEvent> GetEvents();

        /// <summary>
        /// Both filters are flag sets, so Warning | Alarm selects both severities in one call.
        /// </summary>
        IEnumerable<IDortevikEvent> GetEvents(DortevikEventType types, DortevikEventSeverity severities);
    }
}
