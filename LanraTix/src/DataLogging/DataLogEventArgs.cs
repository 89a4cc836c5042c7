namespace LanraTix.DataLogging
{
  /// <summary>
  /// Defines the data associated with various <see cref="DataLogManager"/> events.
  /// </summary>
  // ----------
  public class DataLogEventArgs : DortevikItemEventArgs<IDataLog>
  {
    #region ConstructorsAndDestructors ***************************************************

    /// <summary>
    /// Initializes a new instance of the <see cref="DataLogEventArgs"/> class.
    /// </summary>
    /// <param name="dataLog">The <see cref="IDataLog"/> associated with the event.</param>
    //----------
    public DataLogEventArgs(IDataLog dataLog)
      : base(dataLog)
    {
    }

    #endregion ConstructorsAndDestructors ***********************************************
  }
}
