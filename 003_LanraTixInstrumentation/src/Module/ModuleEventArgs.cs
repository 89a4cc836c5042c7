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
}
