namespace LanraTix.Enlight
{
    using System;

    /// <summary>
    /// Enlight exception class.
    /// </summary>
    public class EnlightException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EnlightException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Exception message.</param>
        public EnlightException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Related inner exception.</param>
        public EnlightException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Method to get a string of all messages within the inner exception structure.
        /// </summary>
        /// <param name="ex">The exception to be parsed.</param>
        /// <returns>All messages joined by " => ".</returns>
        public static String GetAllMessages(Exception ex)
        {
            // A null argument returns an empty string.
            String allMessages = String.Empty;
            while (ex != null)
            {
                allMessages += ex.Message;
                ex = ex.InnerException;
                if (ex != null)
                {
                    // The separator goes only between messages. An outer "A" wrapping an inner "B"
                    // gives "A => B". Only the single InnerException chain is followed.
                    allMessages += " => ";
                }
            }
            return allMessages;
        }
    }
}
