namespace LanraTix.Instrumentation.Module
{
    public delegate void ChannelDelegate(Channel channel);

    public delegate void ChannelChangedDelegate(Channel channel, ChannelChangedItem channelChangedItem);

    /// <summary>
    /// Tells ChannelChangedDelegate handlers which channel setting changed.
    /// </summary>
    public enum ChannelChangedItem
    {
        Enabled,
        IndexOfRefraction,
        NoiseThreshold,
        Gain
    }
}
