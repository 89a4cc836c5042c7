namespace LanraTix.Messaging
{
    /// <summary>
    /// Adds only a file name to the Text of IDortevikMessage.
    /// </summary>
    public interface IDortevikFtpMessage : IDortevikMessage
    {
        string FileName { get; set; }
    }
}
