using System;
using System.Diagnostics.CodeAnalysis;

namespace LanraTix.EventLogging
{
    // Public for usage as we return these.
    public interface IDortevikEvent
    {
        /// <summary>
        /// Get-only mirror of the AddEvent arguments. Source is typed as plain object.
        /// </summary>
        object Source { get; }

        DortevikEventSeverity Severity { get; }

        DortevikEventType Type { get; }

        DateTime DateAndTimeLogged { get; }

        string Description { get; }

    }
}
