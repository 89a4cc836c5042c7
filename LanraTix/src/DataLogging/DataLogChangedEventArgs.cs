namespace LanraTix.DataLogging
{
  /// <summary>
  /// Defines the data associated with various <see cref="DataLogManager"/> change events.
  /// </summary>
  // ----------
  public class DataLogChangedEventArgs : DortevikItemChangedEventArgs<IDataLog, DataLogChangedItem>
  {
    #region ConstructorsAndDestructors ***************************************************

    /// <summary>
    /// Initializes a new instance of the <see cref="DataLogChangedEventArgs"/> class.
    /// </summary>
    /// <param name="dataLog">The changed <see cref="IDataLog"/>.</param>
    /// <param name="dataLogChangedItem">The property of <paramref name="dataLog"/> that was
    /// changed.</param>
    //----------
    public DataLogChangedEventArgs(IDataLog dataLog, DataLogChangedItem dataLogChangedItem)
      : base(dataLog, dataLogChangedItem)
    {
    }

    #endregion ConstructorsAndDestructors ***********************************************
  }
}
