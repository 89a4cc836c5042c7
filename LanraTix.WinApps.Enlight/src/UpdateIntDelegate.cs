namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Delegate for updating a control
    /// </summary>
    internal delegate void UpdateIntDelegate(int value);
}
