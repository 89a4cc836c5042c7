namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Enum of the file type to be saved as.
    /// </summary>
    public enum ScreenShotImageFormat
    {
        /// <summary>
        /// Save as a Bitmap
        /// </summary>
        Bitmap = 1,

        /// <summary>
        /// Save as a jepg
        /// </summary>
        JPEG = 2
    }
}
