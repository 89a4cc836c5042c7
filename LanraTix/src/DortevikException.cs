/*
 * Exception type with the three usual constructors, plus a static helper that flattens a chain of
 * inner exceptions into one line of text.
 */
using System;

namespace LanraTix
{
    public class DortevikException: Exception
    {
        #region Public Constructors

        public DortevikException()
            : base()
        {
        }

        public DortevikException(string message)
            : base(message)
        {
        }

        public DortevikException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        #endregion

        #region Public Members

        public static string GetAllMessages(Exception ex)
        {
            // This routine processes all inner/child exceptions and returns the messages received
            string Message = string.Empty;
            // A null argument skips the loop and returns an empty string.
            while (ex != null)
            {
                Message += ex.Message;
                // The separator is added only when another inner exception follows, so there is no
                // trailing arrow: an outer "A" wrapping "B" gives "A => B".
                if ((ex = ex.InnerException) != null) Message += " => ";
            }
            return (Message);
        }

        #endregion
    }
}
