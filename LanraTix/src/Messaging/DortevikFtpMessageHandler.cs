using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;

using Xceed.Zip.ReaderWriter;
using Xceed.Compression;

using LanraTix.EventLogging;

namespace LanraTix.Messaging
{
    /// <summary>
    /// Supports FTP transfer of text data files via a DORTEVIK message.
    /// Registers the IDortevikFtpMessage message type with the message manager.
    /// </summary>
    public class DortevikFtpMessageHandler : DortevikLoggingBase, IDortevikMessageHandler
    {
        #region Private Member Variables
        private string mHostAddress;    // FTP host.
        private string mUsername;       // Username to use in login.
        private string mPassword;       // Password to use in login.
        #endregion

        /// <summary>
        /// Constructs the handler and licenses the compression library.
        /// </summary>
        public DortevikFtpMessageHandler()
        {
            Licenser.LicenseKey = @"YOUR-XCEED-LICENSE-KEY";
        }

        #region DortevikLoggingBase Abstract Implementation
        /// <summary>
        /// <see cref="DortevikLoggingBase.DortevikEventType"/>
        /// </summary>
        protected override DortevikEventType DortevikEventType
        {
            get { return DortevikEventType.Application; }
        }
        #endregion

        #region IDortevikMessageHandler Implementation

