namespace LanraTix.Instrumentation.Module.S4
{
    /// <summary>
    /// Follows the usual sender and event-args handler shape.
    /// </summary>
    public delegate void ScanCompletedEventHandler(object sender, ScanCompletedEventArgs e);

    /// <summary>
    /// Event data of a completed scan; it carries nothing beyond the event itself.
    /// </summary>
    public class ScanCompletedEventArgs : System.EventArgs
    {
    }
}
