using System.Diagnostics.CodeAnalysis;

namespace LanraTix.DataLogging
{
    /// <summary>
    /// This member represents a class capable of providing data log configuration information.
    /// </summary>
    public interface IDataLogConfigurationProvider
    {
        /// <summary>
        /// Read-only, so configuration only flows out of a provider through this interface.
        /// </summary>
        string DataLogConfiguration { get; }
    }
}
