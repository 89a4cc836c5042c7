using System.Net;
using LanraTix.Instrumentation.HostEnvironment;
using LanraTix.Instrumentation.HostEnvironment.StandIns;
using LanraTix.Instrumentation.Module.Transducers;
using Microsoft.Win32;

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
        /// The host the program runs on; null until the window has started it.
        /// </summary>
        public EnlightHostBase EnlightHost
        {
            get { return mEnlightHost; }
        }

        /// <summary>
        /// Creates the host, whose commands join the command interface (so it follows
        /// StartCommandInterface), drives the alert outputs from the transducers and starts the
        /// pass-through to the module where the host supports it.
        /// </summary>
        private void StartHost()
        {
            // Windows holds the time-zone list; where it is absent (Mono) the stand-in seeds it.
            if (Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Time Zones") == null)
                TimeZonesRegistry.Seed();

            mEnlightHost = new EnlightHostBase();

            TransducerManager transducerManager = TransducerManager.GetInstance();
            transducerManager.SensorMissing += TransducerManager_SensorMissing;
            transducerManager.WarningLimitExceeded += TransducerManager_WarningLimitExceeded;
            transducerManager.AlarmLimitExceeded += TransducerManager_AlarmLimitExceeded;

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
            TransducerManager transducerManager = TransducerManager.GetInstance();
            transducerManager.SensorMissing -= TransducerManager_SensorMissing;
            transducerManager.WarningLimitExceeded -= TransducerManager_WarningLimitExceeded;
            transducerManager.AlarmLimitExceeded -= TransducerManager_AlarmLimitExceeded;

            if (mEnlightHost.ShutdownModuleOnQuit)
                mEnlightHost.SetModulePower(false);
            if (mEnlightHost.ShutdownHostOnQuit)
                mEnlightHost.Shutdown();
        }

        private void TransducerManager_SensorMissing(object sender, TransducerEventArgs e)
        {
            mEnlightHost.SetExternalAlert(ExternalAlertType.FbgMissing, true);
        }

        private void TransducerManager_WarningLimitExceeded(object sender, TransducerEventArgs e)
        {
            mEnlightHost.SetExternalAlert(ExternalAlertType.SensorWarning, true);
        }

        private void TransducerManager_AlarmLimitExceeded(object sender, TransducerEventArgs e)
        {
            mEnlightHost.SetExternalAlert(ExternalAlertType.SensorAlarm, true);
        }

        #endregion
    }
}
