// Stand-in for the TFTPUtil TFTP server the SM125 firmware upgrade uses, with only the members
// SM125Module calls. It serves read requests (RFC 1350, octet or netascii taken as bytes) for
// files of its folder over UdpClient; write requests are refused, as the server is read-only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TFTPUtil
{
    public class TFTPServerEventArgs : EventArgs
    {
        public TFTPServerEventArgs(string eventString)
        {
            EventString = eventString;
        }

        public string EventString { get; private set; }
    }

    /// <summary>
    /// Raised when a transfer ends; SM125Module's handler reads nothing from it.
    /// </summary>
    public class TFTPServerTransferEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A read-only TFTP server on one address and port.
    /// </summary>
    public class TFTPServer
    {
        private const int mBlockSize = 512;
        private const ushort mOpRead = 1, mOpWrite = 2, mOpData = 3, mOpAck = 4, mOpError = 5;

        private readonly int mPort;
        private readonly string mRootFolder;
        private readonly int mRetries;
        private readonly int mTimeoutInSeconds;
        private readonly IPAddress mLocalIPAddress;
        private UdpClient mListener;
        private volatile bool mListening;

        public event EventHandler<TFTPServerEventArgs> TFTPServerEvent;
        public event EventHandler<TFTPServerTransferEventArgs> TFTPServerTransferEvent;

        /// <summary>
        /// The server answers on localIPAddress:port from rootFolder. Of the other arguments, the
        /// two numbers are taken as the retries per block and the wait for an acknowledgement in
        /// seconds; the texts and flags (log levels, access, event sinks) are kept by nothing.
        /// </summary>
        public TFTPServer(int port, string rootFolder, string logLevel, string eventLevel, string access, bool allowSubFolders, bool logToEvents,
            int retries, int timeoutInSeconds, string[] eventSinks, string logFile, IPAddress localIPAddress)
        {
            mPort = port;
            mRootFolder = rootFolder;
            mRetries = Math.Max(0, retries);
            mTimeoutInSeconds = Math.Max(1, timeoutInSeconds);
            mLocalIPAddress = localIPAddress ?? IPAddress.Any;
        }

        public IPAddress[] ListenerIPAddresses
        {
            get { return new IPAddress[] { mLocalIPAddress }; }
        }

        public int ListenerPortNumber
        {
            get { return mListener != null ? ((IPEndPoint)mListener.Client.LocalEndPoint).Port : mPort; }
        }

        /// <summary>
        /// Receives requests until StopListener; each read request is served on its own thread.
        /// </summary>
        public void StartListener()
        {
            mListener = new UdpClient(new IPEndPoint(mLocalIPAddress, mPort));
            mListening = true;
            Report(string.Format("TFTP server listening on {0}:{1} for '{2}'.", mLocalIPAddress, ListenerPortNumber, mRootFolder));
            while (mListening)
            {
                IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try
                {
                    request = mListener.Receive(ref client);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                if (request.Length < 4)
                {
                    continue;
                }
                ushort opcode = (ushort)((request[0] << 8) | request[1]);
                string fileName = Encoding.ASCII.GetString(request, 2, request.Length - 2).Split('\0')[0];
                if (opcode == mOpRead)
                {
                    IPEndPoint requester = client;
                    Thread transfer = new Thread(() => Serve(fileName, requester));
                    transfer.IsBackground = true;
                    transfer.Start();
                }
                else if (opcode == mOpWrite)
                {
                    SendError(mListener, client, 2, "Server is read-only.");
                }
            }
        }

        public void StopListener()
        {
            mListening = false;
            if (mListener != null)
            {
                mListener.Close();
            }
        }

        private void Serve(string fileName, IPEndPoint client)
        {
            using (UdpClient transfer = new UdpClient(new IPEndPoint(mLocalIPAddress, 0)))
            {
                transfer.Client.ReceiveTimeout = mTimeoutInSeconds * 1000;
                string path = Path.Combine(mRootFolder, Path.GetFileName(fileName));
                if (!File.Exists(path))
                {
                    SendError(transfer, client, 1, "File not found.");
                    Report(string.Format("Read request from {0} for missing file '{1}'.", client, fileName));
                    return;
                }

                byte[] content = File.ReadAllBytes(path);
                Report(string.Format("Sending '{0}' ({1} bytes) to {2}.", fileName, content.Length, client));
                for (ushort block = 1; ; block++)
                {
                    int offset = (block - 1) * mBlockSize;
                    int length = Math.Max(0, Math.Min(mBlockSize, content.Length - offset));
                    byte[] packet = new byte[4 + length];
                    packet[1] = (byte)mOpData;
                    packet[2] = (byte)(block >> 8);
                    packet[3] = (byte)block;
                    Array.Copy(content, offset, packet, 4, length);

                    if (!SendAndWaitForAck(transfer, client, packet, block))
                    {
                        Report(string.Format("Transfer of '{0}' to {1} timed out.", fileName, client));
                        OnTransfer(new TFTPServerTransferEventArgs());
                        return;
                    }
                    if (length < mBlockSize)
                    {
                        break;
                    }
                }
                Report(string.Format("Sent '{0}' to {1}.", fileName, client));
                OnTransfer(new TFTPServerTransferEventArgs());
            }
        }

        private bool SendAndWaitForAck(UdpClient transfer, IPEndPoint client, byte[] packet, ushort block)
        {
            for (int attempt = 0; attempt <= mRetries; attempt++)
            {
                transfer.Send(packet, packet.Length, client);
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] reply = transfer.Receive(ref from);
                        if (reply.Length >= 4 && reply[1] == mOpAck && ((reply[2] << 8) | reply[3]) == block)
                        {
                            return true;
                        }
                        if (reply.Length >= 2 && reply[1] == mOpError)
                        {
                            return false;
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }
            return false;
        }

        private static void SendError(UdpClient udpClient, IPEndPoint client, ushort code, string message)
        {
            byte[] text = Encoding.ASCII.GetBytes(message);
            byte[] packet = new byte[5 + text.Length];
            packet[1] = (byte)mOpError;
            packet[3] = (byte)code;
            Array.Copy(text, 0, packet, 4, text.Length);
            udpClient.Send(packet, packet.Length, client);
        }

        private void Report(string text)
        {
            EventHandler<TFTPServerEventArgs> handler = TFTPServerEvent;
            if (handler != null)
            {
                handler(this, new TFTPServerEventArgs(text));
            }
        }

        private void OnTransfer(TFTPServerTransferEventArgs e)
        {
            EventHandler<TFTPServerTransferEventArgs> handler = TFTPServerTransferEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
