// Stand-in for Org.Mentalis.Utilities.WindowsController, which EnlightHostBase calls to reboot or
// shut down Windows: only ExitWindows. It reports what was asked and changes nothing on this
// machine. RestartOptions is internal to LanraTix.Instrumentation.HostEnvironment (EnlightHost.cs), so this file is compiled into it.
using System;

namespace Org.Mentalis.Utilities
{
    internal static class WindowsController
    {
        internal static void ExitWindows(RestartOptions how, bool force)
        {
            Console.Error.WriteLine("Host stand-in: {0}{1} asked; this machine is left running.", how, force ? " (forced)" : "");
        }
    }
}
