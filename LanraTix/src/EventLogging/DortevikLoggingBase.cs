using System;


namespace LanraTix.EventLogging
{
  /// <summary>
  /// An abstract base class for event logging.
  /// </summary>
  // ----------
  public abstract class DortevikLoggingBase
  {
    #region InstanceVariables ***************************************************

    private IDortevikEventLog mEventLog;

    #endregion InstanceVariables ***********************************************

    #region PublicProperties ***************************************************

    /// <summary>
    /// Gets the <see cref="DortevikEventType"/> that is overridden in a derived class.
    /// </summary>
    //----------
    protected abstract DortevikEventType DortevikEventType { get; }

    #endregion PublicProperties ***********************************************

    #region ConstructorsAndDestructors ***************************************************

    public DortevikLoggingBase()
    {
      // Every derived instance writes to the single shared log rather than one of its own.
      mEventLog = DortevikEventLog.GetInstance();
    }

    #endregion ConstructorsAndDestructors ***********************************************

    #region ProtectedMethods ***************************************************

    /// <summary>
    /// Logs an I-MON event.
    /// </summary>
    /// <param name="description">Description of the event.</param>
    /// <param name="severity">Severity of the event.</param>
    //----------
    protected void LogDortevikEvent(string description, DortevikEventSeverity severity)
    {
      // Each event is stamped with the local time at the moment of the call, and with the event
      // type the derived class supplies.
      mEventLog.AddEvent(this, DortevikEventType, severity, description, DateTime.Now);
    }

    #endregion ProtectedMethods ***********************************************
  }
}
