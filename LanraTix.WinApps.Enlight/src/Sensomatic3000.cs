/*
 * Builds the main window's menus and tabs, subscribes to the event log, starts the notification
 * service, the command interface and the host, registers five data logs and then loads a
 * configuration, either from a file or a new one from the host's module defaults. Loading a
 * configuration first unloads the current one, ties the module's update events to one coalesced
 * refresh on the UI thread and loads each part in turn. Saving copies each live part back into the
 * configuration before the file is written. mConfiguration is the shared state most methods read;
 * handlers that may run off the UI thread copy it to a local first, and mModuleUpdatePending
 * passes a flag from the module's threads to the UI thread. Closing asks to save in OnFormClosing,
 * stops the host in OnFormClosed and unhooks everything in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LanraTix.DataArchiving;
using LanraTix.DataLogging;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.DataLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Notification;
using LanraTix.WinApps.Enlight.Controls;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window: the instrument's peaks and channel settings, the sensors' image monitor and
    /// charts, the data archive and the event log, each on its tab. It builds the suite's parts in
    /// the order the configuration needs them, opens and saves the configuration files and lists
    /// the event log's entries, newest first, filtered by the configuration's DisplayAlarm settings.
    /// </summary>
    public partial class Sensomatic3000 : Form
    {
        #region Fields

        /// <summary>
        /// One filter entry, shared by the Open and Save As dialogs, so both offer only *.dortevik
        /// files.
        /// </summary>
        private const string mConfigurationFileFilter = "ENLIGHT Configuration (*.dortevik)|*.dortevik";

        // Taken from the host once it is started.
        private bool mTouchScreenEnabled;

        /// <summary>
        /// Filled by ListEventItems and AddEventItem; both lock on this object, since entries can
        /// arrive on logging threads before the window has a handle.
        /// </summary>
        private readonly ListView mEventListView = new ListView();
        /// <summary>
        /// Subscribed to in the constructor and unsubscribed in Dispose.
        /// </summary>
        private readonly DortevikEventLog mEventLog = DortevikEventLog.GetInstance();
        private readonly TabControl mTabControl = new TabControl();
        private readonly ToolStripMenuItem mSaveMenuItem = new ToolStripMenuItem("&Save");
        private readonly SpectralPeakTable mSpectralPeakTable = new SpectralPeakTable();
        /// <summary>
        /// One display for each possible channel; LoadConfiguration picks the display by the
        /// channel's ChannelIndex, so each index must be below Channel.MaxChannelCount.
        /// </summary>
        private readonly PeakWavelengthCountDisplay[] mPeakWavelengthCountDisplays = new PeakWavelengthCountDisplay[Channel.MaxChannelCount];
        private readonly FlowLayoutPanel mChannelControlPanel = new FlowLayoutPanel();
        private readonly TransducerImageMonitor mTransducerImageMonitor = new TransducerImageMonitor();
        /// <summary>
        /// Four charts, laid out two by two in CreateViews; ApplySettings pairs them by index with
        /// the four visibility flags A to D, so the length has to stay four.
        /// </summary>
        private readonly TransducerWaveformChart[] mTransducerWaveformCharts = new TransducerWaveformChart[4];
        private readonly DataArchiveGraph mDataArchiveGraph = new DataArchiveGraph();
        /// <summary>
        /// Filled once in the constructor in the order Configuration expects, registered with
        /// DataLogManager there and removed from it in Dispose.
        /// </summary>
        private readonly IDataLog[] mDataLogs;
        /// <summary>
        /// Created in the constructor, started with the configuration's settings in ApplySettings
        /// and stopped in Dispose.
        /// </summary>
        private readonly SystemDatabaseLog mSystemDatabaseLog;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so its handler may touch the image monitor
        /// directly.
        /// </summary>
        private readonly System.Windows.Forms.Timer mIndicatorTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Null until the first load, and again between UnloadConfiguration and the next load.
        /// </summary>
        private Configuration mConfiguration;
        /// <summary>
        /// Null while the configuration has never been saved: the title then reads "New
        /// Configuration" and Save goes to Save As.
        /// </summary>
        private string mConfigurationFileName;
        /// <summary>
        /// Either 0 or 1: set by Module_Updated with Interlocked.Exchange and cleared by
        /// UpdatePeakViews, so at most one refresh is queued at a time.
        /// </summary>
        private int mModuleUpdatePending;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Starts with a new configuration for the default module type.
        /// </summary>
        public Sensomatic3000()
            : this(null)
        {
        }

        /// <summary>
        /// Starts with the configuration in the given *.dortevik file, or with a new one for the
        /// default module type when the name is null or the file can't be read.
        /// </summary>
        public Sensomatic3000(string configurationFileName)
        {
            // KeyPreview lets the form see key events before the focused control does.
            Text = "ENLIGHT";
            Width = 1024;
            Height = 768;
            KeyPreview = true;
            mEventListView.Name = "eventListView";
            mEventListView.Dock = DockStyle.Fill;
            mEventListView.View = View.Details;
            mEventListView.FullRowSelect = true;
            mEventListView.Columns.Add("Time", 160);
            mEventListView.Columns.Add("Severity", 90);
            mEventListView.Columns.Add("Source", 90);
            mEventListView.Columns.Add("Description", 440);
            CreateViews();
            // Subscribing before the start event is logged lets that event reach the list; with no
            // handle yet it is added on the calling thread.
            mEventLog.EventAdded += EventLog_EventAdded;
            StartServices();
            mEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Information, "ENLIGHT started", DateTime.Now);
            StartCommandInterface();
            StartHost();
            // mEnlightHost exists only after StartHost, so the touch-screen flag and the timestamp
            // format are read after it.
            mTouchScreenEnabled = mEnlightHost.VirtualKeyboardEnabledByDefault;
            string fullTimestampFormat = mEnlightHost.FullTimestampFormat;

            // Configuration reads and writes the logs by position: response, peaks, sensors,
            // triggered sensors, events.
            mDataLogs = new IDataLog[] { new SpectralResponseDataLog(fullTimestampFormat), new PeakWavelengthDataLog(fullTimestampFormat),
                                         new SensorDataLog(fullTimestampFormat), new SensorDataLog(fullTimestampFormat), new DortevikEventDataLog() };
            // Each log joins the DataLogManager singleton; Dispose removes the same instances.
            foreach (IDataLog dataLog in mDataLogs)
                DataLogManager.GetInstance().AddItem(dataLog);
            // Not started here; ApplySettings starts it once a configuration supplies its interval
            // and truncate limit.
            mSystemDatabaseLog = new SystemDatabaseLog();
            // Changes the module manager reports while a configuration is loading are cleared
            // again by the SetStatus(false) at the end of LoadConfiguration.
            ModuleManager.GetInstance().ConfigurationChanged += ModuleManager_ConfigurationChanged;

            // A new configuration's module takes the host's module settings.
            if (configurationFileName == null || !LoadConfiguration(configurationFileName))
            {
                // Reached both when no file name is given and when the file fails to load, after
                // its error box has been shown.
                Configuration configuration = Configuration.Create(mEnlightHost.DefaultModuleType, Channel.MaxChannelCount, MuxLevel.OneToOne);
                configuration.ModuleConfiguration.IPAddress = mEnlightHost.DefaultModuleIPAddress;
                configuration.ModuleConfiguration.Port = mEnlightHost.DefaultModulePort;
                configuration.ModuleConfiguration.TimeoutInSeconds = mEnlightHost.DefaultModuleTimeoutInSeconds;
                // A null file name keeps the title at "New Configuration" and sends the first Save
                // to Save As.
                LoadConfiguration(configuration, null);
            }
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Hands the event notification service its filters: it collects every logged event (each
        /// subscription picks its severities) and sends its messages as they are made. The message
        /// manager registers its e-mail and FTP handlers itself.
        /// </summary>
        public static void StartServices()
        {
            DortevikEventNotificationService notificationService = DortevikEventNotificationService.GetInstance();
            // The event filter accepts every event, so choosing severities is left to each
            // subscription.
            notificationService.EventFilter = dortevikEvent => true;
            // An empty action: nothing is done with a message at this step.
            notificationService.MessageFilter = message => { };
        }

        #endregion //Public Methods

        #region Internal Methods

        /// <summary>
        /// Opens a *.dortevik file and makes it the current configuration. A file that can't be
        /// read is reported and the current configuration stays; returns false then.
        /// </summary>
        internal bool LoadConfiguration(string configurationFileName)
        {
            Configuration configuration;
            try
            {
                // The reader is disposed as soon as parsing ends, so the file is closed before the
                // configuration is applied.
                using (StreamReader streamReader = new StreamReader(configurationFileName))
                    configuration = Configuration.Load(streamReader);
            }
            catch (Exception x)
            {
                // Any exception from opening or parsing lands here; the error is both shown and
                // logged as an Alarm event naming the file.
                MessageBox.Show("Open failed: " + DortevikException.GetAllMessages(x));
                mEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Alarm,
                    string.Format("Opening '{0}' failed: {1}", configurationFileName, DortevikException.GetAllMessages(x)), DateTime.Now);
                return false;
            }
            // Reached only after a successful parse, which is why a bad file leaves the current
            // configuration in place.
            LoadConfiguration(configuration, configurationFileName);
            return true;
        }

        /// <summary>
        /// Saves the current configuration in the order its parts are read back, and with
        /// updateCurrentConfigurationFileName makes the file the current one.
        /// </summary>
        internal bool SaveConfiguration(string configurationFileName, bool updateCurrentConfigurationFileName)
        {
            // Each Save call copies a live part's state into the configuration object; the file
            // gets only what these calls put there.
            mConfiguration.SaveTransducerManager();
            mConfiguration.SaveTransducers();
            mConfiguration.SaveDataLogs();
            mConfiguration.SaveEventNotificationConfiguration();
            mConfiguration.SaveEmailServerConfiguration();
            mConfiguration.SaveFtpConfiguration();
            mConfiguration.SaveSoundAlarmManagerConfiguration();
            mConfiguration.SaveCommandInterface();
            // The image monitor and charts belong to the window, so they are passed in rather than
            // read by the configuration.
            mConfiguration.SaveTransducerIndicators(mTransducerImageMonitor);
            mConfiguration.SaveTransducerWaveformCharts(mTransducerWaveformCharts);
            // The writer replaces any existing file; if writing throws, the exception reaches the
            // caller before the status is cleared, so the title keeps its star.
            using (StreamWriter streamWriter = new StreamWriter(configurationFileName))
                mConfiguration.Save(streamWriter);
            // With false the file is written as a copy while the title and later Saves keep the
            // current name.
            if (updateCurrentConfigurationFileName)
                mConfigurationFileName = configurationFileName;
            // Clears HasChanged so UpdateTitle drops the trailing " *".
            mConfiguration.SetStatus(false);
            UpdateTitle();
            // The only return; failures surface as exceptions instead of false.
            return true;
        }

        #endregion //Internal Methods

        #region Event Handlers

        private void EventLog_EventAdded(object sender, DortevikLoggingEventArgs e)
        {
            // Before the handle exists BeginInvoke can't be used, so the item is added on the
            // logging thread under the list's lock; afterwards it is queued to the UI thread
            // without making the logger wait.
            if (!IsHandleCreated)
                AddEventItem(e.Item);
            else
                BeginInvoke(new Action<IDortevikEvent>(AddEventItem), e.Item);
        }

        /// <summary>
        /// Module updates come on the module's threads, many a second: one refresh of the peak
        /// views at a time is queued on the UI thread.
        /// </summary>
        private void Module_Updated(object sender, ModuleEventArgs e)
        {
            // Exchange sets the flag and returns its old value, so only the caller that found 0
            // queues a refresh. Three updates before the UI thread runs: the first sees 0 and
            // queues, the next two see 1 and queue nothing. Updates before the handle exists are
            // dropped and leave the flag at 0.
            if (IsHandleCreated && Interlocked.Exchange(ref mModuleUpdatePending, 1) == 0)
                BeginInvoke(new UpdateDelegate(UpdatePeakViews));
        }

        /// <summary>
        /// A module, channel or port setting changed: the configuration has changed.
        /// </summary>
        private void ModuleManager_ConfigurationChanged(object sender, EventArgs e)
        {
            // Read once into a local so the null check and the call see the same object even if
            // the field changes meanwhile.
            Configuration configuration = mConfiguration;
            if (configuration != null)
                configuration.SetStatus(true);
        }

        private void Configuration_StatusChanged(object sender, EventArgs e)
        {
            // The status may change off the UI thread; the title is then updated through
            // BeginInvoke.
            if (InvokeRequired)
                BeginInvoke(new ConfigurationStatusChangedDelegate(UpdateTitle));
            else
                UpdateTitle();
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = mConfigurationFileFilter, InitialDirectory = DefaultPathConfiguration })
            {
                // The save question is asked only after a file is chosen, and Cancel there keeps
                // the current configuration.
                if (dialog.ShowDialog(this) == DialogResult.OK && AskToSaveChanges())
                    LoadConfiguration(dialog.FileName);
            }
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            // A configuration that was never saved has no name yet, so Save behaves as Save As.
            if (mConfigurationFileName == null)
                SaveAsMenuItem_Click(sender, e);
            else
                SaveConfiguration(mConfigurationFileName, true);
        }

        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            // Makes sure the dialog's initial folder exists; an existing folder is left as it is.
            Directory.CreateDirectory(DefaultPathConfiguration);
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = mConfigurationFileFilter, InitialDirectory = DefaultPathConfiguration })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveConfiguration(dialog.FileName, true);
            }
        }

        private void DataArchiveGraph_SaveRequested(object sender, EventArgs e)
        {
            // Same as Save As, for the data folder.
            Directory.CreateDirectory(DefaultPathData);
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text (*.txt)|*.txt", InitialDirectory = DefaultPathData })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(dialog.FileName, mDataArchiveGraph.ExportToStringBuilder(false).ToString());
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Runs only once closing can no longer be cancelled, so the host's quit actions happen
            // just when the window really closes.
            StopHost();
            base.OnFormClosed(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only the operator's own close asks to save; closes for other reasons, such as
            // Windows shutting down, don't ask.
            if (e.CloseReason == CloseReason.UserClosing && !AskToSaveChanges())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The window's module and data logs leave their managers with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // UnloadConfiguration sets mConfiguration to null, so a second Dispose(true) skips
            // this block, as does a window that never loaded a configuration.
            if (disposing && mConfiguration != null)
            {
                // Handlers are removed first so no event reaches a window that is being torn down.
                mEventLog.EventAdded -= EventLog_EventAdded;
                ModuleManager.GetInstance().ConfigurationChanged -= ModuleManager_ConfigurationChanged;
                mIndicatorTimer.Stop();
                mSystemDatabaseLog.Stop();
                UnloadConfiguration();
                foreach (IDataLog dataLog in mDataLogs)
                    DataLogManager.GetInstance().RemoveItem(dataLog);
            }
            base.Dispose(disposing);
        }

        #endregion //Event Handlers

        #region Private Methods

        private void CreateViews()
        {
            MenuStrip menuStrip = new MenuStrip();
            ToolStripMenuItem fileMenuItem = new ToolStripMenuItem("&File");
            fileMenuItem.DropDownItems.Add("&Open...", null, OpenMenuItem_Click);
            mSaveMenuItem.Click += SaveMenuItem_Click;
            fileMenuItem.DropDownItems.Add(mSaveMenuItem);
            fileMenuItem.DropDownItems.Add("Save &As...", null, SaveAsMenuItem_Click);
            fileMenuItem.DropDownItems.Add("E&xit", null, (sender, e) => Close());
            menuStrip.Items.Add(fileMenuItem);
            // Menus appear in the order File, the dialog menus, then Host and Tools.
            AddDialogMenus(menuStrip);
            AddToolMenus(menuStrip);

            // The module views get their module when it is added to the module manager, so they
            // are made first.
            FlowLayoutPanel instrumentPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            instrumentPanel.Controls.Add(mSpectralPeakTable);
            FlowLayoutPanel countPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            // The array starts with nulls; each display is created, stored and placed in one step.
            for (int i = 0; i < mPeakWavelengthCountDisplays.Length; i++)
                countPanel.Controls.Add(mPeakWavelengthCountDisplays[i] = new PeakWavelengthCountDisplay());
            instrumentPanel.Controls.Add(countPanel);
            mChannelControlPanel.AutoSize = true;
            // The channel control panel starts a new row below the table and counts.
            instrumentPanel.SetFlowBreak(countPanel, true);
            instrumentPanel.Controls.Add(mChannelControlPanel);

            // Two rows and two columns at 50 percent each give the four charts equal cells.
            TableLayoutPanel chartPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            for (int i = 0; i < 2; i++)
            {
                chartPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                chartPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            }
            for (int i = 0; i < mTransducerWaveformCharts.Length; i++)
                chartPanel.Controls.Add(mTransducerWaveformCharts[i] = new TransducerWaveformChart { Dock = DockStyle.Fill });
            // The monitor is added to its tab after the chart panel, so it docks first and takes
            // the top 360 pixels while the charts fill the rest.
            mTransducerImageMonitor.Dock = DockStyle.Top;
            mTransducerImageMonitor.Height = 360;
            mDataArchiveGraph.Dock = DockStyle.Fill;
            mDataArchiveGraph.SaveRequested += DataArchiveGraph_SaveRequested;
            // Both clipboard handlers use the same text export as the save to file.
            mDataArchiveGraph.CopyDataToClipboardRequested += (sender, e) => Clipboard.SetText(mDataArchiveGraph.ExportToStringBuilder(false).ToString());
            mDataArchiveGraph.CopyImageToClipboardRequested += (sender, e) => Clipboard.SetImage(mDataArchiveGraph.Image);

            mTabControl.Dock = DockStyle.Fill;
            AddTab("Instrument", instrumentPanel);
            AddTab("Sensors", chartPanel, mTransducerImageMonitor);
            AddTab("Archive", mDataArchiveGraph);
            AddTab("Events", mEventListView);
            // The menu strip is added last, so it docks first along the top and the tab control
            // fills the space below it.
            Controls.Add(mTabControl);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;

            // 250 ms refreshes the transducer indicators four times a second.
            mIndicatorTimer.Interval = 250;
            mIndicatorTimer.Tick += (sender, e) => mTransducerImageMonitor.UpdateTransducerIndicators();
            mIndicatorTimer.Start();
        }

        private void AddTab(string text, params Control[] controls)
        {
            // The tab's name matches its caption so a tab can be found by its text.
            TabPage tabPage = new TabPage(text) { Name = text };
            tabPage.Controls.AddRange(controls);
            mTabControl.TabPages.Add(tabPage);
        }

        /// <summary>
        /// Makes the configuration the current one: its module joins the module manager and the
        /// views, then the transducers, data logs, messaging, notification, sound alarms,
        /// indicators, the settings only the window reads and last the command interface are
        /// loaded. The module is connected when the configuration says so.
        /// </summary>
        private void LoadConfiguration(Configuration configuration, string configurationFileName)
        {
            // The old module leaves the views and the module manager before the new one joins; on
            // the first load nothing is unloaded.
            UnloadConfiguration();
            mConfiguration = configuration;
            mConfigurationFileName = configurationFileName;

            DortevikModuleBase module = configuration.Module;
            // Both update events go to the same coalescing handler.
            module.PeakWavelengthsUpdated += Module_Updated;
            module.AmplitudeLevelsUpdated += Module_Updated;
            ModuleManager.GetInstance().AddItem(module);
            foreach (Channel channel in module.Channels)
            {
                // Each channel gets its own control panel entry and feeds the count display at its
                // index.
                mChannelControlPanel.Controls.Add(ChannelControlBase.Create(channel));
                mPeakWavelengthCountDisplays[channel.ChannelIndex].SetChannel(channel);
            }

            configuration.LoadTransducerManager();
            configuration.LoadTransducers();
            configuration.LoadDataLogs();
            configuration.LoadEmailServerConfiguration();
            configuration.LoadFtpServerConfiguration();
            configuration.LoadEventNotificationConfiguration();
            // Without sound alarm support on the host, the configuration's sound alarm settings
            // are not loaded.
            if (mEnlightHost.SoundAlarmSupported)
                configuration.LoadSoundAlarmManagerConfiguration();
            configuration.LoadTransducerIndicators(mTransducerImageMonitor);
            ApplySettings(configuration);
            try
            {
                // Loaded last; only a SocketException, such as a port already in use, is caught:
                // it is logged as a Warning naming the port and the load goes on.
                configuration.LoadCommandInterface();
            }
            catch (SocketException ex)
            {
                mEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning,
                    string.Format("The command interface could not listen on port {0}: {1}", configuration.CommandInterfaceConfiguration.Port, ex.Message), DateTime.Now);
            }
            // Clearing the status after every part is loaded keeps loading itself from marking the
            // configuration as changed; subscribing after it means the reset does not trigger the
            // title handler.
            configuration.SetStatus(false);
            configuration.StatusChanged += Configuration_StatusChanged;

            // Every module control, channel control, the image monitor and the four charts get the
            // input-device setting; each must derive from UserControlBase or the cast throws.
            foreach (UserControlBase control in ModuleControls().Cast<UserControlBase>().Concat(mChannelControlPanel.Controls.Cast<UserControlBase>())
                                                .Concat(new UserControlBase[] { mTransducerImageMonitor }).Concat(mTransducerWaveformCharts))
                control.ConfigureForInputDevice(mTouchScreenEnabled);
            foreach (ModuleUserControlBase control in ModuleControls())
                control.Start();
            if (configuration.ModuleConfiguration.IsConnected)
                ThreadPool.QueueUserWorkItem(state => module.Connect(module.TimeoutInSeconds * 1000));

            // Relisting applies the new configuration's display filters to the log's existing
            // entries.
            ListEventItems();
            UpdateTitle();
        }

        /// <summary>
        /// Takes the current configuration's module out of the views and the module manager.
        /// </summary>
        private void UnloadConfiguration()
        {
            // Nothing is loaded yet on the first call.
            if (mConfiguration == null)
                return;
            DortevikModuleBase module = mConfiguration.Module;
            // Unhooked before the controls stop so no new refresh is queued for the outgoing
            // module.
            mConfiguration.StatusChanged -= Configuration_StatusChanged;
            module.PeakWavelengthsUpdated -= Module_Updated;
            module.AmplitudeLevelsUpdated -= Module_Updated;
            foreach (ModuleUserControlBase control in ModuleControls())
                control.Stop();
            // A scan is stopped only on a connected module, waiting up to 1000 ms.
            if (module.IsConnected)
                module.StopScan(1000);
            ModuleManager.GetInstance().RemoveItem(module);
            // Disposing a control removes it from its parent's collection, so the controls are
            // copied to an array before the loop.
            foreach (Control control in mChannelControlPanel.Controls.Cast<Control>().ToArray())
                control.Dispose();
            // Null tells UpdatePeakViews, AddEventItem and Dispose that there is no configuration.
            mConfiguration = null;
        }

        /// <summary>
        /// The settings no part reads itself: the charts, the data archive and its system log, the
        /// spectra's average count, the peak-detection panel and the monitor's image.
        /// </summary>
        private void ApplySettings(Configuration configuration)
        {
            // The flags are ordered A to D to match chart indices 0 to 3.
            bool[] chartVisible = { configuration.TransducerWaveformChartAVisible, configuration.TransducerWaveformChartBVisible,
                                    configuration.TransducerWaveformChartCVisible, configuration.TransducerWaveformChartDVisible };
            for (int i = 0; i < mTransducerWaveformCharts.Length; i++)
            {
                TransducerWaveformChart chart = mTransducerWaveformCharts[i];
                // A chart with no matching entry keeps its current settings but still gets its
                // visibility; with two entries, charts 2 and 3 keep theirs.
                if (i < configuration.TransducerWaveformChartConfigurations.Length)
                {
                    TransducerWaveformChartConfiguration chartConfiguration = configuration.TransducerWaveformChartConfigurations[i];
                    chart.SelectedMeasurementType = chartConfiguration.SelectedMeasurementType;
                    chart.SelectedTransducerNames = chartConfiguration.SelectedTransducerNames;
                    chart.XHistoryCount = chartConfiguration.XHistoryCount;
                    chart.UpdateInterval = chartConfiguration.UpdateInterval;
                    chart.ShowLimits = chartConfiguration.ShowLimits;
                }
                chart.Visible = chartVisible[i];
            }

            // The archive singleton takes the configuration's database name.
            DataArchive.GetInstance().SetDatabaseName(configuration.DataArchiveDatabaseName);
            mSystemDatabaseLog.SetUpdateIntervalInSeconds(configuration.DataArchiveUpdateIntervalInSeconds);
            mSystemDatabaseLog.SetTruncateLimitInGigabytes(configuration.DataArchiveTruncateLimitInGigabytes);
            // Started again on every load, with this configuration's interval and truncate limit.
            mSystemDatabaseLog.Start();

            // Every port of the module gets the same average count.
            foreach (Port port in configuration.Module.Ports)
                port.SpectralAverageCount = configuration.SpectralResponseAverageCount;
            mChannelControlPanel.Visible = configuration.ShowPeakDetectParameters;
            mTransducerImageMonitor.SetImage(configuration.TransducerImageMonitorImageBytes, configuration.TransducerImageMonitorFileName);
        }

        private ModuleUserControlBase[] ModuleControls()
        {
            // A new array on each call: the peak table, the archive graph, then one count display
            // per possible channel.
            return new ModuleUserControlBase[] { mSpectralPeakTable, mDataArchiveGraph }.Concat(mPeakWavelengthCountDisplays).ToArray();
        }

        /// <summary>
        /// Refreshes the peak table and the peak counts unless the module is busy updating them.
        /// </summary>
        private void UpdatePeakViews()
        {
            // The flag is cleared before refreshing, so an update arriving during the refresh
            // queues another one instead of being lost.
            Interlocked.Exchange(ref mModuleUpdatePending, 0);
            // Waits at most 1 ms for the module's lock; if it is held the refresh is skipped, and
            // the next module update queues another.
            if (mConfiguration == null || !Monitor.TryEnter(mConfiguration.Module, 1))
                return;
            try
            {
                mSpectralPeakTable.UpdateAll();
                foreach (PeakWavelengthCountDisplay display in mPeakWavelengthCountDisplays)
                    display.UpdatePeakWavelengthCounts();
            }
            finally
            {
                Monitor.Exit(mConfiguration.Module);
            }
        }

        /// <summary>
        /// A changed configuration asks to be saved; false when the operator cancels.
        /// </summary>
        private bool AskToSaveChanges()
        {
            // With nothing changed, the caller may go on at once.
            if (mConfiguration == null || !mConfiguration.HasChanged)
                return true;
            DialogResult result = MessageBox.Show(this, "The configuration has changed. Do you want to save it?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes saves through the Save menu path; No goes on without saving, and only Cancel
            // returns false.
            if (result == DialogResult.Yes)
                SaveMenuItem_Click(this, EventArgs.Empty);
            return result != DialogResult.Cancel;
        }

        private void UpdateTitle()
        {
            // For example, a changed configuration saved as rig.dortevik reads "ENLIGHT -
            // rig.dortevik *"; a new, unchanged one reads "ENLIGHT - New Configuration".
            Text = string.Format("ENLIGHT - {0}{1}", mConfigurationFileName == null ? "New Configuration" : Path.GetFileName(mConfigurationFileName),
                                 (mConfiguration != null && mConfiguration.HasChanged) ? " *" : string.Empty);
        }

        /// <summary>
        /// Before the window has a handle, events come in on the threads that log them: the list
        /// is changed by one thread at a time.
        /// </summary>
        private void ListEventItems()
        {
            // The same lock AddEventItem takes; C# locks are reentrant, so its inner lock on this
            // thread does not block.
            lock (mEventListView)
            {
                // Suppresses repainting while the list is rebuilt; each entry is inserted at the
                // top, so the last one GetEvents returns ends up first.
                mEventListView.BeginUpdate();
                mEventListView.Items.Clear();
                foreach (IDortevikEvent dortevikEvent in mEventLog.GetEvents())
                    AddEventItem(dortevikEvent);
                mEventListView.EndUpdate();
            }
        }

        /// <summary>
        /// Lists the entry when the configuration displays both its severity and its source.
        /// </summary>
        private void AddEventItem(IDortevikEvent dortevikEvent)
        {
            // Read once into a local; with no configuration every entry is listed. A severity
            // other than Information or Warning uses the Alarm flag, and a type other than
            // Instrument or Sensor uses the Application flag. A Warning from a Sensor is listed
            // only when both DisplayAlarmSeverityWarning and DisplayAlarmSourceSensor are set.
            Configuration c = mConfiguration;
            if (c != null && !(((dortevikEvent.Severity == DortevikEventSeverity.Information) ? c.DisplayAlarmSeverityInformation :
                                (dortevikEvent.Severity == DortevikEventSeverity.Warning) ? c.DisplayAlarmSeverityWarning : c.DisplayAlarmSeverityAlarm)
                               && ((dortevikEvent.Type == DortevikEventType.Instrument) ? c.DisplayAlarmSourceInstrument :
                                (dortevikEvent.Type == DortevikEventType.Sensor) ? c.DisplayAlarmSourceSensor : c.DisplayAlarmSourceApplication)))
                return;
            // Inserted at index 0 so the newest entry is on top; "G" formats the time as short
            // date and long time in the current culture.
            lock (mEventListView)
                mEventListView.Items.Insert(0, new ListViewItem(new[] {
                    dortevikEvent.DateAndTimeLogged.ToString("G"), dortevikEvent.Severity.ToString(),
                    dortevikEvent.Type.ToString(), dortevikEvent.Description }));
        }

        #endregion //Private Methods
    }
}
