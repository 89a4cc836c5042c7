// Namespaces that the files name in a using directive and nothing else: ChannelControlSM125.cs names
// the project's Properties namespace, ImportExportFileForm.cs names LanraTix.Enlight.UI (its FileType
// is the form's own nested enum). Neither holds a member any file uses.
namespace LanraTix.WinApps.Enlight.Properties { }

namespace LanraTix.Enlight.UI { }

// ChannelControlSM125.cs and DortevikCheckBox.cs name these two in a using directive; neither holds
// a member any file uses.
namespace LanraTix.Instrumentation.Module.Enumerations { }

namespace LanraTix.Instrumentation.Module.API { }
