using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LanraTix.CommandInterface;
using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.Enlight;
using LanraTix.EventLogging;
using LanraTix.WinApps.Enlight;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>The command interface shares singletons (its server, the data-log paths), so its tests run alone.</summary>
    [CollectionDefinition("CommandInterface", DisableParallelization = true)]
    public class CommandInterfaceCollection { }

    /// <summary>Parts 004/001/005: the command-interface server with the main window's commands, through the client library.</summary>
    [Collection("CommandInterface")]
    public class CommandInterfaceTests : IDisposable
    {
        private readonly Sensomatic3000 mWindow = new Sensomatic3000();
        private readonly CommandManager mManager = CommandManager.GetInstance();
        private readonly EnlightController mController;

        public CommandInterfaceTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            mManager.Stop();
            mManager.Port = port;
            mManager.Start();
            mController = new EnlightController(IPAddress.Loopback, port, 5);
        }

        public void Dispose()
        {
            mManager.Stop();
            mWindow.Dispose();
        }

        [Fact]
        public void HelpListsCommandsAndVersionIsTheProgramsVersion()
        {
            string help = mController.GetHelp();
            Assert.Contains("#GET_DATA_ARCHIVE_NAMES: ", help);
            Assert.Contains("#SET_STREAMING_ENABLED: ", help);
            Assert.Equal(typeof(Sensomatic3000).Assembly.GetName().Version.ToString(), mController.GetVersion());
        }

        [Fact]
        public void DataArchiveIsBrowsedWithinTheStoragePath()
        {
            var root = Path.Combine(Path.GetTempPath(), "lanratix-" + Guid.NewGuid().ToString("N"));
            var today = DateTime.Today;
            var month = Path.Combine(root, today.Year.ToString("d04"), today.Month.ToString("d02"));
            Directory.CreateDirectory(month);
            File.WriteAllText(Path.Combine(month, "Strain.txt"), "1.5\t2.5");
            File.WriteAllText(Path.Combine(month, "Notes.log"), "x");
            var logs = DataLogManager.GetInstance();
            logs.LocalDataStoragePath = root;
            logs.OrganizeStoragePathByYearAndMonth = true;
            DataArchive.GetInstance().SetDatabaseName("Archive", root);
            DataArchive.GetInstance().AddDataPoint(DateTime.UtcNow, "Strain 7", 1.0);
            DataArchive.GetInstance().AddDataPoint(DateTime.UtcNow, "Temperature", 20.0);
            try
            {
                string sub = today.Year.ToString("d04") + "\\" + today.Month.ToString("d02");
                Assert.Equal(new[] { today.Year.ToString("d04") }, mController.GetDataArchiveDrectories(""));
                Assert.Equal(new[] { "Strain.txt" }, mController.GetDataArchiveFileNames(sub, "*.txt"));
                Assert.Equal(new[] { "Notes.log", "Strain.txt" }.Select(n => sub.Replace('\\', Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + n),
                             mController.GetDataArchiveFileNames(today).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal("1.5\t2.5", mController.GetDataArchiveFile(sub + "\\Strain.txt"));
                Assert.Contains("'AccessDenied'", Assert.ThrowsAny<Exception>(() => mController.GetDataArchiveFile(sub + "\\..\\..\\..\\x.txt")).Message);
                Assert.Equal(new[] { "Strain 7" }, mController.GetDataArchiveNames("train"));
                Assert.Equal(new[] { "Strain 7", "Temperature" }, mController.GetDataArchiveNames());
            }
            finally
            {
                logs.OrganizeStoragePathByYearAndMonth = false;
            }
        }

        [Fact]
        public void StreamDeliversChosenSensorValuesAndEvents()
        {
            var ids = new[] { "S1", "S2" };
            mManager.UpdateSensorValues(100.0, ids, new[] { 1.0, 2.0 });
            var stream = mController.DataStream;
            stream.SensorIDCollection.Add("S2");
            stream.SensorDataEnabled = true;
            stream.EventDataEnabled = true;
            stream.Start();
            try
            {
                EnlightStreamingDataSet sensorSet = null;
                EnlightEvent streamedEvent = null;
                var end = DateTime.Now.AddSeconds(10);
                for (int k = 1; (sensorSet == null || streamedEvent == null) && DateTime.Now < end; k++)
                {
                    mManager.UpdateSensorValues(100.0 + k, ids, new[] { 1.0 * k, 2.0 * k });
                    DortevikEventLog.GetInstance().AddEvent(this, DortevikEventType.Sensor, DortevikEventSeverity.Alarm, "strain (S2) over limit", DateTime.Now);
                    Thread.Sleep(100);
                    sensorSet = sensorSet ?? stream.GetStreamingSensorData().FirstOrDefault();
                    streamedEvent = streamedEvent ?? stream.GetStreamingEventData().FirstOrDefault(e => e.Description == "strain (S2) over limit");
                }

                Assert.NotNull(sensorSet);
                Assert.Equal(2.0 * (sensorSet.NativeTimestamp - 100.0), sensorSet.SensorValues.Single(), 3);
                Assert.InRange(sensorSet.LocalTimeStamp, DateTime.Now.AddSeconds(-3), DateTime.Now.AddSeconds(1));
                Assert.NotNull(streamedEvent);
                Assert.Equal(EnlightEventSeverity.Alarm, streamedEvent.EventSeverity);
                Assert.Equal(EnlightEventType.Sensor, streamedEvent.EventType);
                Assert.InRange(streamedEvent.DateAndTimeLogged, DateTime.Now.AddSeconds(-3), DateTime.Now);
            }
            finally
            {
                stream.Stop(5);
            }
        }

        [Fact]
        public void UnknownCommandAndMissingArgumentAnswerWithTheirStatus()
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, mManager.Port);
                var request = Encoding.ASCII.GetBytes("#NO_SUCH_COMMAND 1\n");
                client.GetStream().Write(request, 0, request.Length);
                var header = new byte[6];
                for (int read = 0; read < header.Length; )
                    read += client.GetStream().Read(header, read, header.Length - read);
                Assert.Equal((byte)PacketType.CommandResponse, header[4]);
                Assert.Equal((byte)CommandStatus.InvalidCommand, header[5]);
                Assert.True(BitConverter.ToInt32(header, 0) > 0);
            }
            Assert.Contains("'InvalidNumberArguments'", Assert.ThrowsAny<Exception>(() => mController.GetDataArchiveFile(null)).Message);
        }
    }
}
