namespace LanraTix.Enlight
{
    using System;

    /// <summary>
    /// Class for holding Enlight event
    /// </summary>
    public class EnlightEvent
    {
        /// <summary>
        /// Internal reference variable to hold the event type
        /// </summary>
        private EnlightEventType mEventType;

        /// <summary>
        /// Internal reference variable to hold the event severity
        /// </summary>
        private EnlightEventSeverity mEventSeverity;

        /// <summary>
        /// Internal reference variable to hold the date and time that the event was generated
        /// </summary>
        private DateTime mDateAndTimeLogged;

        /// <summary>
        /// Internal reference variable to hold the event description
        /// </summary>
        private String mDescription;

        /// <summary>
        /// Internal constructor for EnlightEvent
        /// </summary>
        /// <param name="eventType">Event type.</param>
        /// <param name="eventSeverity">Event severity.</param>
        /// <param name="dateAndTimeLogged">Date and time of event generation.</param>
        /// <param name="description">Event description.</param>
        internal EnlightEvent(EnlightEventType eventType, EnlightEventSeverity eventSeverity, DateTime dateAndTimeLogged, String description)
        {
            // The constructor is internal, so only this library creates events. No property has a
            // setter, so an event never changes after it is built.
            this.mEventType = eventType;
            this.mEventSeverity = eventSeverity;
            this.mDateAndTimeLogged = dateAndTimeLogged;
            this.mDescription = description;
        }

        /// <summary>
        /// Event type, see the EventType enumeration.
        /// </summary>
        public EnlightEventType EventType
        {
            get { return mEventType; }
        }

        /// <summary>
        /// Event severity, see the EventSeverity enumeration.
        /// </summary>
        public EnlightEventSeverity EventSeverity
        {
            get { return mEventSeverity; }
        }

        /// <summary>
        /// Date and time described by a DateTime object.
        /// </summary>
        public DateTime DateAndTimeLogged
        {
            get { return mDateAndTimeLogged; }
        }

        /// <summary>
        /// Event description.
        /// </summary>
        public String Description
        {
            get { return mDescription; }
        }

        /// <summary>
        /// Returns a string representation of the Enlight Event
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // DateAndTimeLogged is formatted with the current culture, so the text depends on the
            // machine's settings. Output has the form "<date> - <type> (<severity>):
            // <description>", where type and severity are shown by enum name.
            return String.Format("{0} - {1} ({2}): {3}", this.DateAndTimeLogged, this.EventType, this.EventSeverity, this.Description);
        }
    }
}
