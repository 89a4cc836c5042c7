/*
 * Relays TCP traffic between clients on an external endpoint and a module endpoint. Start stores
 * both endpoints, sets mActive and launches a background accept thread. For each client that
 * thread opens a fresh connection to the module and starts two background relay threads, one for
 * each direction. ReceiveClientData closes both sockets and drops the pair from the shared list
 * when its side ends. Stop clears mActive, which ends the accept loop, and closes every tracked
 * client socket under the same lock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.ObjectModel;
using LanraTix.EventLogging;

namespace LanraTix.Instrumentation.HostEnvironment
{
    public class PassThroughManager
        : DortevikLoggingBase
    {
        /// <summary>
        /// Events logged by this class are tagged as application events.
        /// </summary>
        protected override DortevikEventType DortevikEventType
        {
            get { return DortevikEventType.Application; }
        }

        /// <summary>
        /// Used both as the sleep between accept polls and as the timeout passed to
        /// NetworkStream.Close during shutdown.
        /// </summary>
        private const int mDefaultPollingIntervalInMilliseconds = 200;
        /// <summary>
        /// Each relay thread has its own buffer of this size, so a larger burst crosses in several
        /// reads and writes.
        /// </summary>
        private const int mDefaultDataSize = 8192;

        private TcpListener mTcpListener;
        /// <summary>
        /// Shared by the accept thread, the relay threads and Stop; each add and remove holds
        /// mPassThroughConnectionsLock.
        /// </summary>
        private Collection<PassThroughConnection> mPassThroughConnections;
        private readonly object mPassThroughConnectionsLock = new object();

        private IPEndPoint mModuleIPEndPoint;
        private IPEndPoint mExternalIPEndPoint;

        private Thread mReceiveConnectionThread;

        /// <summary>
        /// Set by Start before the accept thread starts and cleared by Stop; the accept loop checks
        /// it on every pass.
        /// </summary>
        private bool mActive;
        public bool Active
        {
            get { return mActive; }
        }

        private void ReceiveConnections()
        {
            // Setup Array of incomming tcpclient
            mPassThroughConnections = new Collection<PassThroughConnection>();
            // On a restart any previous listener is stopped and a new one is created for the
            // current external endpoint.
            if (mTcpListener != null)
                mTcpListener.Stop();
            mTcpListener = new TcpListener(mExternalIPEndPoint);
            mTcpListener.Start();
            
            // After Stop clears mActive, the loop exits within about one polling interval, because
            // Pending does not block.
            while (mActive)
            {
                // Pending is polled rather than blocking in AcceptTcpClient, so the loop can
                // recheck mActive.
                if (this.mTcpListener.Pending())
                {
                    // If the module connect fails, the accepted client is not added; both sockets
                    // are closed and the error is swallowed so the accept loop keeps running.
                    TcpClient clientTcpClient = null;
                    TcpClient moduleTcpClient = null;
                    try
                    {
                        clientTcpClient = mTcpListener.AcceptTcpClient();
                        moduleTcpClient = new TcpClient();
                        moduleTcpClient.Connect(mModuleIPEndPoint);

                        // The pair is tracked only after both sockets are connected.
                        PassThroughConnection newPassThroughConnection = new PassThroughConnection(clientTcpClient, moduleTcpClient);
                        lock (mPassThroughConnectionsLock)
                            mPassThroughConnections.Add(newPassThroughConnection);

                        // Create threads that relay data in each direction

                        Thread receiveClientThreadLocal = new Thread(ReceiveClientData);
                        receiveClientThreadLocal.Name = "Receive Client Pass-Through Data";
                        receiveClientThreadLocal.IsBackground = true;
                        // The connection is passed as the thread start argument; each relay thread
                        // reads from one side and writes to the other.
                        receiveClientThreadLocal.Start(newPassThroughConnection);

                        Thread sendClientThreadLocal = new Thread(SendClientData);
                        sendClientThreadLocal.Name = "Send Client Pass-ThroughData";
                        sendClientThreadLocal.IsBackground = true;
                        sendClientThreadLocal.Start(newPassThroughConnection);
                    }
                    catch (Exception)
                    {
                        if (clientTcpClient != null)
                            clientTcpClient.Close();
                        if (moduleTcpClient != null)
                            moduleTcpClient.Close();
                    }
                }
                else
                {
                    Thread.Sleep(mDefaultPollingIntervalInMilliseconds);
                }
            }
            mTcpListener.Stop();
        }

        /// <summary>
        /// Relays client-to-module data and owns cleanup of the pair. Once the client closes or
        /// either stream fails, it closes both sockets and removes the connection from the list.
        /// </summary>
        private void ReceiveClientData(Object parameter)
        {
            byte[] bytes = new byte[mDefaultDataSize];
            int numberOfBytes;

            PassThroughConnection passThroughConnection = (PassThroughConnection)parameter;
            NetworkStream clientNetworkStream = passThroughConnection.ClientTcpClient.GetStream();
            NetworkStream moduleNetworkStream = passThroughConnection.ModuleTcpClient.GetStream();

            while (true)
            {
                try
                {
                    // Read blocks until data arrives; a return of 0 means the client closed its
                    // side, which ends the relay.
                    numberOfBytes = clientNetworkStream.Read(bytes, 0, mDefaultDataSize);
                    if (numberOfBytes != 0)
                        moduleNetworkStream.Write(bytes, 0, numberOfBytes);
                    else
                        break;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged as alarms, including one raised when Stop closes the
                    // client socket while this Read is blocked.
                    LogDortevikEvent("Ethernet pass-through error: " + DortevikException.GetAllMessages(ex), DortevikEventSeverity.Alarm);
                    break;
                }
            }
            if (passThroughConnection.ModuleTcpClient.Connected)
            {
                // Closing with a 200 ms timeout gives pending module-bound data time to be sent
                // before the socket goes away.
                passThroughConnection.ModuleTcpClient.GetStream().Close(mDefaultPollingIntervalInMilliseconds);
            }
            // Taken under the lock so removal cannot interleave with Stop walking the list; if
            // Stop already removed the entry, Remove returns false.
            lock (mPassThroughConnectionsLock)
            {
                passThroughConnection.ModuleTcpClient.Close();
                passThroughConnection.ClientTcpClient.Close();
                mPassThroughConnections.Remove(passThroughConnection);
            }
        }

        /// <summary>
        /// Relays module to client. It never closes either client, so cleanup falls to
        /// ReceiveClientData or to Stop.
        /// </summary>
        private void SendClientData(Object parameter)
        {
            byte[] bytes = new byte[mDefaultDataSize];
            PassThroughConnection passThroughConnection = (PassThroughConnection)parameter;

            Int32 numberOfBytes;
            NetworkStream clientNetworkStream = passThroughConnection.ClientTcpClient.GetStream();
            NetworkStream moduleNetworkStream = passThroughConnection.ModuleTcpClient.GetStream();

            while (true)
            {
                try
                {
                    // When ReceiveClientData closes the module client, this Read fails and the
                    // loop ends through the catch.
                    numberOfBytes = moduleNetworkStream.Read(bytes, 0, mDefaultDataSize);
                    if (numberOfBytes != 0)
                        clientNetworkStream.Write(bytes, 0, numberOfBytes);
                    else
                        break;
                }
                catch (Exception ex)
                {
                    LogDortevikEvent("Ethernet pass-through error: " + DortevikException.GetAllMessages(ex), DortevikEventSeverity.Alarm);
                    break;
                }
            }
        }

        /// <summary>
        /// Ignored while already active, so new endpoints take effect only after Stop.
        /// </summary>
        public void Start(IPAddress moduleIPAddress, Int32 modulePort, IPAddress externalIPAddress, Int32 externalPort)
        {
            if (this.Active == false)
            {
                mModuleIPEndPoint = new IPEndPoint(moduleIPAddress, modulePort);
                mExternalIPEndPoint = new IPEndPoint(externalIPAddress, externalPort);

                // Set before the thread starts, so the loop condition is true on its first check.
                this.mActive = true;
                this.mReceiveConnectionThread = new Thread(ReceiveConnections);
                this.mReceiveConnectionThread.Name = "Receive Pass-Through Connections";
                this.mReceiveConnectionThread.IsBackground = true;
                this.mReceiveConnectionThread.Start();
                LogDortevikEvent("Ethernet pass-through enabled.", DortevikEventSeverity.Information);
            }
        }

        /// <summary>
        /// Closes only the client sockets. The module side of each pair is closed by its
        /// ReceiveClientData once its Read fails. The call does not wait for the accept thread,
        /// which stops the listener when it next sees mActive false.
        /// </summary>
        public void Stop()
        {
            if (this.Active == true)
            {
                this.mActive = false;

                lock (mPassThroughConnectionsLock)
                {
                    // Iterates backwards so that RemoveAt does not shift entries not yet visited.
                    for (int index = mPassThroughConnections.Count - 1; index >= 0; index--)
                    {
                        if (mPassThroughConnections[index].ClientTcpClient != null)
                            if (mPassThroughConnections[index].ClientTcpClient.Connected == true)
                            {
                                try
                                {
                                    // Exceptions are ignored so that one failing connection does
                                    // not stop the rest from being closed.
                                    mPassThroughConnections[index].ClientTcpClient.GetStream().Close(mDefaultPollingIntervalInMilliseconds);
                                }
                                catch 
                                {
                                }
                                mPassThroughConnections[index].ClientTcpClient.Close();
                            }
                        // Removed even when not connected, so the list is empty after Stop.
                        mPassThroughConnections.RemoveAt(index);
                    }
                }
                LogDortevikEvent("Ethernet pass-through disabled.", DortevikEventSeverity.Information);
            }
        }

        /// <summary>
        /// Pairs an accepted client socket with its module socket. Both are fixed at construction,
        /// and the object itself serves as the key for Remove.
        /// </summary>
        private class PassThroughConnection
        {
            TcpClient mClientTcpClient;
            public TcpClient ClientTcpClient
            {
                get { return mClientTcpClient; }
            }

            TcpClient mModuleTcpClient;
            public TcpClient ModuleTcpClient
            {
                get { return mModuleTcpClient; }
            }

            internal PassThroughConnection(TcpClient clientTcpClient, TcpClient moduleTcpClient)
            {
                mClientTcpClient = clientTcpClient;
                mModuleTcpClient = moduleTcpClient;
            }
        }
    }
}
