namespace LanraTix.WinApps.Enlight
{
    /// <summary>
    /// Instrument Views that are supported.
    /// </summary>
    public enum InstrumentView
    {
        /// <summary>
        /// The spectral response graph.
        /// </summary>
        SpectralResponseGraph = 0,

        /// <summary>
        /// The spectral response peak detection listview.
        /// </summary>
        SpectralPeaksListViews = 1,

        /// <summary>
        /// The fft response graph.
        /// </summary>
        FftResponseGraph = 2,

        /// <summary>
        /// The wavelength response graph.
        /// </summary>
        WavelengthResponseGraph = 3
    }
}
