using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
using System.Threading;

using LanraTix.EventLogging;

namespace LanraTix.Messaging
{
    /// <summary>
    /// DortevikMessageManager calls registered message handlers to transmit email and FTP emailMessages.
    /// </summary>
    public sealed class DortevikMessageManager : DortevikLoggingBase, IDortevikMessageManager
    {
        #region Constants / Statics
        /// <summary>
        /// Created eagerly by the static constructor, so both default handlers are registered
        /// before first use.
        /// </summary>
        private static DortevikMessageManager sDortevikMessageManager;        // Singleton instance.
        #endregion

        #region Private Member Variables
        private Collection<IDortevikMessage> mNewMessages = new Collection<IDortevikMessage>();                  // Collection of new emailMessages to transmit.
        /// <summary>
        /// Keys are compared by reference, so the same message instance can be pending only once.
        /// Adding it again throws from Dictionary.Add.
        /// </summary>
        private Dictionary<IDortevikMessage, DateTime> mMessageDictionary = new Dictionary<IDortevikMessage, DateTime>();    // Collection of pending emailMessages (and creation times) to transmit.
        /// <summary>
        /// Keys are message types or interfaces. A lookup by concrete type caches an extra entry
        /// that points to the same handler.
        /// </summary>
        private Dictionary<Type, IDortevikMessageHandler> mHandlers = new Dictionary<Type, IDortevikMessageHandler>();            // A collection of registered emailMessages types.
        private object mMessageLock = new object();                                 // Thread-safety lock for pending emailMessages.
        private System.Timers.Timer mRetryTimer;                                    // Timer for retransmission of failed emailMessages.
        private double mDefaultRetryIntervalInMinutes = 15;                         // Default retry interval is 15 minutes.
        private double mDefaultMaxRetryDays = 7;                                    // Default maximum retry time is 7 days.
        private bool mTransmittingNewMessages;                                      // Thread busy flag for transmitting unsent emailMessages.
        #endregion

        #region Static Constructor
        /// <summary>
        /// <see cref="DortevikMessageManager"/>
        /// </summary>
        static DortevikMessageManager()
        {
            sDortevikMessageManager = new DortevikMessageManager();
        }
        #endregion

        #region Private Constructor
        /// <summary>
        /// Private constructor prevents user instantiation of this singleton class.
        /// Adds default e-mail and FTP emailMessages handler to the collection and initializes the retry timer.
        /// </summary>
        private DortevikMessageManager()
        {
            // Register the e-mail message handler (and make it the default); more message handlers can be added later.
            RegisterHandler(new DortevikEmailMessageHandler());
            // The FTP handler is registered with no host or credentials. Its sends fail validation
            // until those are set through GetRegisteredHandler.
            RegisterHandler(new DortevikFtpMessageHandler());

            // Initialize the 15-minute retry timer;
            mRetryTimer = new System.Timers.Timer(TimeSpan.FromMinutes(mDefaultRetryIntervalInMinutes).TotalMilliseconds);
            // The timer is one-shot. RetryTimer_Elapsed restarts it only while messages remain, so
            // retries stop by themselves once the queue empties.
            mRetryTimer.AutoReset = false;
            mRetryTimer.Elapsed += new ElapsedEventHandler(RetryTimer_Elapsed);
        }
        #endregion

