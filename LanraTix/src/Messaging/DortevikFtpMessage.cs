namespace LanraTix.Messaging
{
#region Class DortevikFtpMessage
    /// <summary>
    /// Defaults an FTP message of the IDortevikFtpMessage.
    /// </summary>
    public class DortevikFtpMessage : DortevikMessage, IDortevikFtpMessage
    {
        #region Private Member Variables
        /// <summary>
        /// New FTP messages default to this name until FileName is set.
        /// </summary>
        private string mFileName = "test.txt";          // File name (including suffix).
        #endregion

        /// <summary>
        /// Internal constructor prevents user instantiation of this class.
        /// </summary>
        internal DortevikFtpMessage()
            : base()
        {
        }

        #region IDortevikFtpMessage Implementation

        /// <summary>
        /// <see cref="IDortevikFtpMessage.FileName"/>
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }
        #endregion
    }
    #endregion
}