        #region Properties
        /// <summary>
        /// <see cref="IDortevikMessageHandler.RegisteredDortevikMessageType"/>
        /// </summary>
        public Type RegisteredDortevikMessageType
        {
            get { return typeof(IDortevikFtpMessage); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Wraps the bytes in a single-entry zip archive named by name and returns the whole
        /// archive as a new array. An empty input still yields a valid archive holding one empty
        /// entry.
        /// </summary>
        protected byte[] Compress(string name, byte[] uncompressedDataBytes)
        {
            MemoryStream compressedDortevikMessageDataBytes = new MemoryStream();
            ZipWriter zipWriter = new ZipWriter(compressedDortevikMessageDataBytes);

            // The local header has to be written before any item data. The name given here is the
            // entry name seen when the archive is extracted.
            zipWriter.WriteItemLocalHeader(new ZipItemLocalHeader(name, CompressionMethod.Deflated, CompressionLevel.Highest));

            // Write to the zip stream in 1-MB data chunks (since the zip stream data buffer is only 1MB long).
            const int BUFFER_SIZE = 1024 * 1024;
            // The loop advances by BUFFER_SIZE, so the last chunk length is clamped by Math.Min.
            // For example, 2.5 MB of input is written as chunks of 1 MB, 1 MB and 0.5 MB.
            int i = 0;
            while (i < uncompressedDataBytes.Length)
            {
                zipWriter.WriteItemData(uncompressedDataBytes, i, Math.Min(BUFFER_SIZE, uncompressedDataBytes.Length - i));
                i += BUFFER_SIZE;
            }

            // Closing writes the zip trailer. Without it the stream holds an incomplete archive,
            // so the copy below must come after this call.
            zipWriter.CloseZipFile();

            byte[] compressedEmailDataBytes = new byte[compressedDortevikMessageDataBytes.Length];
            // The writer left the position at the end of the stream, so it is rewound before the
            // bytes are copied out.
            compressedDortevikMessageDataBytes.Seek(0, SeekOrigin.Begin);
            compressedDortevikMessageDataBytes.Read(compressedEmailDataBytes, 0, compressedEmailDataBytes.Length);

            return compressedEmailDataBytes;
        }
        #endregion
        #endregion

        #region IDortevikMessageHandler Implementation

        #region Properties
        /// <summary>
        /// Sets / returns the IP address of the host FTP server.
        /// </summary>
        public string HostAddress
        {
            get { return mHostAddress; }
            set { mHostAddress = value; }
        }

        /// <summary>
        /// Sets / returns the username to use in the FTP login.
        /// </summary>
        public string Username
        {
            get { return mUsername; }
            set { mUsername = value; }
        }

        /// <summary>
        /// Sets / returns the password to used in the FTP login.
        /// </summary>
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        /// <summary>
        /// Set or get whether to use compression when sending an FTP message.
        /// </summary>
        public bool UseCompression { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// <see cref="IDortevikMessageHandler.Send"/>
        /// </summary>
        public bool Send(IDortevikMessage message)
        {
            // Returns false for a wrong message type, a missing setting or a failed transfer. The
            // manager treats every false as a failure to retry.
            bool result = false;

            // Note: The argument must be an FTP message type.
            IDortevikFtpMessage ftpMessage = message as IDortevikFtpMessage;
            if (ftpMessage != null)
            {
                // Attempt to send the FTP message; log the 'intention' of the event.
                if (String.IsNullOrEmpty(HostAddress))
                { LogDortevikEvent("FTP Message contains an empty or missing host address.", DortevikEventSeverity.Warning); }
                else if (String.IsNullOrEmpty(Username))
                { LogDortevikEvent("FTP Message contains an invalid or missing username.", DortevikEventSeverity.Warning); }
                else if (String.IsNullOrEmpty(Password))
                { LogDortevikEvent("FTP Message contains an invalid or missing password.", DortevikEventSeverity.Warning); }
                else if (String.IsNullOrEmpty(ftpMessage.FileName))
                { LogDortevikEvent("FTP Message contains an invalid or missing file name.", DortevikEventSeverity.Warning); }
                else
                {
                    // Attempt to FTP the file.
                    try
                    {
                        // When compressing, the remote name gains ".zip" while the entry inside
                        // the archive keeps the plain FileName.
                        string outputFileName = ftpMessage.FileName + (UseCompression ? ".zip" : "");

                        // The file name is placed into the URI unescaped, so spaces or reserved
                        // characters in FileName or HostAddress become part of the request path.
                        FtpWebRequest request = 
                            (FtpWebRequest)FtpWebRequest.Create(
                            String.Format("ftp://{0}/{1}", HostAddress, outputFileName));

                        request.Credentials = new NetworkCredential(Username, Password);
                        request.Method = WebRequestMethods.Ftp.UploadFile;

                        // Compress (if necessary) and send the file data.
                        byte[] inputBytes;
                        if (UseCompression)
                        {
                            // Note: We named the file here rather than in the initial construction of the
                            //      compression object since it will be embedded in the compression file
                            //      when the FTP is extracted.
                            inputBytes = Compress(ftpMessage.FileName, Encoding.ASCII.GetBytes(ftpMessage.Text));
                        }
                        else
                        {
                            inputBytes = Encoding.ASCII.GetBytes(ftpMessage.Text);
                        }

                        // ContentLength is set to the size of the bytes actually sent, which is
                        // the compressed size when compression is on.
                        request.ContentLength = inputBytes.Length;

                        using (Stream requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(inputBytes, 0, inputBytes.Length);
                            requestStream.Close();
                        }
                        // The transfer only completes once the response is fetched. Any FTP error
                        // surfaces here as an exception, which is logged and leaves the result
                        // false so the manager can retry.
                        FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                        response.Close();

                        LogDortevikEvent(String.Format("The file named '{0}' was sent via FTP to '{1}'.", ftpMessage.FileName, HostAddress),
                            DortevikEventSeverity.Information);

                        result = true;
                    }
                    catch (Exception e)
                    {
                        LogDortevikEvent(String.Format("Attempt to FTP emailMessage to '{0}' failed with the following exception: {1}",
                            HostAddress, DortevikException.GetAllMessages(e)), DortevikEventSeverity.Warning);
                    }
                }
            }
            else
            {
                LogDortevikEvent("Invalid emailMessage type sent to DORTEVIK FTP emailMessage handler.", DortevikEventSeverity.Alarm);
            }
            return result;
        }

        /// <summary>
        /// <see cref="IDortevikMessageHandler.CreateMessage"/>
        /// </summary>
        public IDortevikMessage CreateMessage()
        {
            return new DortevikFtpMessage();
        }
        #endregion
        #endregion
    }
}
