/*
 * Writes the full spectral response of each captured port whenever the module reports new
 * amplitude levels, thinned by the save interval. PreStart takes a snapshot of the enabled ports,
 * and the header adds wavelength grid details taken from the first of them. Because
 * LinefeedAfterTimeStamp is true, each record is the timestamp on its own line followed by one
 * line of tab-separated levels per captured port. Update errors are logged as alarms and that
 * record is dropped.
 */
namespace LanraTix.Instrumentation.DataLogging
{
    using LanraTix;
    using LanraTix.Instrumentation.Module;
    using System;
    using System.Collections.ObjectModel;
    using System.Text;

    public class SpectralResponseDataLog : ModuleDataLogBase
    {
        private long mUpdateCount;
        private EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs> mAmplitudeLevelsUpdatedEventHandler;
        private Collection<Port> mPorts;

        public SpectralResponseDataLog(string fullTimestampFormat)
            : base("Spectral Response", fullTimestampFormat)
        {
            this.mAmplitudeLevelsUpdatedEventHandler = new EventHandler<LanraTix.Instrumentation.Module.ModuleEventArgs>(this.Module_AmplitudeLevelsUpdated);
            this.mPorts = new Collection<Port>();
        }

        protected override string Header
        {
            get
            {
                StringBuilder builder = new StringBuilder(base.Header);
                if (base.OutputLoggingDetails && (this.mPorts.Count > 0) && (this.mPorts[0].SpectralResponse != null))
                {
                    // Start, delta and point count come from the first captured port only, so all
                    // ports are assumed to share one wavelength grid. With no enabled port, or no
                    // response yet, these details are left out.
                    builder.AppendFormat("Wavelength Start (nm): {0}\r\n", this.mPorts[0].SpectralResponse.WavelengthStart.ToString("F5"));
                    builder.AppendFormat("Wavelength Delta (nm): {0:F4}\r\n", this.mPorts[0].SpectralResponse.WavelengthDelta);
                    builder.AppendFormat("Number of Points: {0}\r\n", this.mPorts[0].SpectralResponse.ResponseData.Length);
                    builder.AppendLine();
                }
                return builder.ToString();
            }
        }

        protected override bool LinefeedAfterTimeStamp
        {
            get
            {
                // Makes GetTimestamp end the timestamp with a line break, so the timestamp heads
                // the record instead of starting a data line.
                return true;
            }
        }

        public override LoggedDataType LoggedDataType
        {
            get
            {
                return LoggedDataType.SpectralResponse;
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
            // Uses the stored delegate so that Stop and DisconnectUpdateEventHandlers remove this
            // exact handler.
            this.Module.AmplitudeLevelsUpdated += this.mAmplitudeLevelsUpdatedEventHandler;
        }

        protected override void DisconnectUpdateEventHandlers()
        {
            base.DisconnectUpdateEventHandlers();
            this.Module.AmplitudeLevelsUpdated -= this.mAmplitudeLevelsUpdatedEventHandler;
        }

        protected override void PreStart()
        {
            base.PreStart();
            this.mPorts.Clear();
            // Only ports enabled at this moment are kept; ports enabled later are not logged until
            // the next start.
            foreach (Port port in this.Module.Ports)
            {
                if (port.Enabled)
                {
                    this.mPorts.Add(port);
                }
            }
            // Restarting the count makes the first event after start always write a record.
            this.mUpdateCount = 0L;
        }

        protected void Update()
        {
            try
            {
                if (base.IsLogging)
                {
                    StringBuilder builder = new StringBuilder(base.GetTimestamp(this.Module.TimeStamp));
                    // Each captured port gives one line even when it is disabled or has no
                    // response, so the line order in a record matches the snapshot order. Example:
                    // two ports of 3 points give the timestamp line, then two lines of three
                    // levels at two decimals.
                    foreach (Port port in this.mPorts)
                    {
                        if (port.Enabled && (port.SpectralResponse != null))
                        {
                            foreach (double level in port.SpectralResponse.ResponseData)
                            {
                                builder.AppendFormat("{0}\t", level.ToString("F2"));
                            }
                        }
                        // Drops the trailing tab of the builder; after an empty port there is no
                        // tab, so nothing is removed.
                        if ((builder.Length > 0) && (builder[builder.Length - 1] == '\t'))
                        {
                            builder.Remove(builder.Length - 1, 1);
                        }
                        builder.AppendLine();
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
            // Unhooked from the current module ahead of the base stop.
            this.Module.AmplitudeLevelsUpdated -= this.mAmplitudeLevelsUpdatedEventHandler;
            base.Stop();
        }

        private void Module_AmplitudeLevelsUpdated(object sender, LanraTix.Instrumentation.Module.ModuleEventArgs e)
        {
            // Same thinning as the peak log: with SaveInterval 2, events 1, 3 and 5 write a
            // record, counting from the reset done in PreStart.
            if (this.mUpdateCount++ % base.SaveInterval == 0)
            {
                this.Update();
            }
        }
    }
}
