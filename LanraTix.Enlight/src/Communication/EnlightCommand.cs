namespace LanraTix.Enlight.Communication
{
    using System;
    using System.Text;
    using System.Net.Sockets;

    /// <summary>
    /// Internal class used for sending ENLIGHT commands.
    /// </summary>
    internal class EnlightCommand
    {
        /// <summary>
        /// Default number of bytes contained in the command response header.
        /// </summary>
        private const int mDefaultCommandResponseHeaderNumberOfBytes = 6;

        /// <summary>
        /// Command response header length offset.
        /// </summary>
        private const int mDefaultCommandResponseHeaderLengthOffset = 0;

        /// <summary>
        /// Command response header type offset.
        /// </summary>
        private const int mDefaultCommandResponseHeaderTypeOffset = 4;

        /// <summary>
        /// Command response header status offset.
        /// </summary>
        private const int mDefaultCommandResponseHeaderStatusOffset = 5;

        /// <summary>
        /// Number of response bytes read from the connection at a time.
        /// </summary>
        private const int mDefaultResponseReceiveChunkNumberOfBytes = 65536;

        /// <summary>
        /// Command termination.
        /// </summary>
        private const String mDefaultCommandTermination = "\n";

        /// <summary>
        /// Internal reference variable to hold the command name.
        /// </summary>
        private String mName;

        /// <summary>
        /// Internal reference variable to hold the command arguments.
        /// </summary>
        private String[] mArguments = null;

        /// <summary>
        /// Internal reference variable to hold the ENLIGHT TCP connection used for communication.
        /// </summary>
        private EnlightTcpConnection mEnlightConnection;

        /// <summary>
        /// Internal reference variable to hold the command response header bytes.
        /// </summary>
        private byte[] mResponseHeaderBytes = new byte[EnlightCommand.mDefaultCommandResponseHeaderNumberOfBytes];

        /// <summary>
        /// Internal reference variable to hold the command response bytes.
        /// </summary>
        private byte[] mResponseBytes = new byte[0];

        /// <summary>
        /// Internal reference variable to hold the command response length.
        /// </summary>
        private int mResponseLength;

        /// <summary>
        /// Internal reference variable to hold the command response type.
        /// </summary>
        private EnlightResponseType mResponseType;

        /// <summary>
        /// Internal reference variable to hold the command response status.
        /// </summary>
        private EnlightResponseStatus mResponseStatus;

        /// <summary>
        /// Internal reference variable to cache the command bytes.
        /// </summary>
        private byte[] mCommandBytes = null;

        /// <summary>
        /// Internal constructor for an EnlightCommand.
        /// </summary>
        /// <param name="name">Command name.</param>
        /// <param name="arguments">Command arguments.</param>
        /// <param name="enlightConnection">ENLIGHT TCP connection used for communication.</param>
        internal EnlightCommand(String name, String[] arguments, EnlightTcpConnection enlightConnection)
        {
            this.mName = name;
            this.mArguments = arguments;
            this.mEnlightConnection = enlightConnection;
        }

        /// <summary>
        /// Command name.
        /// </summary>
        internal String Name
        {
            get { return this.mName; }
        }

        /// <summary>
        /// Command arguments.
        /// </summary>
        internal String[] Arguments
        {
            get { return this.mArguments; }
            // Clearing the cached bytes makes the next CommandBytes read rebuild them from the new
            // arguments.
            set { this.mArguments = value; this.mCommandBytes = null; }
        }

        /// <summary>
        /// ENLIGHT command bytes.
        /// </summary>
        internal byte[] CommandBytes
        {
            get
            {
                if (this.mCommandBytes == null)
                {
                    // Built once and cached until Arguments is set. Name "X" with arguments {"1",
                    // "2"} gives "#X 1 2\n", and null arguments give "#X\n". An empty array gives
                    // "#X \n", with a trailing space. ASCII encoding turns characters outside
                    // ASCII into '?'.
                    this.mCommandBytes = (this.mArguments == null) ? Encoding.ASCII.GetBytes(String.Format("#{0}{1}", this.mName, EnlightCommand.mDefaultCommandTermination)) : Encoding.ASCII.GetBytes(String.Format("#{0} {1}{2}", this.mName, String.Join(" ", this.mArguments), EnlightCommand.mDefaultCommandTermination));
                }

                return this.mCommandBytes;
            }
        }

        /// <summary>
        /// ENLIGHT command text.
        /// </summary>
        internal String CommandText
        {
            get { return (this.mArguments == null) ? String.Format("#{0}\n", this.mName) : String.Format("#{0} {1}\n", this.mName, String.Join(" ", this.mArguments)); }
        }

        /// <summary>
        /// ENLIGHT command response bytes.
        /// </summary>
        internal byte[] CommandResponse
        {
            get { return this.mResponseBytes; }
        }

        /// <summary>
        /// ENLIGHT command response type.
        /// </summary>
        internal EnlightResponseType CommandResponseType
        {
            get { return this.mResponseType; }
        }

        /// <summary>
        /// ENLIGHT command response status.
        /// </summary>
        internal EnlightResponseStatus CommandResponseStatus
        {
            get { return this.mResponseStatus; }
        }

        /// <summary>
        /// ENLIGHT command response length.
        /// </summary>
        internal int CommandResponseLength
        {
            get { return this.mResponseLength; }
        }

        /// <summary>
        /// Internal method to execute the ENLIGHT command.
        /// </summary>
        /// <returns>The command response bytes.</returns>
        internal byte[] Execute()
        {
            if (this.mEnlightConnection == null || !this.mEnlightConnection.IsConnected)
            {
                throw new InvalidOperationException("Enlight command cannot be executed due to missing or closed connection.");
            }

            // Locking the shared connection keeps each send paired with its own reply. Without the
            // lock, commands on other threads could read each other's responses.
            lock (this.mEnlightConnection)
            {
                this.Send();
                return this.Receive();
            }
        }

        /// <summary>
        /// Internal method to send ENLIGHT command.
        /// </summary>
        internal void Send()
        {
            this.mEnlightConnection.Send(this.CommandBytes);
        }

        /// <summary>
        /// Internal method to receive ENLIGHT command response.
        /// </summary>
        /// <returns>The command response bytes.</returns>
        internal byte[] Receive()
        {
            // The 6-byte header holds the length in bytes 0-3, the type in byte 4 and the status
            // in byte 5. The whole header is read before any payload.
            this.mEnlightConnection.Receive(this.mResponseHeaderBytes, 0, EnlightCommand.mDefaultCommandResponseHeaderNumberOfBytes);
            // BitConverter uses the host's byte order. On a little-endian host the bytes 10 00 00
            // 00 give 16.
            this.mResponseLength = BitConverter.ToInt32(this.mResponseHeaderBytes, EnlightCommand.mDefaultCommandResponseHeaderLengthOffset);
            // A byte that matches no enum member is still cast without error.
            this.mResponseType = (EnlightResponseType)this.mResponseHeaderBytes[EnlightCommand.mDefaultCommandResponseHeaderTypeOffset];
            this.mResponseStatus = (EnlightResponseStatus)this.mResponseHeaderBytes[EnlightCommand.mDefaultCommandResponseHeaderStatusOffset];

            // This check comes before any allocation or read. A length of zero skips the loop, so
            // no payload is read.
            if (this.mResponseLength < 0)
            {
                throw new Exception(String.Format("ENLIGHT Command Response has an invalid length of {0} bytes.", this.mResponseLength));
            }

            int received = 0;
            while (received < this.mResponseLength)
            {
                // Each read is at most 64 KiB.
                int chunk = Math.Min(this.mResponseLength - received, EnlightCommand.mDefaultResponseReceiveChunkNumberOfBytes);
                if (received + chunk > mResponseBytes.Length)
                {
                    // The buffer grows to at least what this chunk needs, or double its current
                    // size, capped at the reply length. The sums are done in long so doubling
                    // cannot overflow int. For a 200000-byte reply, the size goes 0, 65536,
                    // 131072, then 200000 instead of 262144. The buffer is kept between calls and
                    // only ever grows, so CommandResponseLength gives the size of the latest
                    // reply.
                    long target = Math.Max((long)received + chunk, (long)mResponseBytes.Length * 2);
                    byte[] grown = new byte[(int)Math.Min(target, (long)this.mResponseLength)];
                    Buffer.BlockCopy(mResponseBytes, 0, grown, 0, received);
                    mResponseBytes = grown;
                }

                this.mEnlightConnection.Receive(this.mResponseBytes, received, chunk);
                received += chunk;
            }
            if (this.mResponseStatus == EnlightResponseStatus.Success)
            {
                byte[] result = new byte[this.mResponseLength];
                Buffer.BlockCopy(this.mResponseBytes, 0, result, 0, this.mResponseLength);
                return result;
            }
            else
            {
                // After the loop the buffer holds at least the reply length, so the error text is
                // the full payload.
                int messageLength = Math.Max(0, Math.Min(this.mResponseLength, this.mResponseBytes.Length));
                throw new Exception(String.Format("ENLIGHT Command Response '{0}': {1}", this.mResponseStatus, System.Text.Encoding.ASCII.GetString(this.mResponseBytes, 0, messageLength)));
            }
        }
    }
}
