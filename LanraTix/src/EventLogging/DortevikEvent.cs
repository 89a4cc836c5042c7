using System;

namespace LanraTix.EventLogging
{
    /// <summary>
    /// Represents a single DORTEVIK event.
    /// </summary>
    public class DortevikEvent : IDortevikEvent
    {
        private object mSource;                 // Event source.
        private DortevikEventType mType;             // Event type.
        private DortevikEventSeverity mSeverity;     // Event severity.
        private string mDescription;            // Event description.
        /// <summary>
        /// This is the time supplied by the caller, not the construction time.
        /// </summary>
        private DateTime mDateAndTimeLogged;    // Event timestamp.

        /// <summary>
        /// Construct the DORTEVIK event around the specified argument.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="severity"></param>
        /// <param name="type"></param>
        /// <param name="description"></param>
        /// <param name="dateAndTimeLogged"></param>
        public DortevikEvent(object source, DortevikEventType type, DortevikEventSeverity severity, string description, DateTime dateAndTimeLogged)
        {
            this.mSource = source;
            this.mSeverity = severity;
            this.mType = type;
            this.mDescription = description;
            this.mDateAndTimeLogged = dateAndTimeLogged;
        }

        #region Implementation of IDortevikEvent

        /// <summary>
        /// See DortevikEvent.Source
        /// </summary>
        public object Source 
        {
            get { return this.mSource;}
        }

        /// <summary>
        /// See DortevikEvent.Severity
        /// </summary>
        public DortevikEventSeverity Severity
        {
            get {return this.mSeverity;}
        }

        /// <summary>
        /// See DortevikEvent.Type
        /// </summary>
        public DortevikEventType Type
        {
            get {return this.mType;}
        }

        /// <summary>
        /// See DortevikEvent.Description
        /// </summary>
        public string Description
        {
            get {return this.mDescription;}
        }

        /// <summary>
        /// See DortevikEvent.DateAndTimeLogged
        /// </summary>
        public DateTime DateAndTimeLogged
        {
            get {return this.mDateAndTimeLogged;}
        }

        /// <summary>
        /// Fields are tab-separated in the order time, severity, type, description. The time uses
        /// the current culture format, and a description containing tabs would add extra columns.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}\t{1}\t{2}\t{3}", DateAndTimeLogged, Severity, Type, Description);
        }
        #endregion
    }
}
