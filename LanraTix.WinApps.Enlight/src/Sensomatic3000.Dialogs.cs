using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanraTix.DataLogging;
using LanraTix.Instrumentation.DataLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Import;
using LanraTix.Instrumentation.Module.Transducers;
using LanraTix.WinApps.Enlight.Controls;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window's menus that open the sensor, data-log and port dialogs and apply what they
    /// return.
    /// </summary>
    public partial class Sensomatic3000
    {
        #region Dialogs

        /// <summary>
        /// The filter uses the file dialog's "description|pattern" form.
        /// </summary>
        private const string mSensorTemplateFileFilter = "Sensor Templates (*.mst)|*.mst";

        /// <summary>
        /// The data logs' menu texts, in the logs' fixed order.
        /// </summary>
        private static readonly string[] mDataLogMenuTexts = { "&Responses", "&Peaks", "&Sensors", "&Triggered", "&Events" };

        /// <summary>
        /// Adds the Sensors, Logging and Instrument menus.
        /// </summary>
        private void AddDialogMenus(MenuStrip menuStrip)
        {
            ToolStripMenuItem sensorsMenuItem = new ToolStripMenuItem("&Sensors") { Name = "sensorsMenuItem" };
            // The editor is given a fresh transducer; the editor itself adds it to the manager.
            sensorsMenuItem.DropDownItems.Add(new ToolStripMenuItem("&New...", null, (sender, e) => EditTransducer(new Transducer())) { Name = "newSensorMenuItem" });
            ToolStripMenuItem editMenuItem = new ToolStripMenuItem("&Edit") { Name = "editSensorMenuItem" };
            // This placeholder gives Edit a drop-down to open, so DropDownOpening fires; the list
            // is rebuilt on each opening.
            editMenuItem.DropDownItems.Add(new ToolStripMenuItem());
            editMenuItem.DropDownOpening += EditSensorMenuItem_DropDownOpening;
            sensorsMenuItem.DropDownItems.Add(editMenuItem);
            sensorsMenuItem.DropDownItems.Add(new ToolStripMenuItem("From &Template...", null, SensorFromTemplateMenuItem_Click) { Name = "sensorFromTemplateMenuItem" });
            menuStrip.Items.Add(sensorsMenuItem);

            ToolStripMenuItem loggingMenuItem = new ToolStripMenuItem("&Logging") { Name = "loggingMenuItem" };
            for (int i = 0; i < mDataLogMenuTexts.Length; i++)
            {
                // Each lambda needs its own copy of the index. The for variable is shared across
                // iterations, so every lambda would otherwise see 5, which is past the last log.
                int index = i;
                ToolStripMenuItem dataLogMenuItem = new ToolStripMenuItem(mDataLogMenuTexts[i]) { Name = "dataLog" + i + "MenuItem" };
                // mDataLogs must hold the logs in the same order as mDataLogMenuTexts.
                dataLogMenuItem.DropDownItems.Add(new ToolStripMenuItem("&Settings...", null, (sender, e) => EditDataLog(mDataLogs[index])) { Name = "dataLog" + i + "SettingsMenuItem" });
                dataLogMenuItem.DropDownItems.Add(new ToolStripMenuItem("S&tart", null, (sender, e) => mDataLogs[index].Activate()) { Name = "dataLog" + i + "StartMenuItem" });
                dataLogMenuItem.DropDownItems.Add(new ToolStripMenuItem("St&op", null, (sender, e) => mDataLogs[index].Stop()) { Name = "dataLog" + i + "StopMenuItem" });
                loggingMenuItem.DropDownItems.Add(dataLogMenuItem);
            }
            menuStrip.Items.Add(loggingMenuItem);

            ToolStripMenuItem instrumentMenuItem = new ToolStripMenuItem("&Instrument") { Name = "instrumentMenuItem" };
            instrumentMenuItem.DropDownItems.Add(new ToolStripMenuItem("Select &Ports...", null, SelectPortsMenuItem_Click) { Name = "selectPortsMenuItem" });
            menuStrip.Items.Add(instrumentMenuItem);
        }

        /// <summary>
        /// Lists the transducers by ID, each opening its editor.
        /// </summary>
        private void EditSensorMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem editMenuItem = (ToolStripMenuItem)sender;
            // The list is rebuilt on each opening so it follows transducers added or removed since
            // the last one.
            editMenuItem.DropDownItems.Clear();
            foreach (Transducer transducer in TransducerManager.GetInstance().Items.ToArray())
            {
                Transducer item = transducer;
                editMenuItem.DropDownItems.Add(item.ID, null, (s, a) => EditTransducer(item));
            }
            // The disabled entry keeps the drop-down from being empty, so it still opens the next
            // time.
            if (editMenuItem.DropDownItems.Count == 0)
                editMenuItem.DropDownItems.Add(new ToolStripMenuItem("(none)") { Enabled = false });
        }

        /// <summary>
        /// The editor adds a new transducer to the transducer manager itself (Apply or OK).
        /// </summary>
        private void EditTransducer(Transducer transducer)
        {
            using (EditTransducerForm form = new EditTransducerForm(transducer, mTouchScreenEnabled))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    mConfiguration.SetStatus(true);
            }
        }

        private void SensorFromTemplateMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = mSensorTemplateFileFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ImportTransducers(dialog.FileName);
            }
        }

        /// <summary>
        /// Offers each template of the *.mst file in turn, until one is cancelled; the form adds
        /// the transducer it creates.
        /// </summary>
        internal void ImportTransducers(string templateFileName)
        {
            SensorTemplateCollection templates;
            using (StreamReader streamReader = new StreamReader(templateFileName))
                templates = (SensorTemplateCollection)new XmlSerializer(typeof(SensorTemplateCollection)).Deserialize(streamReader);
            foreach (SensorTemplate template in templates)
            {
                using (ImportTransducerForm form = new ImportTransducerForm(template, mTouchScreenEnabled))
                {
                    // Cancelling stops the remaining templates. Templates accepted before it stay
                    // added.
                    if (form.ShowDialog(this) != DialogResult.OK)
                        break;
                    mConfiguration.SetStatus(true);
                }
            }
        }

        /// <summary>
        /// The form only reads the log: what it returns is copied into the log here.
        /// </summary>
        private void EditDataLog(IDataLog dataLog)
        {
            using (EditDataLogForm form = new EditDataLogForm(dataLog, mTouchScreenEnabled))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // Dependent values are copied only when the chosen mode uses them; otherwise the
                // log keeps its previous values. For example, Unbound keeps the old TotalDuration.
                dataLog.DurationControl = form.DurationControl;
                if (form.DurationControl != DurationControl.Unbound)
                    dataLog.TotalDuration = form.TotalDuration;
                dataLog.StartType = form.StartType;
                dataLog.StartTime = form.StartTime;
                dataLog.AcquistionType = form.AcquisitionType;
                if (form.AcquisitionType != AcquisitionType.Continuous)
                    dataLog.AcquisitionDuration = form.AcquisitionDuration;
                if (form.AcquisitionType == AcquisitionType.Repeated)
                    dataLog.RepeatInterval = form.RepeatInterval;
                dataLog.ResetDurationOnPostTrigger = form.ResetDurationOnPostTrigger;
                dataLog.AutoReset = form.AutoReset;
                dataLog.FileSizeLimitType = form.FileSizeLimitType;
                if (form.FileSizeLimitType == FileLimitType.Size)
                    dataLog.MaximumFileSizeInKiloBytes = form.MaximumFileSizeInKiloBytes;
                if (form.FileSizeLimitType == FileLimitType.Time)
                    dataLog.MaximumFileTimeInMinutes = form.MaximumFileTimeInMinutes;
                dataLog.IncludePreTriggerData = form.IncludePreTriggerData;
                dataLog.OutputHeader = form.OutputHeader;
                dataLog.OutputLoggingDetails = form.OutputLoggingDetails;
                dataLog.ExcludeResetFiles = form.ExcludeResetFiles;
                dataLog.CloseFileOnAcquisitionComplete = form.CloseOnAcquistionComplete;

                // A log may be a module log, a sensor log or both. Each kind receives only its own
                // extra settings.
                IModuleDataLog moduleDataLog = dataLog as IModuleDataLog;
                if (moduleDataLog != null)
                {
                    moduleDataLog.OutputModuleConfiguration = form.OutputModuleConfiguration;
                    moduleDataLog.TimestampFormat = form.TimestampFormat;
                }
                ISensorDataLog sensorDataLog = dataLog as ISensorDataLog;
                if (sensorDataLog != null)
                {
                    sensorDataLog.SelectionType = form.SelectionType;
                    sensorDataLog.OutputFbgValues = form.OutputFbgValues;
                    sensorDataLog.TriggerOnWarning = form.TriggerOnWarning;
                    sensorDataLog.TriggerOnAlarm = form.TriggerOnAlarm;
                    sensorDataLog.TriggerOnSensorMissing = form.TriggerOnSensorMissing;
                    // The log's own collections are kept and refilled, so their contents become
                    // exactly the form's selection.
                    sensorDataLog.LoggedTransducers.Clear();
                    foreach (Transducer transducer in form.LoggedTransducers)
                        sensorDataLog.LoggedTransducers.Add(transducer);
                    sensorDataLog.TriggerTransducers.Clear();
                    foreach (Transducer transducer in form.TriggerTransducers)
                        sensorDataLog.TriggerTransducers.Add(transducer);
                    sensorDataLog.LoggedNames = form.LoggedNames;
                }
                mConfiguration.SetStatus(true);
            }
        }

        /// <summary>
        /// Each peak table shows one port of its channel: the first selected port of each channel
        /// is shown in that channel's table.
        /// </summary>
        private void SelectPortsMenuItem_Click(object sender, EventArgs e)
        {
            DortevikModuleBase module = mConfiguration.Module;
            using (SelectPortsForm form = new SelectPortsForm(module, module.Ports.First(), mTouchScreenEnabled))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // Only the first selected port of each channel is applied. Later ports of the same
                // channel are skipped.
                HashSet<Channel> shown = new HashSet<Channel>();
                foreach (Port port in form.SelectedPorts)
                {
                    Channel channel = module.Channels.First(c => c.Ports.Contains(port));
                    if (!shown.Add(channel))
                        continue;
                    // The combo box names are 1-based: ChannelIndex 0 is "channel1PortComboBox". A
                    // box that is missing or does not list the port is left as it is.
                    PortComboBox portComboBox = mSpectralPeakTable.Controls.Find("channel" + (channel.ChannelIndex + 1) + "PortComboBox", true).OfType<PortComboBox>().FirstOrDefault();
                    if (portComboBox != null && portComboBox.Items.Contains(port))
                        portComboBox.SelectedItem = port;
                }
            }
        }

        #endregion //Dialogs
    }
}
