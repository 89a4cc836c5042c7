/*
 * Describes an SM130 port: it extends the base configuration text with its channel's gain and
 * noise threshold, and rebuilds the spectral peaks from each sensor sync. The channel must be a
 * ChannelSM130.
 */
using System;
using System.Text;
using LanraTix.Calculation;
using LanraTix.Instrumentation.Helpers;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Data;

namespace LanraTix.Instrumentation.Module.SM130
{
    /// <summary>
    /// The port subclass of the SM130 platform.
    /// </summary>
    public class PortSM130 : Port
    {
        internal PortSM130(Int32 portNumber, Instrumentation.Module.Channel channel)
            : base(portNumber, channel)
        { }

        /// <summary>
        /// Gets the current configuration settings of the port.
        /// </summary>
        public override string Configuration
        {
            get
            {
                // Starts from the base text; 500 is only the initial capacity.
                StringBuilder sb = new StringBuilder(base.Configuration, 500);
                if (Enabled)
                {
                    // The cast throws InvalidCastException for other channel types; F1 shows a
                    // gain of 12.34 as "12.3".
                    sb.AppendFormat("\tGain (dB): {0:F1} dB\r\n\tNoise Thresh.: {1}\r\n", ((ChannelSM130)Channel).GainInDb, ((ChannelSM130)Channel).NoiseThreshold);
                }

                return sb.ToString();
            }
        }

        internal override void SynchronizeSensors(double[] peakWavelengths)
        {
            // The base sync runs first; the peak collection and count are then replaced using the
            // full array length.
            base.SynchronizeSensors(peakWavelengths);
            mSpectralPeaks = SpectralPeakCollection.Create(peakWavelengths, peakWavelengths.Length, this);
            mNumberOfPeakWavelengths = peakWavelengths.Length;
        }
    }
};
