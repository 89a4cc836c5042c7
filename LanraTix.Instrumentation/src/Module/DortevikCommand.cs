/*
 * Sends one ASCII command over a TCP connection and reads back a reply that starts with a length
 * header. The command bytes are built once and cached until the arguments change. Execute holds a
 * lock on the connection object across Send then Receive, so commands that lock it the same way
 * cannot interleave their requests and replies. Receive reads a ten-byte ASCII decimal header,
 * then reads the body in blocks of at most 64 KiB into a buffer that grows and is kept for later
 * calls.
 */
using System;
using System.Text;
using System.Globalization;
using LanraTix.Instrumentation.Module.Connection;

namespace LanraTix.Instrumentation.Module
{
    class DortevikCommand : InstrumentCommandBase
    {
        private const int mCommandResponseLengthNumberOfBytes = 10;
        private const int mResponseReceiveBlockSize = 65536;
        private const string mDefaultCommandTermination = "\n";

        private string mName;
        private string[] mArguments;
        private ITcpConnection mDortevikConnection;

        private byte[] mResponseLengthBytes = new byte[DortevikCommand.mCommandResponseLengthNumberOfBytes];
        private int mResponseLength;
        private byte[] mResponse = new byte[0];

        private string mCommandTermination = mDefaultCommandTermination;

        internal DortevikCommand(string name, string[] arguments, ITcpConnection dortevikConnection) : this(name, arguments, dortevikConnection, true)
        {
        }

        /// <summary>
        /// With appendCommandTermination false, the command is sent with no trailing newline.
        /// </summary>
        internal DortevikCommand(string name, string[] arguments, ITcpConnection dortevikConnection, bool appendCommandTermination)
        {
            this.mName = name;
            this.mArguments = arguments;
            this.mDortevikConnection = dortevikConnection;
            this.mCommandTermination = (appendCommandTermination) ? mDefaultCommandTermination : string.Empty;
        }

        private byte[] mCommandBytes;
        private byte[] CommandBytes
        {
            get
            {
                if (mCommandBytes == null)
                {
                    // Null arguments give "#name\n". An empty array still takes the join branch
                    // and gives "#name \n" with a trailing space. ["1","2"] gives "#name 1 2\n".
                    if (mArguments == null)
                    {
                        mCommandBytes = Encoding.ASCII.GetBytes(string.Format("#{0}{1}", this.mName, this.mCommandTermination));
                    }
                    else
                    {
                        mCommandBytes = Encoding.ASCII.GetBytes(string.Format("#{0} {1}{2}", this.mName, string.Join(" ", mArguments), this.mCommandTermination));
                    }
                }
                return mCommandBytes;
            }
        }

        internal override string[] Arguments
        {
            get
            {
                return mArguments;
            }
            set
            {
                mArguments = value;
                // Clearing the cache makes the next Send rebuild the command with the new
                // arguments.
                mCommandBytes = null;
            }
        }

        /// <summary>
        /// The buffer is reused and never shrunk, so it can be longer than the current reply and
        /// still hold bytes from an earlier one. Only the first CommandResponseLength bytes belong
        /// to this reply.
        /// </summary>
        internal override byte[] CommandResponse
        {
            get { return mResponse; }
        }

        internal override int CommandResponseLength
        {
            get { return mResponseLength; }
        }
        
        internal override void Execute()
        {
            if (mDortevikConnection == null || !mDortevikConnection.IsConnected)
            {
                throw new InvalidOperationException("Command cannot be executed due to missing or closed Module connection.");
            }

            lock (mDortevikConnection)
            {
                Send();
                Receive();
            }
        }

        internal override void Send()
        {
            mDortevikConnection.Send(CommandBytes);
        }

        internal override void Receive()
        {
            mDortevikConnection.Receive(mResponseLengthBytes, 0, mCommandResponseLengthNumberOfBytes);
            // The header is parsed as an invariant-culture integer. Surrounding whitespace is
            // accepted; any other non-numeric text makes Convert throw.
            mResponseLength = System.Convert.ToInt32(System.Text.Encoding.ASCII.GetString(mResponseLengthBytes), CultureInfo.InvariantCulture.NumberFormat);
            
            if (mResponseLength < 0)
            {
                throw new FormatException("Command response length is negative.");
            }

            int offset = 0;
            // A zero length skips the loop and leaves the buffer unchanged.
            while (offset < mResponseLength)
            {
                int count = Math.Min(mResponseLength - offset, mResponseReceiveBlockSize);
                if (offset + count > mResponse.Length)
                {
                    // The buffer grows to at least the end of the next block, doubling where that
                    // stays within the response length. For a 150000-byte reply it goes from 0 to
                    // 65536, then 131072, then 150000.
                    int size = Math.Max(offset + count, (int)Math.Min((long)mResponse.Length * 2, (long)mResponseLength));
                    Array.Resize(ref mResponse, size);
                }
                mDortevikConnection.Receive(mResponse, offset, count);
                offset += count;
            }
        }
    }
}
