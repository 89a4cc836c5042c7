namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Delegate for configuration state changed event
    /// </summary>
    public delegate void ConfigurationStatusChangedDelegate();
}
