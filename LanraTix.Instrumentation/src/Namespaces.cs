// Namespaces that the files name in a using directive and nothing else: HyperionPort.cs,
// ChannelHyperion.cs, SM125Port.cs, ChannelSM130.cs and PortSM130.cs name them. None holds a member
// any file uses.
namespace LanraTix.Core.Data { }

namespace LanraTix.Configuration.XmlSettings { }

namespace LanraTix.Calculation { }

namespace LanraTix.Instrumentation.Helpers { }
