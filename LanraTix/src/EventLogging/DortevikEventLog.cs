using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace LanraTix.EventLogging
{
  /// <summary>
  /// Encapsulates an I-MON event log.
  /// </summary>
  // ----------
  public sealed class DortevikEventLog : IDortevikEventLog
  {
    #region PublicConstants ***************************************************

    /// <summary>
    /// Meximum number of I-MON events that are retained in the event log.
    /// </summary>
    public const int MaximumNumberOfEvents = 1000;

    #endregion PublicConstants ***********************************************


    #region PublicEvents ***************************************************

    /// <summary>
    /// Occurs after <see cref="DortevikEvent"/> has been added.
    /// </summary>
    public event EventHandler<DortevikLoggingEventArgs> EventAdded;

    #endregion PublicEvents ***********************************************


    #region ClassVariables ***************************************************

    private static DortevikEventLog sDortevikEventLog;

    static DortevikEventLog()
    {
      // Created once in the static constructor; every caller of GetInstance and every
      // DortevikLoggingBase shares this log.
      sDortevikEventLog = new DortevikEventLog();
    }

    #endregion ClassVariables ***********************************************


    #region InstanceVariables ***************************************************

    private Collection<DortevikEvent> mEvents = new Collection<DortevikEvent>();

    #endregion InstanceVariables ***********************************************


    #region ConstructorsAndDestructors ***************************************************

    private DortevikEventLog()
    {
    }

    #endregion ConstructorsAndDestructors ***********************************************


    #region PublicProperties ***************************************************

    /// <summary>
    /// Gets the number of events that recorded by the I-MON.
    /// </summary>
    //----------
    public int NumberOfEvents
    {
      get
      {
        // Read without taking the lock, so the count may be changing while AddEvent or Reset runs.
        return mEvents.Count;
      }
    }

    #endregion PublicProperties ***********************************************


    #region PublicMethods ***************************************************

    /// <summary>
    /// Gets an instance of <see cref="DortevikEventLog"/>.
    /// </summary>
    //----------
    public static DortevikEventLog GetInstance()
    {
      return sDortevikEventLog;
    }

    #endregion PublicMethods ***********************************************

    #region ProtectedMethods ***************************************************

    /// <summary>
    /// Raises the <see cref="DortevikEventLog.EventAdded"/> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    //----------
    private void OnEventAdded(DortevikLoggingEventArgs e)
    {
      // With no subscribers the event is null, so it is checked before it is raised.
      if (EventAdded != null) EventAdded(this, e);
    }

    #endregion ProtectedMethods ***********************************************

    #region PublicMethods ***************************************************

    /// <summary>
    /// Adds a <see cref="DortevikEvent"/> to the event log.
    /// </summary>
    /// <param name="source">The event source.</param>
    /// <param name="type">The event type.</param>
    /// <param name="severity">The event severity.</param>
    /// <param name="description">A description of the event.</param>
    /// <param name="dateAndTimeLogged">The date and time that the event was logged.</param>
    //----------
    public void AddEvent(object source, DortevikEventType type, DortevikEventSeverity severity, string description
      , DateTime dateAndTimeLogged)
    {
      DortevikEvent dortevikEvent = new DortevikEvent(source, type, severity, description, dateAndTimeLogged);
      lock (mEvents)
      {
        mEvents.Insert(0, dortevikEvent);
        // Newest events sit at index 0, so the oldest is at the end; dropping it keeps the log at
        // most MaximumNumberOfEvents. With 1000 stored, adding one briefly makes 1001 and the last
        // is removed.
        if (mEvents.Count > MaximumNumberOfEvents) mEvents.RemoveAt(mEvents.Count - 1);
      }
      // Raised outside the lock so handlers that call GetEvents or AddEvent on this log do not run
      // while the collection is held.
      OnEventAdded(new DortevikLoggingEventArgs(dortevikEvent));
    }

    /// <summary>
    /// Resets the event log by deleting all previously recorded events.
    /// </summary>
    //----------
    public void Reset()
    {
      lock (mEvents)
      {
        // Subscribers are not notified of a reset; only additions raise EventAdded.
        mEvents.Clear();
      }
    }

    /// <summary>
    /// Gets an enumerator that can be used to iterate over every event in the log.
    /// </summary>
    //----------
    public IEnumerable<IDortevikEvent> GetEvents()
    {
      DortevikEvent[] eventArray;
      lock (mEvents)
      {
        eventArray = new DortevikEvent[mEvents.Count];
        mEvents.CopyTo(eventArray, 0);
      }
      // Enumerates a snapshot taken under the lock, so events added or a Reset made during
      // iteration do not affect it. The order is newest first.
      foreach (var dortevikEvent in eventArray) yield return dortevikEvent;
    }

    /// <summary>
    /// Gets an enumerator that can be used to iterate over selected events in the log.
    /// </summary>
    /// <param name="types">The I-MON subsystems to includ.</param>
    /// <param name="severities">The severity levels to include.</param>
    //----------
    public IEnumerable<IDortevikEvent> GetEvents(DortevikEventType types, DortevikEventSeverity severities)
    {
      foreach (DortevikEvent dortevikEvent in GetEvents())
      {
        // The type and severity arguments are treated as flag masks: an event passes only if it
        // shares at least one bit with each. A zero mask for either yields no events.
        if ((dortevikEvent.Type & types) > 0 && (dortevikEvent.Severity & severities) > 0) yield return dortevikEvent;
      }
    }

    #endregion PublicMethods ***********************************************
  }
}
