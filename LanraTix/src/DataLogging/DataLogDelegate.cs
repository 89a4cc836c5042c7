using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace LanraTix.DataLogging
{
    // Using the normal EventHandler would require creation of a class derived from EventArgs that contained these enums.
    // It seems appropriate to use delegates in this case to make events clear and leave the description up to DataLog.
    // Suppressed with justification because it makes event subscription look nicer than the alternative.
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "This suffix is representative of the concept quite well.")]
    public delegate void DataLogDelegate(IDataLog dataLog);
}
