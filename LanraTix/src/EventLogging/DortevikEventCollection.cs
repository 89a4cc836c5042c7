using System.Collections.ObjectModel;

namespace LanraTix.EventLogging
{
    /// <summary>
    /// Simple collection of DORTEVIK events (used for displaying events in a localized log).
    /// </summary>
    public class DortevikEventCollection : Collection<IDortevikEvent> 
    {
        // Note: This collection class is required for correct display of DORTEVIK events in a property table.
    }
}