        #region DortevikLoggingBase Abstract Implementation
        /// <summary>
        /// <see cref="DortevikLoggingBase.DortevikEventType"/>
        /// </summary>
        protected override DortevikEventType DortevikEventType
        {
            get { return DortevikEventType.Application; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the number of pending emailMessages waiting for transmission.
        /// </summary>
        public int PendingMessageCount
        {
            get 
            {
                // This count is read without mMessageLock, so it is only a snapshot while the
                // worker threads are running.
                return mMessageDictionary.Count + mNewMessages.Count; 
            } 
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a reference to the singleton.
        /// </summary>
        /// <returns></returns>
        public static DortevikMessageManager GetInstance()
        {
            return sDortevikMessageManager;
        }
        #endregion

        #region Public IDortevikMessageManager Implementation
        /// <summary>
        /// Returns the message handler registered with the manager for the specified message type.
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        private IDortevikMessageHandler GetRegisteredHandler(Type messageType)
        {
            IDortevikMessageHandler handler = null;
            // On a miss, the first registered interface the type implements wins, and the match is
            // cached under the concrete type. Dictionary order decides the winner if several
            // match.
            if (!mHandlers.TryGetValue(messageType, out handler))
            { 
                foreach (Type interfaceName in mHandlers.Keys)
                {
                    // The interface is matched by its full name string from Type.ToString.
                    if (messageType.GetInterface(interfaceName.ToString()) != null)
                    {
                        handler = mHandlers[interfaceName];
                        // This mutates mHandlers without any lock, and the lookup runs on the
                        // submit, transmit and retry threads.
                        mHandlers.Add(messageType, handler);
                        break;
                    }
                }
            }

            return handler as IDortevikMessageHandler;
        }

        /// <summary>
        /// Unregisters the specified message type from the hash table of registered emailMessages types.
        /// </summary>
        /// <param name="messageType"></param>
        private void UnregisterHandler(Type messageType)
        {
            // first get rid of derived interfaces, if any exist
            mHandlers.Remove(messageType);

            // unregister any message that is inherited from the specified messageType
            Collection<Type> unregisterCollection = new Collection<Type>();
            foreach(Type interfaceName in mHandlers.Keys)
            {
                // This removes cached entries for types that implement messageType. Without it,
                // old concrete-type mappings would keep pointing at a replaced handler.
                if (interfaceName.GetInterface(messageType.ToString()) != null)
                {
                    unregisterCollection.Add(interfaceName);
                }
            }
            foreach(Type entry in unregisterCollection)
            {
                mHandlers.Remove(entry);
            }
        }

        /// <summary>
        /// Sends the specified emailMessages. Returns true only if successful.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Send(IDortevikMessage message)
        {
            bool result = false;

            IDortevikMessageHandler messageHandler = GetRegisteredHandler(message.GetType());
            if (messageHandler != null)
            {
                result = messageHandler.Send(message);
            }
            else
            {
                LogDortevikEvent("No handler for emailMessage type: " + message.GetType().ToString(), DortevikEventSeverity.Alarm);
            }
            return result;
        }

        /// <summary>
        /// Send a new message to the DORTEVIK network, caching it for resubmission in 
        /// the case of network failure.
        /// </summary>
        /// <param name="message">The new message to transmit.</param>
        public void Submit(IDortevikMessage message)
        {
            // Unknown types are rejected here, before queuing, so a worker thread never meets a
            // message it cannot route.
            if ( GetRegisteredHandler(message.GetType()) != null )
            {
                lock (mMessageLock)
                {
                    mNewMessages.Add(message);
                    // Only one transmit thread runs at a time. A message added while it runs is
                    // picked up by its outer while loop or by a thread it starts before exiting.
                    if (mTransmittingNewMessages == false)
                    {
                        mTransmittingNewMessages = true;
                        new Thread(new ThreadStart(TransmitNewMessages)).Start();
                    }
                }
            }
            else
            {
                throw new DortevikException("No handler for emailMessage type: " + message.GetType().ToString());
            }
        }

        /// <summary>
        /// Resets the message manager by clearing the retransmission queue.
        /// </summary>
        public void Reset()
        {
            // This waits for the transmit thread to drain new messages. Only the retry queue is
            // cleared, and the flag is read without the lock.
            while (mTransmittingNewMessages)
            {
                System.Threading.Thread.Sleep(100);
            }

            lock (mMessageLock)
            {
                mMessageDictionary.Clear();
            }
        }

        /// <summary>
        /// Registers a handler that will be responsible for sending emailMessages of the specified message type.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterHandler(IDortevikMessageHandler handler)
        {
            if (handler != null)
            {
                // Unregistering first drops cached concrete-type mappings for the old handler of
                // this type.
                UnregisterHandler(handler.RegisteredDortevikMessageType);
                mHandlers[handler.RegisteredDortevikMessageType] = handler;
            }
        }

        /// <summary>
        /// Returns a reference to a registered message handler.
        /// </summary>
        /// <returns></returns>
        public IDortevikMessageHandler GetRegisteredHandler<TMessage>() where TMessage : IDortevikMessage
        {
            return GetRegisteredHandler(typeof(TMessage));
        }

        /// <summary>
        /// Unregisters a specified message handler.
        /// </summary>
        public void UnregisterHandler<TMessage>() where TMessage : IDortevikMessage
        {
            UnregisterHandler(typeof(TMessage));
        }

        /// <summary>
        /// Returns the specific DORTEVIK message type for the TMessage instance.
        /// </summary>
        /// <typeparam name="TMessage"></typeparam>
        /// <returns></returns>
        public TMessage CreateMessage<TMessage>() where TMessage : IDortevikMessage
        {
            IDortevikMessageHandler messageHandler = GetRegisteredHandler(typeof(TMessage));
            // Returns default(TMessage), which is null, when no handler matches.
            return (TMessage)(messageHandler != null ? messageHandler.CreateMessage() : null);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Thread-safe timer event handler makes repeat attempts to transmit pending emailMessages.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RetryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "Message Retry Thread";
            }
            Thread.CurrentThread.IsBackground = true;

            // Create a copy of all the pending emailMessages.
            Collection<IDortevikMessage> messageCollection = new Collection<IDortevikMessage>();
            lock (mMessageLock)
            {
                // The keys are copied under the lock so that Send, which can block on network I/O,
                // runs without holding it.
                foreach (IDortevikMessage message in mMessageDictionary.Keys)
                {
                    messageCollection.Add(message);
                }
            }

            // Attempt to transmit each of the emailMessages.
            foreach (IDortevikMessage message in messageCollection)
            {
                bool result = Send(message);
                lock (mMessageLock)
                {
                    // If the emailMessages was sent, or if the emailMessages is older than the deadline, 
                    // remove the emailMessages from the collection.
                    if (result || ((mMessageDictionary.ContainsKey(message) &&
                        DateTime.Now.Subtract(mMessageDictionary[message]).TotalDays > mDefaultMaxRetryDays)))
                    {
                        mMessageDictionary.Remove(message);
                        if (result == false)
                        {
                            if (message is IDortevikEmailMessage)
                            {
                                LogDortevikEvent(
                                    String.Format("The e-mail errorMessage with the following subject " +
                                        "failed to transmit after {0} day(s): {1}", mDefaultMaxRetryDays,
                                        ((IDortevikEmailMessage)message).Subject), DortevikEventSeverity.Alarm);
                            }
                            else if (message is IDortevikFtpMessage)
                            {
                                LogDortevikEvent(
                                    String.Format("The FTP of the file '{0}' " +
                                        "failed to transmit after {1} day(s).",
                                        ((IDortevikFtpMessage)message).FileName,
                                        mDefaultMaxRetryDays), DortevikEventSeverity.Alarm);
                            }
                        }
                    }
                }
            }

            // Restart the timer if there are any remaining pending emailMessages.
            if (mMessageDictionary.Count > 0)
            {
                // Count is read outside the lock. A message queued by TransmitNewMessages after
                // this check is still covered, because that code starts the timer when it is
                // disabled.
                mRetryTimer.Start();
            }
        }

        /// <summary>
        /// Transmit new (unsent) emailMessages in a separate thread.
        /// </summary>
        private void TransmitNewMessages()
        {
            Thread.CurrentThread.Name = "Transmit New Messages Thread";
            Thread.CurrentThread.IsBackground = true;

            // mNewMessages items are read and removed here under mMessageLock, as Submit adds to
            // it under the lock; Send runs without holding it.
            while (mNewMessages.Count > 0)
            {
                // Transmit each of the pending emailMessages.
                for (int i = mNewMessages.Count - 1; i >= 0; i--)
                {
                    IDortevikMessage message;
                    lock (mMessageLock)
                    {
                        message = mNewMessages[i];
                    }
                    bool sent = false;
                    try
                    {
                        sent = Send(message);
                    }
                    catch (Exception ex)
                    {
                        LogDortevikEvent("Failed to transmit emailMessage: " + DortevikException.GetAllMessages(ex), DortevikEventSeverity.Alarm);
                    }
                    // Cache all failed transmissions for a later retry.
                    if (sent == false)
                    {
                        lock (mMessageLock)
                        {
                            // The retry clock starts at the first failure. A message that fails
                            // for more than 7 days is dropped by the retry handler.
                            if (mMessageDictionary.ContainsKey(message) == false)
                            {
                                mMessageDictionary.Add(message, DateTime.Now);
                            }

                            // Start the retransmit timer if necessary.
                            if (mRetryTimer.Enabled == false)
                            {
                                mRetryTimer.Start();
                            }
                        }
                    }
                    lock (mMessageLock)
                    {
                        mNewMessages.RemoveAt(i);
                    }
                }        
            }

            // The flag is cleared under the same lock Submit uses, so a Submit either sees the
            // flag still set, or finds it cleared and starts a new thread.
            lock (mMessageLock)
            {
                if (mNewMessages.Count > 0)
                {
                    new Thread(new ThreadStart(TransmitNewMessages)).Start();
                }
                else
                {
                    // Clear the thread busy flag.
                    mTransmittingNewMessages = false;
                }
            }

        }
        #endregion
    }
}
