using System;

using LanraTix.DataLogging;

namespace LanraTix.EventLogging
{
    /// <summary>
    /// Captures DORTEVIK events for periodic logging to disk (if enabled).
    /// </summary>
    public class DortevikEventDataLog : DataLogBase
    {
        #region Private Member Variables
        private IDortevikEventLog mDortevikEventLog;          // Log interface.
        private EventHandler<DortevikLoggingEventArgs> mDortevikEventAddedEventHandler;   // Event handler for adding DORTEVIK events.
        #endregion

        /// <summary>
        /// Supported constructor initializes the event data log.
        /// </summary>
        public DortevikEventDataLog()
            : base("Event")
        {
            mDortevikEventLog = DortevikEventLog.GetInstance();
            mDortevikEventAddedEventHandler = new EventHandler<DortevikLoggingEventArgs>(DortevikEventLog_EventAdded);
        }

        #region Overridden Methods
        /// <summary>
        /// Connects update event handlers for logging.
        /// </summary>
        protected override void ConnectUpdateEventHandlers()
        {
            base.ConnectUpdateEventHandlers();
            // This handler is attached once per connect, so a connect that is not paired with a
            // disconnect would write every event twice.
            mDortevikEventLog.EventAdded += mDortevikEventAddedEventHandler;
        }

        /// <summary>
        /// Disconnects update event handler for logging.
        /// </summary>
        protected override void DisconnectUpdateEventHandlers()
        {
            base.DisconnectUpdateEventHandlers();
            mDortevikEventLog.EventAdded -= mDortevikEventAddedEventHandler;
        }

        public override void Stop()
        {
            // The handler is detached before base.Stop so no event is written during or after
            // shutdown. A second removal is harmless.
            mDortevikEventLog.EventAdded -= mDortevikEventAddedEventHandler;
            base.Stop();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Event handler called by the dortevik event log when a new event is logged.
        /// </summary>
        void DortevikEventLog_EventAdded(object sender, DortevikLoggingEventArgs e)
        {
            // Events raised by this log are skipped, so writing a line cannot feed back into
            // itself.
            if (e.Item.Source != this)
            {
                OutputLine(e.Item.ToString());
            }
        }
        #endregion
    }
}
