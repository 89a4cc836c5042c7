using System;
using System.Windows.Forms;
using LanraTix.EventLogging;
using LanraTix.Notification;

namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// The main window: it lists the event log's entries, newest first, as they are added.
    /// </summary>
    public partial class Sensomatic3000 : Form
    {
        #region Fields

        private readonly ListView mEventListView = new ListView();
        private readonly DortevikEventLog mEventLog = DortevikEventLog.GetInstance();

        #endregion //Fields

        #region Constructors

        public Sensomatic3000()
        {
            Text = "ENLIGHT";
            Width = 800;
            Height = 600;
            mEventListView.Dock = DockStyle.Fill;
            mEventListView.View = View.Details;
            mEventListView.FullRowSelect = true;
            mEventListView.Columns.Add("Time", 160);
            mEventListView.Columns.Add("Severity", 90);
            mEventListView.Columns.Add("Source", 90);
            mEventListView.Columns.Add("Description", 440);
            Controls.Add(mEventListView);
            foreach (IDortevikEvent dortevikEvent in mEventLog.GetEvents())
                AddEventItem(dortevikEvent);
            mEventLog.EventAdded += EventLog_EventAdded;
            StartServices();
            mEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Information, "ENLIGHT started", DateTime.Now);
            StartCommandInterface();
            StartHost();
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
            notificationService.EventFilter = dortevikEvent => true;
            notificationService.MessageFilter = message => { };
        }

        #endregion //Public Methods

        #region Event Handlers

        private void EventLog_EventAdded(object sender, DortevikLoggingEventArgs e)
        {
            if (!IsHandleCreated)
                AddEventItem(e.Item);
            else
                BeginInvoke(new Action<IDortevikEvent>(AddEventItem), e.Item);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            mEventLog.EventAdded -= EventLog_EventAdded;
            StopHost();
            base.OnFormClosed(e);
        }

        #endregion //Event Handlers

        #region Private Methods

        private void AddEventItem(IDortevikEvent dortevikEvent)
        {
            mEventListView.Items.Insert(0, new ListViewItem(new[] {
                dortevikEvent.DateAndTimeLogged.ToString("G"), dortevikEvent.Severity.ToString(),
                dortevikEvent.Type.ToString(), dortevikEvent.Description }));
        }

        #endregion //Private Methods
    }
}
