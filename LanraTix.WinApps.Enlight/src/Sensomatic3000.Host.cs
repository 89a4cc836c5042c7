using System.Linq;
using System.Net;
using LanraTix.Instrumentation.HostEnvironment;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Transducers;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window's part of the host environment: the one host, its alert outputs, the
    /// Ethernet pass-through to the module and what the host does when the program quits.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Host Environment

        private EnlightHostBase mEnlightHost;
        private PassThroughManager mPassThroughManager;

        /// <summary>
        /// Creates the host, whose commands join the command interface (so it follows
        /// StartCommandInterface), switches module power on where the host controls it, drives the
        /// alert outputs from the transducers and starts the pass-through to the module where the
        /// host supports it.
        /// </summary>
        private void StartHost()
        {
            mEnlightHost = new EnlightHostBase();
            mEnlightHost.SetModulePower(true);

            TransducerManager.GetInstance().TransducersUpdated += TransducerManager_TransducersUpdatedAlerts;

            // Outside clients reach the module at its port on the host's own address.
            if (mEnlightHost.PassThroughSupported)
            {
                mEnlightHost.RefreshHostNetworkInformation();
                mPassThroughManager = new PassThroughManager();
                mPassThroughManager.Start(IPAddress.Parse(mEnlightHost.DefaultModuleIPAddress), mEnlightHost.DefaultModulePort,
                                          mEnlightHost.HostIPAddress != null ? IPAddress.Parse(mEnlightHost.HostIPAddress) : IPAddress.Any,
                                          mEnlightHost.DefaultModulePort);
            }
        }

        /// <summary>
        /// On closing: leaves the transducers' events and powers the module off or shuts the host
        /// down as the host's settings ask.
        /// </summary>
        private void StopHost()
        {
            TransducerManager.GetInstance().TransducersUpdated -= TransducerManager_TransducersUpdatedAlerts;

            if (mEnlightHost.ShutdownModuleOnQuit)
                mEnlightHost.SetModulePower(false);
            if (mEnlightHost.ShutdownHostOnQuit)
                mEnlightHost.Shutdown();
        }

        /// <summary>
        /// Each alert line is on while a transducer misses a sensor, exceeds its warning limits or
        /// exceeds its alarm limits, and off again when none does.
        /// </summary>
        private void TransducerManager_TransducersUpdatedAlerts(object sender, ModuleEventArgs e)
        {
            Transducer[] transducers = TransducerManager.GetInstance().Items.ToArray();
            mEnlightHost.SetExternalAlert(ExternalAlertType.FbgMissing, transducers.Any(t => t.IsMissingSensors));
            mEnlightHost.SetExternalAlert(ExternalAlertType.SensorWarning, transducers.Any(t => t.ExceedsWarningLimits));
            mEnlightHost.SetExternalAlert(ExternalAlertType.SensorAlarm, transducers.Any(t => t.ExceedsAlarmLimits));
        }

        #endregion
    }
}
