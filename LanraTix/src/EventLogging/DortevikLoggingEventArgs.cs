namespace LanraTix.EventLogging
{
  /// <summary>
  /// Defines the data associated with the <see cref="DortevikEventLog.EventAdded"/> event.
  /// </summary>
  // ----------
  public class DortevikLoggingEventArgs : DortevikItemEventArgs<IDortevikEvent>
  {
    #region ConstructorsAndDestructors ***************************************************

    /// <summary>
    /// Initializes a new instance of the <see cref="DortevikLoggingEventArgs"/> class.
    /// </summary>
    /// <param name="dortevikEvent">The <see cref="IDortevikEvent"/> that was logged.</param>
    //----------
    public DortevikLoggingEventArgs(IDortevikEvent dortevikEvent)
      : base(dortevikEvent)
    {
    }

    #endregion ConstructorsAndDestructors ***********************************************
  }
}
