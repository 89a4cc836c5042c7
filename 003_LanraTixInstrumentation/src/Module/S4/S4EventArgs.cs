namespace LanraTix.Instrumentation.Module.S4
{
    /// <summary>
    /// Follows the usual sender and event-args handler shape.
    /// </summary>
    public delegate void ScanCompletedEventHandler(object sender, ScanCompletedEventArgs e);
}
