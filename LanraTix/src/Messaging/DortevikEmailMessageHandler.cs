using System;
using System.Net.Mail;
using System.Net;

using LanraTix.EventLogging;
using System.IO;

namespace LanraTix.Messaging
{
    #region Class DortevikEmailMessageHandler
    /// <summary>
    /// Supports e-mailing of DORTEVIK messages (such as warnings and alerts).
    /// Registers the IDortevikEmailMessage message type with the message manager.
    /// </summary>
    public class DortevikEmailMessageHandler : DortevikLoggingBase, IDortevikMessageHandler
    {
        #region Constants
        private const int mDefaultSmtpPort = 25;            // Default SMTP port for email.
        private const string mDefaultHost = "localhost";    // Local host.
        private const int mDefaultTimoutInSeconds = 15;     // Default timeout for the SMTP connection.
        #endregion

        #region Private Member Variables
        private SmtpClient mSmtpClient;         // SMTP client instance.
        private string mReturnAddress;          // Client e-mail return address.
        private string mUsername;               // Username to be used in SMTP credential exchange.
        private string mPassword;               // Password to be used in SMTP credential exchange.
        private bool mLoginRequired;            // Whether an SMTP login is required.
        #endregion

        /// <summary>
        /// Constructs the handler around an SMTP client for the local host.
        /// </summary>
        public DortevikEmailMessageHandler()
            : base()
        {
            // The SMTP client is shared by every send and is guarded by locking on the client
            // itself.
            mSmtpClient = new SmtpClient();
            mSmtpClient.Host = mDefaultHost;
            // SmtpClient.Timeout is in milliseconds, so 15 seconds becomes 15000.
            mSmtpClient.Timeout = mDefaultTimoutInSeconds * 1000;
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
        /// Sets / returns the return email address for sending the email message.
        /// </summary>
        public string ReturnAddress
        {
            get { return mReturnAddress; }
            set { mReturnAddress = value; }
        }

        /// <summary>
        /// Sets / returns the SMTP host name / IP address.
        /// </summary>
        public string HostName
        {
            get { return mSmtpClient.Host; }
            // The host is set under the same lock Send holds, so a send never starts against a
            // half-changed host. Port and EnableSsl are set without that lock.
            set { lock (mSmtpClient) { mSmtpClient.Host = value; } }
        }

        /// <summary>
        /// Sets / returns the IP port for the SmtpClient.
        /// </summary>
        public int Port
        {
            get { return mSmtpClient.Port; }
            set { mSmtpClient.Port = value; }
        }

        /// <summary>
        /// Sets / returns whether SSL is enabled or disabled.
        /// </summary> 
        public bool EnableSsl
        {
            get { return mSmtpClient.EnableSsl; }
            set { mSmtpClient.EnableSsl = value; }
        }

        /// <summary>
        /// Sets / returns whether a login is required.
        /// </summary>
        public bool LoginRequired
        {
            get { return mLoginRequired; }
            set { mLoginRequired = value; }
        }

        /// <summary>
        /// Sets / returns the username to be used in SMTP credential exchange (if required).
        /// </summary>
        public string Username
        {
            get { return this.mUsername; }
            set { mUsername = value; }
        }

        /// <summary>
        /// Sets / returns the password to be used in SMTP credential exchange (if required).
        /// </summary>
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// <see cref="IDortevikMessageHandler.RegisteredDortevikMessageType"/>
        /// </summary>
        public Type RegisteredDortevikMessageType
        {
            get { return typeof(IDortevikEmailMessage);  }
        }

        /// <summary>
        /// <see cref="IDortevikMessageHandler.Send"/>
        /// </summary>
        public bool Send(IDortevikMessage message)
        {
            bool result = false;

            // Note: The argument must be an e-mail message type.
            IDortevikEmailMessage emailMessage = message as IDortevikEmailMessage;
            if (emailMessage != null)
            {
                // Create the SmtpClient instance (if necessary) and attempt to send the e-mail message; log the 'intention' of the event.
                if (String.IsNullOrEmpty(ReturnAddress))
                { LogDortevikEvent("Email emailMessage handler contains an invalid or missing return address.", DortevikEventSeverity.Warning); }
                else
                {
                    // Attempt to send the email message.
                    MailMessage mailMessage = null;
                    try
                    {
                        // Credentials live on the shared client, so they are set and used inside
                        // one lock. That stops another send from swapping them between setup and
                        // Send.
                        lock (mSmtpClient)
                        {
                            // Set the login credentials (if required).
                            if (LoginRequired)
                            {
                                // Credentials are reapplied on every send so that changes to
                                // LoginRequired, Username or Password take effect on the next
                                // message.
                                mSmtpClient.Credentials = new NetworkCredential(Username, Password);
                            }
                            else
                            {
                                mSmtpClient.Credentials = null;
                            }

                            // Create the MailMessage emailMessage.
                            mailMessage = new MailMessage(ReturnAddress, emailMessage.EmailAddress, emailMessage.Subject, emailMessage.Text ?? String.Empty);
                            // The body is always sent as HTML. Because of this, line breaks are
                            // converted below or they would collapse in the mail reader.
                            mailMessage.IsBodyHtml = true;
                            mailMessage.Priority = MailPriority.High;
                            if (mailMessage.IsBodyHtml)
                            {
                                // Only CRLF pairs are converted. A lone LF remains a plain line
                                // break, which HTML ignores.
                                mailMessage.Body = mailMessage.Body.Replace("\r\n", "<br/>").ToString();
                            }

                            // Attach files, if there are any
                            foreach (string filename in emailMessage.Attachments)
                            {
                                // Skip the attachment if the file doesn't exist
                                if (!File.Exists(filename)) continue;
                                // Try to add the attachment, skipping it if there's an exception
                                try
                                {
                                    mailMessage.Attachments.Add(new Attachment(filename));
                                }
                                catch
                                {
                                    // File is not readable at this time, skip it.
                                }
                            }

                            // Send the MailMessage.
                            mSmtpClient.Send(mailMessage);
                        }

                        // Log the intention event of sending the email.
                        LogDortevikEvent(
                            String.Format("An e-mail emailMessage was sent to {0}: {1}.",
                                emailMessage.EmailAddress.ToString(), emailMessage.Subject),
                            DortevikEventSeverity.Information);

                        // A true result means the SMTP server accepted the message, not that it
                        // was delivered.
                        result = true;
                    }
                    catch (Exception e)
                    {
                        LogDortevikEvent(String.Format("Attempt to e-mail emailMessage to '{0}' failed with the following exception: {1}", 
                            emailMessage.EmailAddress, DortevikException.GetAllMessages(e)), DortevikEventSeverity.Warning);
                    }
                    finally
                    {
                        // Disposing the message releases its attachment files.
                        if (mailMessage != null)
                            mailMessage.Dispose();
                    }
                }
            }
            else
            {
                LogDortevikEvent("Invalid emailMessage type sent to DORTEVIK e-mail emailMessage handler.", DortevikEventSeverity.Alarm);
            }
            return result;
        }

        /// <summary>
        /// Returns a new DORTEVIK email message type to the caller.
        /// </summary>
        /// <returns></returns>
        public IDortevikMessage CreateMessage()
        {
            return new DortevikEmailMessage();
        }
        #endregion
        #endregion
    }
    #endregion
}
