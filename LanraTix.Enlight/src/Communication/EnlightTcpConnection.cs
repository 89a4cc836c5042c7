using System;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace LanraTix.Enlight.Communication
{
   /// <summary>
   /// Blocking IPv4 TCP socket with send, receive and connect timeouts, all derived from one value
   /// in seconds.
   /// </summary>
   internal class EnlightTcpConnection
   {
      #region Member Variables

      private const int mDefaultReceiveBufferSize = 65536;

      private IPAddress mIPAddress;
      private int mPort;
      private int mTimeoutInMilliseconds;

      private Socket mSocket;

      private int mNumberOfBytesRead;
      private int mZeroByteReadCount;

      #endregion

      #region Constructors

      internal EnlightTcpConnection(IPAddress ipAddress, int port, int timeoutInSeconds)
      {
         mIPAddress = ipAddress;
         mPort = port;
         // No overflow check. Seconds above about 2,147,483 overflow the millisecond value.
         mTimeoutInMilliseconds = timeoutInSeconds * 1000;
      }

      #endregion

      #region Internal Properties

      internal bool IsConnected { get { return (mSocket == null) ? false : mSocket.Connected; } }

      internal IPAddress IPAddress { get { return mIPAddress; } }
      internal int Port { get { return mPort; } }
      internal int TimeoutInSeconds { get { return mTimeoutInMilliseconds / 1000; } }

      #endregion

      #region Internal Methods

      internal bool Open()
      {
         bool forceClosed = false;
         try
         {
            // Each Open creates a new socket and does not close any previous one.
            mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            mSocket.Blocking = true;

            mSocket.SendTimeout = mTimeoutInMilliseconds;
            mSocket.ReceiveTimeout = mTimeoutInMilliseconds;
            mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, mDefaultReceiveBufferSize);

            // Call TryConnect in a separate thread so a timeout can be enforced.
            Thread thread = new Thread(new ThreadStart(TryConnect));
            thread.Name = "ENLIGHT Connect Thread";
            thread.IsBackground = true;
            thread.Start();

            // Wait for the connection to be established or time out.
            if (!thread.Join(mTimeoutInMilliseconds))
            {
               // The connection could not be established in time, so abort the
               //    thread and let the connection be closed in the finally.
               thread.Abort();
               forceClosed = true;
            }
         }
         catch (Exception)
         {
            // Close the connection because something was caught before establishing
            //    a new connection.
            forceClosed = true;
         }
         finally
         {
            if (forceClosed)
            {
               Close();
            }
         }

         // Return the connected state of the socket to the caller of open.  If the
         //    socket has not been created yet a false value is returned.
         return (mSocket == null) ? false : mSocket.Connected;
      }
      /// <summary>
      /// Swallows failures, so Open reports them only through Connected being false.
      /// </summary>
      internal void TryConnect()
      {
         try
         {
            mSocket.Connect(mIPAddress, mPort);
         }
         catch (Exception)
         {
            // The socket will not be connected so just exit the thread allowing the
            //    caller to eventually timeout.
         }
      }

      internal int Receive(byte[] buffer)
      {
         return Receive(buffer, 0, buffer.Length);
      }
      internal int Receive(byte[] buffer, int offset, int count)
      {
         // Verify the connection is open.
         if (mSocket == null || !mSocket.Connected)
         {
            throw new InvalidOperationException("The EnlightTcpConnection Socket must be connected to receive data.");
         }

         // Initialize count of bytes read.
         mNumberOfBytesRead = 0;
         mZeroByteReadCount = 0;

         // Loop receiving bytes until the expected data has been received.
         while (mNumberOfBytesRead < count)
         {
            try
            {
               // Receive at least a full buffer if all of the bytes have not been
               //    read.  If a packet is split on read it is necessary to use the
               //    bytes read plus offset to select the appropriate place in the
               //    total buffer to place the bytes, and count of bytes read to
               //    remove the data that has already been read.
               int bytesReceived = mSocket.Receive(buffer, offset + mNumberOfBytesRead, count - mNumberOfBytesRead, SocketFlags.None);
               mNumberOfBytesRead += bytesReceived;
               
               // Check to make sure the connection is still open and data is 
               //    flowing by looping ten times while receiving 0 bytes each loop.
               // When a TCP connection is closed gracefully, the other end will send
               //    a TCP message with the "FIN" bit set.  When a "FIN" message is
               //    read here, the end is supposed to send back a "FIN" message
               //    acknowledgment that is handled by the .NET libraries so it will
               //    not be detected here.  For this application, the recovery is the
               //    next socket read will return an error and the application will
               //    close the socket and take additional corrective action.
               // For the purposes of detecting dead connections, reads of 0 bytes by
               //    the application will indicate that the connection is active but
               //    there is no data to be read.
               if (bytesReceived == 0 && ++mZeroByteReadCount == 10)
               {
                  throw new Exception("Zero bytes read 10 times in EnlightTcpConnection.Receive().");
               }
            }
            catch (Exception e)
            {
               // Write exception to the log
               Debug.WriteLine(String.Format("EnlightTcpConnection only received {0} of {1} bytes", mNumberOfBytesRead, count));

               // Rethrow the exception for the caller to handle.
               throw e;
            }
         }

         // Return the count of bytes read.  This should be the same as count.
         return mNumberOfBytesRead;
      }

      internal int Send(byte[] buffer)
      {
         return Send(buffer,0,buffer.Length);
      }
      internal int Send(byte[] buffer, int offset, int count)
      {
         // Verify the connection is open.
         if (mSocket == null || !mSocket.Connected)
         {
            throw new InvalidOperationException("The EnlightTcpConnection Socket must be connected to send data.");
         }

         // Although Send is documented to always write all of the requested data,
         //   this code verifies that if it does not, the application will sound
         //   an alarm to the user about this unexpected behavior. Note that the 
         //   code should work if the Send sends partial data, but will operate more
         //   efficiently the first time it is called sending the entire buffer.
         int numberOfBytesSent = mSocket.Send(buffer, offset, count, SocketFlags.None);
         // A short send is only logged. The caller must check the returned count.
         if (numberOfBytesSent != count)
         {
            Debug.WriteLine(String.Format("EnlightTcpConnection only sent {0} of {1} bytes", numberOfBytesSent, count));
         }

         // Return count of sent bytes.
         return numberOfBytesSent;
      }

      internal void Close()
      {
         // Close the connection.
         if (mSocket != null)
         {
            if (mSocket.Connected)
            {
               // Shutdown only while connected, because calling it on an unconnected socket
               // throws.
               mSocket.Shutdown(SocketShutdown.Both);
            }
            mSocket.Close();
            mSocket = null;
         }
      }

      #endregion
   }
}
