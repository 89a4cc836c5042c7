using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LanraTix.DataArchiving;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Transducers;
using LanraTix.WinApps.Enlight;
using LanraTix.WinApps.Enlight.Controls;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>The main window fills the suite's singletons (modules, data logs, archive), so its tests run alone.</summary>
    [CollectionDefinition("Desktop", DisableParallelization = true)]
    public class DesktopCollection { }

    /// <summary>Part 001: the desktop program's main window.</summary>
    [Collection("Desktop")]
    public class DesktopTests
    {
        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            return (name != null ? parent.Controls.Find(name, true).OfType<T>() : All(parent).OfType<T>()).First();
        }

        private static Control[] All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        private static void Show(Sensomatic3000 window, string tab)
        {
            window.Show();
            Find<TabControl>(window).SelectedTab = Find<TabPage>(window, tab);
            Application.DoEvents();
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lanratix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void EventListShowsWhatTheDisplayAlarmSettingsAllow()
        {
            using (var window = new Sensomatic3000())
            {
                Show(window, "Events");
                DortevikEventLog.GetInstance().AddEvent(this, DortevikEventType.Sensor, DortevikEventSeverity.Alarm, "probe event", DateTime.Now);
                Application.DoEvents();

                var items = Find<ListView>(window, "eventListView").Items.Cast<ListViewItem>().ToArray();
                Assert.Contains(items, item => item.SubItems[1].Text == "Alarm" && item.SubItems[3].Text == "probe event");
                // A new configuration does not display Information entries.
                Assert.DoesNotContain(items, item => item.SubItems[3].Text == "ENLIGHT started");
            }
        }

        [Fact]
        public void ConfigurationSavedAndOpenedAgainGivesTheSameXml()
        {
            string folder = NewFolder();
            string first = Path.Combine(folder, "first.dortevik"), second = Path.Combine(folder, "second.dortevik");
            using (var window = new Sensomatic3000())
            {
                Show(window, "Instrument");
                Assert.True(window.SaveConfiguration(first, true));
                window.LoadConfiguration(first);
                Assert.DoesNotContain("*", window.Text);
                Assert.True(window.SaveConfiguration(second, true));
            }
            Assert.Contains("ModuleConfigurationHyperion", File.ReadAllText(first));
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        }
    }
}
