namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Delegate for saving the channel configurations from the ConfigurationManager to a file.
    /// </summary>
    /// <param name="configurationFileName">The name of the file to save.</param>
    /// <param name="updateCurrentConfigurationFileName">If true the configuration manager's file name is updated.</param>
    /// <returns> Returns if the configuration was saved sucessfully.</returns>
    internal delegate bool SaveConfigurationDelegate(string configurationFileName, bool updateCurrentConfigurationFileName);
}
