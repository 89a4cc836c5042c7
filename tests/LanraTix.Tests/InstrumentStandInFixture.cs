using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>
    /// Runs one instrument stand-in (stubs/InstrumentStandIn, built beside the tests) for a test collection:
    /// starts it, waits for its "StandIn: ready" line, keeps its output and kills it on dispose. A subclass passes other
    /// arguments (e.g. "--offset 200") to its own base constructor.
    /// </summary>
    public class InstrumentStandInFixture : IDisposable
    {
        private readonly Process mProcess;
        private readonly List<string> mOutput = new List<string>();

        /// <summary>Where the stand-in stores the files the instruments receive.</summary>
        public readonly string StoreDirectory = Path.Combine(Path.GetTempPath(), "lanratix-standin-" + Guid.NewGuid().ToString("N"));

        public InstrumentStandInFixture() : this(string.Empty) { }

        protected InstrumentStandInFixture(string arguments)
        {
            // tests/LanraTix.Tests/bin/<Configuration>/ -> stubs/InstrumentStandIn/bin/<Configuration>/
            var testDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var exe = Path.Combine(testDirectory.Parent.Parent.Parent.Parent.FullName, "stubs", "InstrumentStandIn", "bin", testDirectory.Name, "InstrumentStandIn.exe");
            var ready = new ManualResetEventSlim();
            mProcess = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{exe}\" --store \"{StoreDirectory}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true } };
            DataReceivedEventHandler keep = (s, e) =>
            {
                if (e.Data == null)
                    return;
                lock (mOutput)
                    mOutput.Add(e.Data);
                if (e.Data.Contains("StandIn: ready"))
                    ready.Set();
            };
            mProcess.OutputDataReceived += keep;
            mProcess.ErrorDataReceived += keep;
            mProcess.Start();
            mProcess.BeginOutputReadLine();
            mProcess.BeginErrorReadLine();
            // a stand-in that cannot start (e.g. a port in use) ends at once
            var waited = Stopwatch.StartNew();
            while (!ready.Wait(100) && !mProcess.HasExited && waited.ElapsedMilliseconds < 20000)
            {
            }
            if (!ready.IsSet)
            {
                Thread.Sleep(200);
                Dispose();
                throw new InvalidOperationException("The instrument stand-in did not get ready: " + string.Join(Environment.NewLine, Output));
            }
        }

        /// <summary>The lines the stand-in wrote so far (what the instruments received).</summary>
        public string[] Output
        {
            get { lock (mOutput) return mOutput.ToArray(); }
        }

        public virtual void Dispose()
        {
            if (!mProcess.HasExited)
                mProcess.Kill();
            mProcess.WaitForExit(5000);
        }
    }

    /// <summary>An instrument stand-in of its own, with the arguments given (e.g. "--offset 400").</summary>
    public sealed class InstrumentStandIn : InstrumentStandInFixture
    {
        public InstrumentStandIn(string arguments) : base(arguments) { }
    }

    /// <summary>The tests that use the stand-in on its default ports; they share its one process and run alone.</summary>
    [CollectionDefinition("InstrumentStandIn", DisableParallelization = true)]
    public class InstrumentStandInCollection : ICollectionFixture<InstrumentStandInFixture> { }
}
