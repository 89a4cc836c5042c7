namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Delegate for loading the channel configurations from the ConfigurationManager
    /// </summary>
    /// <param name="configuration">The configuration to load</param>
    internal delegate void LoadConfigurationDelegate(Configuration configuration);
}
