using System.Linq;

namespace LanraTix.Messaging
{
    #region Class DortevikMessage

    /// <summary>
    /// DORTEVIK emailMessages are sent over a communications link to and from the DORTEVIK network.
    /// The DortevikMessage class defaults the IDortevikMessage base interface required by the singleton's
    /// message manager to queue emailMessages for transmission.
    /// </summary>
    public class DortevikMessage : IDortevikMessage
    {
        /// <summary>
        /// Text is the payload. E-mail uses it as the body and FTP uses it as the file content.
        /// </summary>
        private string mText;

        /// <summary>
        /// Send only initialized by calling creating; restricted to protect 
        /// singleton member.
        /// </summary>
        internal DortevikMessage() { }

        #region IDortevikMessage Implementation

        /// <summary>
        /// <see cref="IDortevikMessage.Text"/>
        /// </summary>
        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }
        #endregion
    }
    #endregion
}
