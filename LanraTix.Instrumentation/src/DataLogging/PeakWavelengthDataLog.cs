/*
 * Writes one tab-separated row of tracked peak data each time the module reports new peak
 * wavelengths, thinned by the save interval. PreStart takes a snapshot of the module's enabled
 * ports; the header columns and every row are built from that snapshot, and each port's Enabled
 * flag is checked again at write time. A row holds the timestamp, then the tracked peak count of
 * each port, then the peaks of each port in the same order. Update errors are logged as alarms and
 * that row is dropped, so logging continues.
 */
namespace LanraTix.Instrumentation.DataLogging
{
    using LanraTix;
    using LanraTix.Instrumentation.Module;
    using System;
    using System.Collections.ObjectModel;
    using System.Text;

    public class PeakWavelengthDataLog : ModuleDataLogBase
    {
        private long mUpdateCount;
        private EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs> mPeakWavelengthsUpdatedEventHandler;
        private Collection<Port> mPorts;

        public PeakWavelengthDataLog(string fullTimestampFormat)
            : base("Peak Wavelength", fullTimestampFormat)
        {
            this.mPeakWavelengthsUpdatedEventHandler = new EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs>(this.Module_PeakWavelengthsUpdated);
            this.mPorts = new Collection<Port>();
        }

        protected override string Header
        {
            get
            {
                StringBuilder builder = new StringBuilder(base.Header);
                if (this.TimestampFormat != TimestampFormat.None)
                {
                    // A log without timestamps has no time column, so only port columns are named.
                    builder.Append((this.TimestampFormat == TimestampFormat.Delta) ? "Time (sec)\t" : "Timestamp\t");
                }
                // Only one column per port is named here, although rows hold a count column per
                // port followed by a variable number of peak columns.
                foreach (Port port in this.mPorts)
                {
                    if (port.Enabled)
                    {
                        builder.Append(string.Format("# {0}\t", port.ToString()));
                    }
                }
                // Drops the tab after the last column name.
                builder.Remove(builder.Length - 1, 1);
                return builder.ToString();
            }
        }

        public override LoggedDataType LoggedDataType
        {
            get
            {
                return LoggedDataType.PeakWavelength;
            }
        }

        public Collection<Port> Ports
        {
            get
            {
                return this.mPorts;
            }
        }

        protected override void ConnectUpdateEventHandlers()
        {
            base.ConnectUpdateEventHandlers();
            // The same stored delegate is reused so that the later -= removes exactly the handler
            // that was added.
            this.Module.PeakWavelengthsUpdated += this.mPeakWavelengthsUpdatedEventHandler;
        }

        protected override void DisconnectUpdateEventHandlers()
        {
            base.DisconnectUpdateEventHandlers();
            this.Module.PeakWavelengthsUpdated -= this.mPeakWavelengthsUpdatedEventHandler;
        }

        protected override void PreStart()
        {
            base.PreStart();
            this.mPorts.Clear();
            foreach (Port port in this.Module.Ports)
            {
                if (port.Enabled)
                {
                    this.mPorts.Add(port);
                }
            }
            this.mUpdateCount = 0L;
        }

        protected void Update()
        {
            try
            {
                if (base.IsLogging)
                {
                    // Example on SM130 with ports A and B tracking 2 and 1 peaks: timestamp, 2, 1,
                    // A1, A2, B1, all tab-separated. On SM125 each peak adds a wavelength and a
                    // level, so port A alone gives four values.
                    StringBuilder builder = new StringBuilder(base.GetTimestamp(this.Module.TimeStamp));
                    foreach (Port port in this.mPorts)
                    {
                        if (port.Enabled)
                        {
                            builder.AppendFormat("{0}\t", port.TrackedPeakWavelengthCount);
                        }
                    }
                    foreach (Port port in this.mPorts)
                    {
                        if (port.Enabled)
                        {
                            // Each peak gives two columns on SM125 (wavelength and level) but one
                            // on SM130 and Hyperion.
                            for (int i = 0; i < port.TrackedPeakWavelengthCount; i++)
                            {
                                switch (this.Module.ModuleType)
                                {
                                    case ModuleType.SM125:
                                        builder.AppendFormat("{0}\t{1}\t", port.SpectralPeaks[i].Wavelength.ToString("F5"), port.SpectralPeaks[i].Level.ToString("F2"));
                                        break;

                                    case ModuleType.SM130:
                                    case ModuleType.Hyperion:
                                        builder.AppendFormat("{0}\t", port.PeakWavelengths[i].ToString("F5"));
                                        break;

                                    default:
                                        // Caught below and reported as an alarm, so no partial row
                                        // is written.
                                        throw new Exception("Module Type not defined in Peak Wavelength Datalogger Update.");
                                }
                            }
                        }
                    }
                    // Removes the tab left by the last value, or by the timestamp when no port is
                    // enabled.
                    if ((builder.Length > 0) && (builder[builder.Length - 1] == '\t'))
                    {
                        builder.Remove(builder.Length - 1, 1);
                    }
                    base.OutputLine(builder.ToString());
                }
            }
            catch (Exception exception)
            {
                base.LogDortevikEvent(string.Format("Peak wavelength data logging failed to update: {0}", DortevikException.GetAllMessages(exception)), LanraTix.EventLogging.DortevikEventSeverity.Alarm);
            }
        }

        public override void Stop()
        {
            // The handler is detached from the current module here as well as in
            // DisconnectUpdateEventHandlers, before the base stop runs.
            this.Module.PeakWavelengthsUpdated -= this.mPeakWavelengthsUpdatedEventHandler;
            base.Stop();
        }

        private void Module_PeakWavelengthsUpdated(object sender, LanraTix.Instrumentation.Module.ModuleEventArgs e)
        {
            // Every event is counted, but a row is written only when the count before increment is
            // a multiple of SaveInterval. With interval 3, events 1, 4 and 7 (counts 0, 3 and 6)
            // are written, and the first event after PreStart is always written.
            if (this.mUpdateCount++ % base.SaveInterval == 0)
            {
                this.Update();
            }
        }
    }
}
