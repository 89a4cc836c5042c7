using LanraTix.Instrumentation.Module.Sensor;

namespace LanraTix.Instrumentation.Module
{
    /// <summary>
    /// Carries the module an event concerns; ModuleManager builds it from the sender for failure
    /// events.
    /// </summary>
    public class ModuleEventArgs: DortevikItemEventArgs<DortevikModuleBase>
    {
        public ModuleEventArgs(DortevikModuleBase module) : base(module)
        {
        }
    }

    /// <summary>
    /// Carries the module that changed and which setting changed; ModuleManager builds a new one
    /// from an item's event.
    /// </summary>
    public class ModuleChangedEventArgs : DortevikItemChangedEventArgs<DortevikModuleBase, ModuleChangedItem>
    {
        public ModuleChangedEventArgs(DortevikModuleBase module, ModuleChangedItem changedItem) : base(module, changedItem)
        {
        }
    }
}
