using System.Diagnostics.CodeAnalysis;

namespace LanraTix.CommandInterface
{
    /// <summary>
    /// A handler must assign responseBytes on every path, as C# requires for out parameters.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix",
        Justification = "This suffix Clearly describes the usage of this delegate.")]
    public delegate CommandStatus EnlightCommandDelegate(string[] commandFields, out byte[] responseBytes);
}
