using System;
using System.Linq;
using System.Windows.Forms;
using LanraTix.EventLogging;
using LanraTix.WinApps.Enlight;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>Part 001: the desktop program's main window.</summary>
    public class DesktopTests
    {
        [Fact]
        public void MainWindowListsEventLogEntries()
        {
            using (var window = new Sensomatic3000())
            {
                window.Show();
                DortevikEventLog.GetInstance().AddEvent(this, DortevikEventType.Sensor, DortevikEventSeverity.Alarm, "probe event", DateTime.Now);
                Application.DoEvents();

                var list = window.Controls.OfType<ListView>().Single();
                Assert.Contains(list.Items.Cast<ListViewItem>(), item => item.SubItems[1].Text == "Alarm" && item.SubItems[3].Text == "probe event");
                Assert.Contains(list.Items.Cast<ListViewItem>(), item => item.SubItems[3].Text == "ENLIGHT started");
            }
        }
    }
}
