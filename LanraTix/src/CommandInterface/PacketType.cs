using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace LanraTix.CommandInterface
{
    // Provide the ability for api's to build and 
    // respond appropriately to messages from the server.
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "This pluralization is correct given the design.")]
    public enum PacketType : byte
    {
        /// <summary>
        /// Values are implicit, 0 to 3 in declaration order, so reordering members changes each
        /// number.
        /// </summary>
        CommandResponse,
        SensorData,
        ArchiveData,
        EventData
    }
}
