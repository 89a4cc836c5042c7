using System;
using System.IO;
using System.Windows.Forms;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window's Host and Tools menus: the host's setup, date and time and network
    /// dialogs, applied to the program's host, and the copying of files to and from a removable
    /// drive.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Host and Tools Menus

        /// <summary>
        /// Folders the file copy dialog offers beside the configuration and data folders.
        /// </summary>
        internal static readonly string DefaultPathImages = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT\\Images");
        internal static readonly string DefaultPathFirmware = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT\\Firmware");
        internal static readonly string DefaultPathTemplates = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT\\Templates");

        private void AddToolMenus(MenuStrip menuStrip)
        {
            ToolStripMenuItem hostMenuItem = new ToolStripMenuItem("&Host");
            hostMenuItem.DropDownItems.Add("&Setup...", null, HostSetupMenuItem_Click);
            hostMenuItem.DropDownItems.Add("&Date/Time...", null, HostDateTimeMenuItem_Click);
            hostMenuItem.DropDownItems.Add("&Network...", null, HostNetworkMenuItem_Click);
            menuStrip.Items.Add(hostMenuItem);

            ToolStripMenuItem toolsMenuItem = new ToolStripMenuItem("&Tools");
            toolsMenuItem.DropDownItems.Add("&USB Files...", null, UsbFilesMenuItem_Click);
            menuStrip.Items.Add(toolsMenuItem);
        }

        /// <summary>
        /// The form writes the host's settings itself.
        /// </summary>
        private void HostSetupMenuItem_Click(object sender, EventArgs e)
        {
            using (HostSetupForm form = new HostSetupForm(mEnlightHost, mTouchScreenEnabled))
                form.ShowDialog(this);
        }

        /// <summary>
        /// A date the fields do not form (MinValue) leaves the clock alone; the time zone is set
        /// either way.
        /// </summary>
        private void HostDateTimeMenuItem_Click(object sender, EventArgs e)
        {
            using (EditHostDateTimeForm form = new EditHostDateTimeForm(mEnlightHost, mTouchScreenEnabled))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    if (form.DateTime != DateTime.MinValue)
                        mEnlightHost.LocalTime = form.DateTime;
                    mEnlightHost.CurrentTimeZone = form.TimeZone;
                }
            }
        }

        private void HostNetworkMenuItem_Click(object sender, EventArgs e)
        {
            mEnlightHost.RefreshHostNetworkInformation();
            using (EditHostIPSetupForm form = new EditHostIPSetupForm(mEnlightHost.HostDhcpEnabled, mEnlightHost.HostIPAddress, mEnlightHost.HostSubnetMask,
                                                                      mEnlightHost.HostDefaultGateway, mEnlightHost.HostMachineName, mTouchScreenEnabled))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    if (form.DhcpEnabled)
                        mEnlightHost.EnableDhcpIPSetup();
                    else
                        mEnlightHost.EnableStaticIPSetup(form.IPAddress, form.SubnetMask, form.DefaultGateway);
                    mEnlightHost.HostMachineName = form.MachineName;
                }
            }
        }

        private void UsbFilesMenuItem_Click(object sender, EventArgs e)
        {
            using (ImportExportFileForm form = new ImportExportFileForm(DefaultPathConfiguration, DefaultPathData, DefaultPathImages,
                                                                        DefaultPathFirmware, DefaultPathTemplates, mTouchScreenEnabled))
                form.ShowDialog(this);
        }

        #endregion
    }
}
