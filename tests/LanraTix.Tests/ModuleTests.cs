using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Hyperion;
using LanraTix.Instrumentation.Module.Module.Hyperion;
using LanraTix.Instrumentation.Module.SM125;
using LanraTix.Instrumentation.Module.SM130;
using LanraTix.Instrumentation.Module.Sensor;
using LanraTix.Instrumentation.Module.Transducers;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>Part 003: the three module types against the instrument stand-in: connect, scan, settings, maintenance, data logs.</summary>
    [Collection("InstrumentStandIn")]
    public class ModuleTests
    {
        private readonly InstrumentStandInFixture mStandIn;

        public ModuleTests(InstrumentStandInFixture standIn)
        {
            mStandIn = standIn;
        }

        #region Helpers

        /// <summary>The stand-in's model peak k of a channel at switch position 0 (1515 nm + 15 nm k + 2.5 nm channel index), drifting by 0.05 nm.</summary>
        private static double ModelPeak(int channelIndex, int peak)
        {
            return 1515.0 + 15.0 * peak + 2.5 * channelIndex;
        }

        private static int DefaultPort(ModuleType type)
        {
            return type == ModuleType.SM125 ? SM125Module.DefaultPort : type == ModuleType.SM130 ? SM130Module.DefaultPort : HyperionModule.DefaultPort;
        }

        /// <summary>A module of the type, pointed at the stand-in on 127.0.0.1, with an FBG sensor on port 1's second model peak.</summary>
        private static DortevikModuleBase NewModule(ModuleType type, out FiberBraggGratingSensor sensor)
        {
            var module = DortevikModuleBase.Create(type);
            module.ScanEnabled = false;
            module.SetConnection(IPAddress.Loopback, DefaultPort(type), 5);
            var port = module.Channels[0].Ports[0];
            sensor = new FiberBraggGratingSensor("Strain", "F" + (int)type, null, ModelPeak(0, 1), ModelPeak(0, 1) - 1.0, ModelPeak(0, 1) + 1.0, port);
            return module;
        }

        private static void WaitUntil(Func<bool> condition, int seconds)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition() && stopwatch.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(50);
        }

        #endregion

        [Theory]
        [InlineData(ModuleType.SM125)]
        [InlineData(ModuleType.SM130)]
        [InlineData(ModuleType.Hyperion)]
        public void ScanDeliversTheStandInsPeaksToPortsSensorsAndTransducers(ModuleType type)
        {
            FiberBraggGratingSensor sensor;
            var module = NewModule(type, out sensor);
            foreach (var channel in module.Channels.Take(2))
                channel.Ports[0].AcquireSpectralResponse = channel.Ports[0].AcquireSpectralPeaks = true;
            // sensors and transducers belong to the manager's first module: this one
            var modules = ModuleManager.GetInstance();
            foreach (var other in modules.Items.ToList())
                modules.RemoveItem(other);
            modules.AddItem(module);
            var transducer = new Transducer { ID = "Shift" + (int)type, Expression = $"({sensor.Alias} - {ModelPeak(0, 1)}) * 1000" };
            TransducerManager.GetInstance().AddItem(transducer);
            int peakEvents = 0, levelEvents = 0;
            module.PeakWavelengthsUpdated += (s, e) => peakEvents++;
            module.AmplitudeLevelsUpdated += (s, e) => levelEvents++;
            try
            {
                Assert.Equal(ModuleConnectResult.ConnectionEstablished, module.Connect(5000));
                module.StartScan();
                WaitUntil(() => peakEvents > 2 && levelEvents > 2 && module.Channels[1].Ports[0].SpectralResponse != null, 10);
                Assert.True(module.StopScan(5000));

                Assert.True(peakEvents > 2, "peak updates " + peakEvents);
                Assert.True(levelEvents > 2, "level updates " + levelEvents);
                for (int channelIndex = 0; channelIndex < 2; channelIndex++)
                {
                    var port = module.Channels[channelIndex].Ports[0];
                    // 3 model peaks on channel 1, 4 on channel 2
                    var expected = Enumerable.Range(0, 3 + channelIndex).Select(k => ModelPeak(channelIndex, k)).ToArray();
                    var peaks = port.PeakWavelengths.Take(port.DetectedPeakWavelengthCount).ToArray();
                    Assert.Equal(expected.Length, peaks.Length);
                    for (int k = 0; k < expected.Length; k++)
                        Assert.InRange(peaks[k], expected[k] - 0.07, expected[k] + 0.07);
                    Assert.Equal(expected.Length, port.SpectralPeaks.Count);
                    Assert.InRange(port.SpectralPeaks[1].Wavelength, expected[1] - 0.07, expected[1] + 0.07);
                    // the SM130's spectrum runs over module counts, the others' over nanometers
                    Func<double, double> x = w => module is SM130Module ? ((SM130Module)module).GetModuleCountFromWavelength(w) : w;
                    var response = port.SpectralResponse;
                    double top = response.WavelengthStart + Array.IndexOf(response.ResponseData, response.ResponseData.Max()) * response.WavelengthDelta;
                    Assert.Contains(expected, w => Math.Abs(top - x(w)) < x(w + 0.1) - x(w));
                }
                Assert.InRange(sensor.Wavelength.Value, ModelPeak(0, 1) - 0.07, ModelPeak(0, 1) + 0.07);
                Assert.True(transducer.HasValue, transducer.ExpressionStatus + " " + transducer.ExpressionIsValid);
                Assert.Equal((sensor.Wavelength.Value - ModelPeak(0, 1)) * 1000, transducer.Current.Value, 3);
            }
            finally
            {
                module.StopScan(5000);
                TransducerManager.GetInstance().RemoveItem(transducer);
                modules.RemoveItem(module);
            }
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

        [Fact]
        public void SM125PortEnableIsKeptByTheInstrument()
        {
            Connected(ModuleType.SM125, module =>
            {
                module.Channels[2].Ports[0].Enabled = false;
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
                Assert.True(channel.SetIndexOfRefraction(1.4682));
                Assert.Equal("3.5", module.SendConsoleCommand("#GET_CH_GAIN_DB 2"));
                Assert.Equal("250", module.SendConsoleCommand("#GET_CH_NOISE_THRESH 2"));
                Assert.Equal("1.4682", module.SendConsoleCommand("#GET_INDEX_OF_REFRACTION 2"));
            });
        }

        [Fact]
        public void HyperionDetectionSettingIsKeptByTheInstrument()
        {
            Connected(ModuleType.Hyperion, module =>
            {
                var channel = (ChannelHyperion)module.Channels[3];
                Assert.Contains(((HyperionModule)module).AvailableChannelDetectionSettings, setting => setting.Id == 129);
                Assert.True(channel.SetDetectionSettingId(129));
                Assert.Equal("129", module.SendConsoleCommand("GetChannelDetectionSettingId 4"));
            });
        }

        [Fact]
        public void SM125FirmwareIsFetchedByTheInstrumentOverTftp()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lanratix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var image = Path.Combine(folder, "sm125_v2.110.bin");
            var content = Enumerable.Range(0, 1500).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(image, content);
            Connected(ModuleType.SM125, module =>
            {
                module.UpdateFirmware(image);
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(mStandIn.StoreDirectory, "SM125", "sm125_v2.110.bin")));
                Assert.False(module.IsConnected);
            });
            Assert.Contains(mStandIn.Output, line => line.Contains("SM125: reboot"));
        }
    }
}
