namespace LanraTix.Instrumentation.Module
{
    public delegate void PortDelegate(Port port);

    public delegate void PortChangedDelegate(Port port, PortChangedItem portChangedItem);

    /// <summary>
    /// Tells PortChangedDelegate handlers which port setting changed.
    /// </summary>
    public enum PortChangedItem
    {
        Enabled,
        DistanceCompensation,
        PeakDetectionParameter,
        AcquireFullSpectrum,
        DetectionSettingId
    }
}
