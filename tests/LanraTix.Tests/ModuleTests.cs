/*
 * Exercises the three instrument module types end to end against the instrument served by the
 * InstrumentStandInFixture on the loopback address, checking scanned peaks, spectra, per-channel
 * settings, a firmware upload and the data logs built on scanned values. NewModule builds each
 * module with one FBG sensor; Scanning then registers that module as the ModuleManager's only item
 * with a transducer over the sensor and starts a scan. Connected only opens the command connection
 * for settings tests. Logged runs a data log in a fresh folder and returns its file's lines. Each
 * test undoes the singleton state it changed in a finally block, so tests sharing the managers
 * start from the same state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.Instrumentation.DataLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Hyperion;
using LanraTix.Instrumentation.Module.Module.Hyperion;
using LanraTix.Instrumentation.Module.SM125;
using LanraTix.Instrumentation.Module.SM130;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;
using Xunit;
using static LanraTix.Tests.TestHelpers;

namespace LanraTix.Tests
{
    /// <summary>LanraTix.Instrumentation: the three module types against the instrument stand-in: connect, scan, settings, maintenance, data logs.</summary>
    [Collection("InstrumentStandIn")]
    public class ModuleTests
    {
        /// <summary>
        /// Shared by every test in the "InstrumentStandIn" collection; only the firmware test reads
        /// it, for its store directory and output lines.
        /// </summary>
        private readonly InstrumentStandInFixture mStandIn;

        public ModuleTests(InstrumentStandInFixture standIn)
        {
            mStandIn = standIn;
        }

        #region Helpers

        /// <summary>The stand-in's model peak k of a channel at switch position 0 (1515 nm + 15 nm k + 2.5 nm channel index), drifting by 0.05 nm.</summary>
        private static double ModelPeak(int channelIndex, int peak)
        {
            // For example, channel index 1, peak 2 gives 1515 + 30 + 2.5 = 1547.5 nm. Tests allow
            // 0.07 nm around these values, which covers the 0.05 nm drift.
            return 1515.0 + 15.0 * peak + 2.5 * channelIndex;
        }

        private static int DefaultPort(ModuleType type)
        {
            // Any type other than SM125 or SM130 falls through to the Hyperion port.
            return type == ModuleType.SM125 ? SM125Module.DefaultPort : type == ModuleType.SM130 ? SM130Module.DefaultPort : HyperionModule.DefaultPort;
        }

        /// <summary>A module of the type, pointed at the stand-in on 127.0.0.1, with an FBG sensor on port 1's second model peak.</summary>
        private static DortevikModuleBase NewModule(ModuleType type, out FiberBraggGratingSensor sensor)
        {
            var module = DortevikModuleBase.Create(type);
            module.ScanEnabled = false;
            module.SetConnection(IPAddress.Loopback, DefaultPort(type), 5);
            var port = module.Channels[0].Ports[0];
            // The sensor is centred on channel 1's peak 1 (1530 nm) with limits 1529 to 1531 nm,
            // so it tracks exactly one model peak.
            sensor = new FiberBraggGratingSensor("Strain", "F" + (int)type, null, ModelPeak(0, 1), ModelPeak(0, 1) - 1.0, ModelPeak(0, 1) + 1.0, port);
            return module;
        }

        /// <summary>
        /// Connects a module of the type as the manager's only module, with a transducer on its sensor, scans during the job and
        /// cleans up.
        /// </summary>
        private static void Scanning(ModuleType type, Action<DortevikModuleBase, FiberBraggGratingSensor, Transducer> job)
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(type, out sensor);
            // Only the first two channels' first ports collect spectra and spectral peaks, which
            // is why the tests read SpectralResponse and SpectralPeaks on channel indices 0 and 1
            // only.
            foreach (var channel in module.Channels.Take(2))
                channel.Ports[0].AcquireSpectralResponse = channel.Ports[0].AcquireSpectralPeaks = true;
            // sensors and transducers belong to the manager's first module: this one
            var modules = ModuleManager.GetInstance();
            // ToList copies the items first, so removing them does not change the collection being
            // enumerated.
            foreach (var other in modules.Items.ToList())
                modules.RemoveItem(other);
            modules.AddItem(module);
            // The transducer gives the sensor's shift from 1530 nm in thousandths of a nanometre:
            // a reading of 1530.05 nm yields 50.
            var transducer = new Transducer { ID = "Shift" + (int)type, Expression = $"({sensor.Alias} - {ModelPeak(0, 1)}) * 1000" };
            TransducerManager.GetInstance().AddItem(transducer);
            try
            {
                Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
                module.StartScan();
                job(module, sensor, transducer);
            }
            finally
            {
                // StopScan runs even if the job already stopped the scan. The transducer and
                // module are then removed from the singletons so the next test's module becomes
                // the first again.
                module.StopScan(5000);
                module.CommandConnection.Close();
                TransducerManager.GetInstance().RemoveItem(transducer);
                modules.RemoveItem(module);
            }
        }

        /// <summary>Waits until the module has raised its peak update event the given number of times more.</summary>
        private static void WaitForPeakUpdates(DortevikModuleBase module, int count)
        {
            // Only events raised after the handler is attached are counted, so earlier updates do
            // not satisfy the wait.
            int updates = 0;
            EventHandler<ModuleEventArgs> handler = (s, e) => updates++;
            module.PeakWavelengthsUpdated += handler;
            WaitUntil(() => updates >= count, 10);
            module.PeakWavelengthsUpdated -= handler;
            // Fails with the count reached if the wait ran out before count updates arrived.
            Assert.True(updates >= count, "peak updates " + updates);
        }

        /// <summary>A new folder as the data logs' storage path, file names without timestamps.</summary>
        private static string NewLogFolder()
        {
            var folder = NewFolder();
            var logs = DataLogManager.GetInstance();
            logs.LocalDataStoragePath = folder;
            // Without a timestamp in the name, Logged can find the file by the log's FileName
            // alone.
            logs.AppendTimestampToFileName = false;
            return folder;
        }

        /// <summary>Runs the data log while the job waits, stops it and gives the lines of its file.</summary>
        private static string[] Logged(DataLogBase log, Action job)
        {
            var folder = NewLogFolder();
            var logs = DataLogManager.GetInstance();
            logs.AddItem(log);
            try
            {
                log.Activate();
                job();
            }
            finally
            {
                log.Stop();
                logs.RemoveItem(log);
            }
            // Single fails the test if no file, or more than one file, matches the log's name
            // under the folder.
            return File.ReadAllLines(Directory.GetFiles(folder, log.FileName + ".*", SearchOption.AllDirectories).Single());
        }

        #endregion

        [Theory]
        [InlineData(ModuleType.SM125)]
        [InlineData(ModuleType.SM130)]
        [InlineData(ModuleType.Hyperion)]
        public void ScanDeliversTheStandInsPeaksToPortsSensorsAndTransducers(ModuleType type)
        {
            Scanning(type, (module, sensor, transducer) =>
            {
                int peakEvents = 0, levelEvents = 0;
                module.PeakWavelengthsUpdated += (s, e) => peakEvents++;
                module.AmplitudeLevelsUpdated += (s, e) => levelEvents++;
                // Besides the event counts, it waits for channel 2's spectrum, since spectra may
                // arrive after the first peak updates.
                WaitUntil(() => peakEvents > 2 && levelEvents > 2 && module.Channels[1].Ports[0].SpectralResponse != null, 10);
                // The scan stops before the checks so the port values no longer change while they
                // are read.
                Assert.True(module.StopScan(5000));

                Assert.True(peakEvents > 2, "peak updates " + peakEvents);
                Assert.True(levelEvents > 2, "level updates " + levelEvents);
                for (int channelIndex = 0; channelIndex < 2; channelIndex++)
                {
                    var port = module.Channels[channelIndex].Ports[0];
                    // 3 model peaks on channel 1, 4 on channel 2
                    var expected = Enumerable.Range(0, 3 + channelIndex).Select(k => ModelPeak(channelIndex, k)).ToArray();
                    // PeakWavelengths may hold more slots than were detected, so only the first
                    // DetectedPeakWavelengthCount are compared.
                    var peaks = port.PeakWavelengths.Take(port.DetectedPeakWavelengthCount).ToArray();
                    Assert.Equal(expected.Length, peaks.Length);
                    for (int k = 0; k < expected.Length; k++)
                        Assert.InRange(peaks[k], expected[k] - 0.07, expected[k] + 0.07);
                    Assert.Equal(expected.Length, port.SpectralPeaks.Count);
                    Assert.InRange(port.SpectralPeaks[1].Wavelength, expected[1] - 0.07, expected[1] + 0.07);
                    // the SM130's spectrum runs over module counts, the others' over nanometers
                    Func<double, double> x = w => module is SM130Module ? ((SM130Module)module).GetModuleCountFromWavelength(w) : w;
                    var response = port.SpectralResponse;
                    // The spectrum's highest point is its start plus the index of the maximum
                    // sample times the sample spacing.
                    double top = response.WavelengthStart + Array.IndexOf(response.ResponseData, response.ResponseData.Max()) * response.WavelengthDelta;
                    // The tolerance is the width of 0.1 nm in the spectrum's own units, so on the
                    // SM130 it is converted through module counts like the peak itself.
                    Assert.Contains(expected, w => Math.Abs(top - x(w)) < x(w + 0.1) - x(w));
                }
                Assert.InRange(sensor.Wavelength.Value, ModelPeak(0, 1) - 0.07, ModelPeak(0, 1) + 0.07);
                Assert.True(transducer.HasValue, transducer.ExpressionStatus);
                // The transducer must equal the expression applied to the sensor's own reading, to
                // three decimal places.
                Assert.Equal((sensor.Wavelength.Value - ModelPeak(0, 1)) * 1000, transducer.Current.Value, 3);
            });
        }

        /// <summary>Connects a module of the type to the stand-in, runs the job, disconnects.</summary>
        private static void Connected(ModuleType type, Action<DortevikModuleBase> job)
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(type, out sensor);
            Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
            try
            {
                job(module);
            }
            finally
            {
                module.CommandConnection.Close();
            }
        }

        [Theory]
        [InlineData(ModuleType.SM125)]
        [InlineData(ModuleType.SM130)]
        [InlineData(ModuleType.Hyperion)]
        public void PortsAfterADisabledPortGetTheirOwnPeaks(ModuleType type)
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(type, out sensor);
            // Channel 2 is disabled before connecting, so the scan delivers data for a port list
            // with a gap in it.
            module.Channels[1].Ports[0].Enabled = false;
            Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
            try
            {
                module.StartScan();
                WaitForPeakUpdates(module, 3);
                module.StopScan(5000);
                // the instrument sends every channel's peaks: 3 on channel 3, 4 on channel 4
                for (int channelIndex = 2; channelIndex < 4; channelIndex++)
                {
                    var port = module.Channels[channelIndex].Ports[0];
                    // channelIndex % 2 gives 3 peaks for channel index 2 and 4 for index 3,
                    // matching the model's alternation.
                    var expected = Enumerable.Range(0, 3 + channelIndex % 2).Select(k => ModelPeak(channelIndex, k)).ToArray();
                    Assert.Equal(expected.Length, port.DetectedPeakWavelengthCount);
                    for (int k = 0; k < expected.Length; k++)
                        Assert.InRange(port.PeakWavelengths[k], expected[k] - 0.07, expected[k] + 0.07);
                }
            }
            finally
            {
                module.StopScan(5000);
                module.CommandConnection.Close();
            }
        }

        [Fact]
        public void SM130PortsOfAOneToFourSwitchGetTheirOwnPositionsPeaks()
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(ModuleType.SM130, out sensor);
            // The switch setting is made before Connect and put back to OneToOne in the finally
            // block, since later tests expect one port per channel.
            module.SetMuxLevel(MuxLevel.OneToFour);
            Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
            try
            {
                module.StartScan();
                WaitForPeakUpdates(module, 3);
                module.StopScan(5000);
                // the stand-in's position p has 3 + p % 2 peaks on channel 1, 0.6 nm p above position 0's
                for (int position = 0; position < 4; position++)
                {
                    var port = module.Channels[0].Ports[position];
                    Assert.Equal(3 + position % 2, port.DetectedPeakWavelengthCount);
                    for (int k = 0; k < port.DetectedPeakWavelengthCount; k++)
                        Assert.InRange(port.PeakWavelengths[k], ModelPeak(0, k) + 0.6 * position - 0.07, ModelPeak(0, k) + 0.6 * position + 0.07);
                }
            }
            finally
            {
                module.StopScan(5000);
                module.SetMuxLevel(MuxLevel.OneToOne);
                module.CommandConnection.Close();
            }
        }

        [Fact]
        public void SM125BinsThatLostTheirPeaksTakeNoPeakOfAnotherPort()
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(ModuleType.SM125, out sensor);
            // a window wider than the 2.5 nm between the channels' peaks; the absolute threshold finds no peak on a bare fibre
            module.SetWavelengthTrackingWindow(3000);
            foreach (var channel in module.Channels.Skip(2))
                ((SM125Port)channel.Ports[0]).RelativeThreshold = 0;
            // Channel 3 starts disabled and is enabled after the scan starts, so its peaks arrive
            // without bins of their own.
            module.Channels[2].Ports[0].Enabled = false;
            Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
            try
            {
                module.StartScan();
                // channel 3's peaks come without bins of their own; channel 4's fibre loses its peaks
                module.Channels[2].Ports[0].Enabled = true;
                // DUT numbers in console commands count from 1, so DUT4 is channel index 3.
                module.SendConsoleCommand("#SET_DUT4_STATE 0");
                WaitForPeakUpdates(module, 3);
                module.StopScan(5000);
                var port = module.Channels[3].Ports[0];
                Assert.Equal(4, port.DetectedPeakWavelengthCount);
                // All four of channel 4's slots must read zero, not the neighbouring channel's
                // peaks that fall inside the wide tracking window.
                Assert.Equal(new double[4], port.PeakWavelengths.Take(4));
            }
            finally
            {
                module.StopScan(5000);
                module.SendConsoleCommand("#SET_DUT4_STATE 1");
                // The fibre state is restored before closing so later tests see channel 4's peaks
                // again.
                module.CommandConnection.Close();
            }
        }

        [Fact]
        public void SM125PortEnableIsKeptByTheInstrument()
        {
            Connected(ModuleType.SM125, module =>
            {
                module.Channels[2].Ports[0].Enabled = false;
                // Setting Enabled is checked on the instrument itself: DUT3 is channel index 2 and
                // reports "0" once disabled.
                Assert.Equal("0", module.SendConsoleCommand("#GET_DUT3_STATE"));
                module.Channels[2].Ports[0].Enabled = true;
                Assert.True(((SM125Module)module).GetPortState(3));
            });
        }

        [Fact]
        public void SM130GainNoiseThresholdAndIndexOfRefractionAreKeptByTheInstrument()
        {
            Connected(ModuleType.SM130, module =>
            {
                var channel = (ChannelSM130)module.Channels[1];
                Assert.True(channel.SetGainInDb(3.5));
                Assert.True(channel.SetNoiseThreshold(250));
                Assert.True(channel.SetIndexOfRefraction(1.4705));
                // The console commands number channels from 1, so channel index 1 is queried as 2;
                // the replies must match the set values as text.
                Assert.Equal("3.5", module.SendConsoleCommand("#GET_CH_GAIN_DB 2"));
                Assert.Equal("250", module.SendConsoleCommand("#GET_CH_NOISE_THRESH 2"));
                Assert.Equal("1.4705", module.SendConsoleCommand("#GET_INDEX_OF_REFRACTION 2"));
            });
        }

        [Fact]
        public void SM130ChannelAfterChannel1GetsItsOwnLevels()
        {
            Scanning(ModuleType.SM130, (module, sensor, transducer) =>
            {
                Assert.True(((ChannelSM130)module.Channels[1]).SetGainInDb(6));
                Func<int, double[]> levels = c => module.Channels[c].Ports[0].SpectralPeaks.Select(p => p.Level).ToArray();
                // +6 dB doubles the height of channel 2's peaks over the stand-in's baseline of 50 AU
                Func<bool> ownLevels = () => levels(1).Length == 4 && levels(0).Select((l, k) => Math.Abs(50 + Math.Pow(10, 0.3) * (l - 50) - levels(1)[k])).All(d => d < 2);
                // Waits because the new gain only shows in levels scanned after it is set.
                WaitUntil(ownLevels, 10);
                Assert.True(ownLevels(), string.Join(" ", levels(0)) + " / " + string.Join(" ", levels(1)));
            });
        }

        [Fact]
        public void HyperionDetectionSettingIsKeptByTheInstrument()
        {
            Connected(ModuleType.Hyperion, module =>
            {
                var channel = (ChannelHyperion)module.Channels[3];
                // The setting id is confirmed among the module's available settings before it is
                // applied.
                Assert.Contains(((HyperionModule)module).AvailableChannelDetectionSettings, setting => setting.Id == 129);
                Assert.True(channel.SetDetectionSettingId(129));
                Assert.Equal("129", module.SendConsoleCommand("GetChannelDetectionSettingId 4"));
            });
        }

        [Fact]
        public void SM125FirmwareIsFetchedByTheInstrumentOverTftp()
        {
            var folder = NewFolder();
            var image = Path.Combine(folder, "sm125_v2.110.bin");
            // The bytes are i × 7 wrapped to 0 to 255 (i = 40 gives 24), and 1500 bytes span more
            // than one 512-byte TFTP block.
            var content = Enumerable.Range(0, 1500).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(image, content);
            Connected(ModuleType.SM125, module =>
            {
                module.UpdateFirmware(image);
                // The fixture stores the fetched image under its store directory, in an SM125
                // folder with the same file name; the content must match byte for byte.
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(mStandIn.StoreDirectory, "SM125", "sm125_v2.110.bin")));
                // After the upload the module is no longer connected.
                Assert.False(module.IsConnected);
            });
            // the stand-in writes its reboot line after the reply
            WaitUntil(() => mStandIn.Output.Any(line => line.Contains("SM125: reboot")), 5);
            // Asserts again after the wait so a timeout shows up as a failure.
            Assert.Contains(mStandIn.Output, line => line.Contains("SM125: reboot"));
        }

        [Theory]
        [InlineData(ModuleType.SM125)]
        [InlineData(ModuleType.Hyperion)]
        public void PeakWavelengthDataLogWritesEachPortsPeaks(ModuleType type)
        {
            Scanning(type, (module, sensor, transducer) =>
            {
                // One update is awaited before the log starts so the ports already hold peaks when
                // the log writes its header.
                WaitForPeakUpdates(module, 1);
                var lines = Logged(new PeakWavelengthDataLog("HH:mm:ss.fff") { FileName = "Peaks" + type }, () => WaitForPeakUpdates(module, 3));

                // The header names every enabled port, each as "# " followed by the port's text.
                Assert.Contains("Timestamp\t" + string.Join("\t", module.Ports.Where(p => p.Enabled).Select(p => "# " + p)), lines);
                // Data rows are told apart from header lines by a tab and a leading digit, which
                // the HH:mm:ss.fff timestamps supply.
                var rows = lines.Where(l => l.Contains('\t') && char.IsDigit(l[0])).Select(l => l.Split('\t')).ToList();
                Assert.True(rows.Count >= 3, string.Join("\n", lines));
                foreach (var row in rows)
                {
                    // peak counts of ports 1-4, then the peaks of port 1 (on the SM125 each with its level)
                    Assert.Equal(new[] { "3", "4", "3", "4" }, row.Skip(1).Take(4));
                    int columns = type == ModuleType.SM125 ? 2 : 1;
                    // The 14 columns are the 3 + 4 + 3 + 4 peaks of all four ports: 29 fields per
                    // row on the SM125 with levels, 19 on the Hyperion.
                    Assert.Equal(1 + 4 + 14 * columns, row.Length);
                    for (int k = 0; k < 3; k++)
                        Assert.InRange(double.Parse(row[5 + k * columns]), ModelPeak(0, k) - 0.07, ModelPeak(0, k) + 0.07);
                }
            });
        }

        [Fact]
        public void SpectralResponseDataLogWritesEachPortsSpectrum()
        {
            // A log started before the first spectrum leaves the wavelength details out.
            var modules = ModuleManager.GetInstance();
            foreach (var other in modules.Items.ToList())
                modules.RemoveItem(other);
            // This SM125 is never connected or scanned, so the log sees a module without any
            // spectrum.
            var unscanned = DortevikModuleBase.Create(ModuleType.SM125);
            modules.AddItem(unscanned);
            var header = Logged(new SpectralResponseDataLog("HH:mm:ss.fff") { FileName = "NoSpectra" }, () => { });
            modules.RemoveItem(unscanned);
            Assert.Contains(header, l => l.StartsWith("Culture: "));
            // The header still carries its Culture line, but no wavelength details without a
            // spectrum.
            Assert.DoesNotContain(header, l => l.StartsWith("Wavelength Start"));

            Scanning(ModuleType.SM125, (module, sensor, transducer) =>
            {
                WaitForPeakUpdates(module, 1);
                var lines = Logged(new SpectralResponseDataLog("HH:mm:ss.fff") { FileName = "Spectra" }, () => WaitForPeakUpdates(module, 3));

                var response = module.Channels[0].Ports[0].SpectralResponse;
                // a block per update: the timestamp line, then one line per enabled port (4), port 1 first
                Assert.Contains($"Wavelength Start (nm): {response.WavelengthStart:F5}", lines);
                // Spectrum lines are picked out by having one field per spectrum sample.
                var spectra = lines.Select(l => l.Split('\t')).Where(l => l.Length == response.ResponseData.Length).ToList();
                // At least two blocks of four ports must have been written.
                Assert.True(spectra.Count >= 4 * 2, "spectra " + spectra.Count);
                var levels = spectra[0].Select(double.Parse).ToArray();
                double top = response.WavelengthStart + Array.IndexOf(levels, levels.Max()) * response.WavelengthDelta;
                // The first spectrum line is port 1's, and its highest sample must lie at channel
                // 1's peak 0.
                Assert.InRange(top, ModelPeak(0, 0) - 0.07, ModelPeak(0, 0) + 0.07);
            });
        }

        [Fact]
        public void SensorDataLogWritesTransducerAndSensorValues()
        {
            Scanning(ModuleType.Hyperion, (module, sensor, transducer) =>
            {
                WaitForPeakUpdates(module, 1);
                var lines = Logged(new SensorDataLog("HH:mm:ss.fff") { FileName = "Sensors", SelectionType = TransducerSelectionType.All }, () => WaitForPeakUpdates(module, 3));

                Assert.Contains($"Timestamp\t{transducer.ID}\t{sensor.Alias}", lines);
                var rows = lines.Where(l => l.Contains('\t') && char.IsDigit(l[0])).Select(l => l.Split('\t')).ToList();
                Assert.True(rows.Count >= 3, string.Join("\n", lines));
                foreach (var row in rows)
                    Assert.InRange((double.Parse(row[2]) - ModelPeak(0, 1)) * 1000 - double.Parse(row[1]), -0.02, 0.02);
            });
        }

        [Fact]
        public void TriggeredSensorDataLogStartsWithThePreTriggerScans()
        {
            var transducers = TransducerManager.GetInstance();
            // The transducer manager is a singleton, so the count is set back to 1 in the finally
            // block.
            transducers.PreTriggerScanCount = 5;
            try
            {
                Scanning(ModuleType.Hyperion, (module, sensor, transducer) =>
                {
                    // The value stays within ±70 while scanning, well inside this band, so the log
                    // is not triggered yet.
                    transducer.SetAlarmLimits(-1000.0, 1000.0);
                    var log = new SensorDataLog("HH:mm:ss.fff")
                    {
                        FileName = "Triggered", SelectionType = TransducerSelectionType.All,
                        AcquistionType = AcquisitionType.Triggered, IncludePreTriggerData = true, AcquisitionDuration = new Duration(30, DurationType.Seconds)
                    };
                    log.TriggerTransducers.Add(transducer);
                    var before = new System.Collections.Generic.List<string>();
                    // Records each update's module timestamp in the F6 form in which the
                    // pre-trigger rows are compared.
                    EventHandler<ModuleEventArgs> keep = (s, e) => before.Add(module.TimeStamp.ToString("F6"));
                    var lines = Logged(log, () =>
                    {
                        transducers.TransducersUpdated += keep;
                        // Six updates before the trigger fill the five-scan history.
                        WaitForPeakUpdates(module, 6);
                        transducers.TransducersUpdated -= keep;
                        // the alarm band moves away from the value: the next update triggers the log
                        transducer.SetAlarmLimits(2000.0, 3000.0);
                        WaitForPeakUpdates(module, 3);
                    });

                    var rows = lines.Where(l => l.Contains('\t') && char.IsDigit(l[0])).Select(l => l.Split('\t')).ToList();
                    Assert.True(rows.Count >= 5, string.Join("\n", lines));
                    // the file begins with scans from before the trigger, oldest first
                    var preTrigger = rows.TakeWhile(r => before.Contains(r[0])).Select(r => r[0]).ToList();
                    Assert.True(preTrigger.Count >= 3, string.Join("\n", lines) + "\nbefore: " + string.Join(" ", before));
                    // Parsed as numbers, the pre-trigger timestamps must already be in ascending
                    // order.
                    Assert.Equal(preTrigger.OrderBy(t => double.Parse(t)), preTrigger);
                    // the pre-trigger scans, written from the history, with the sensor's wavelength beside the transducer
                    Assert.All(rows.Take(preTrigger.Count), row => Assert.InRange((double.Parse(row[2]) - ModelPeak(0, 1)) * 1000 - double.Parse(row[1]), -0.02, 0.02));
                });
            }
            finally
            {
                transducers.PreTriggerScanCount = 1;
            }
        }

        [Fact]
        public void SystemDatabaseLogArchivesSensorAndTransducerValues()
        {
            var folder = NewLogFolder();
            var archive = DataArchive.GetInstance();
            // The archive database is named "Archive" and placed in the new log folder.
            archive.SetDatabaseName("Archive", folder);
            Scanning(ModuleType.SM130, (module, sensor, transducer) =>
            {
                WaitForPeakUpdates(module, 1);
                var log = new SystemDatabaseLog();
                // A one-second interval lets two points be archived within the six-second wait.
                log.SetUpdateIntervalInSeconds(1);
                log.Start();
                // Archived series are looked up by the transducer's ID and by the sensor's Name,
                // not its Alias.
                WaitUntil(() => archive.GetSensorNames("").Contains(transducer.ID) && archive.GetSensor(sensor.Name).NumberOfPoints >= 2, 6);
                log.Stop();

                var archived = archive.GetSensor(sensor.Name);
                Assert.True(archived.NumberOfPoints >= 2);
                Assert.InRange(archived.MinimumValue, ModelPeak(0, 1) - 0.07, ModelPeak(0, 1) + 0.07);
                Assert.InRange(archived.MaximumValue, ModelPeak(0, 1) - 0.07, ModelPeak(0, 1) + 0.07);
                var shift = archive.GetSensor(transducer.ID);
                // ±70 is the 0.07 nm tolerance scaled by the transducer's factor of 1000.
                Assert.InRange(shift.MinimumValue, -70.0, 70.0);
            });
        }
    }
}
