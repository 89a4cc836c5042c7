/*
 * Adds gain in decibels and a noise threshold (starting at 200) to the base channel settings.
 * Create returns this type for SM130 modules.
 */
using Instrumentation = LanraTix.Instrumentation;

namespace LanraTix.WinApps.Enlight
{
	public class ChannelConfigurationSM130 : ChannelConfiguration
	{
		private double mGainInDb;
		private int mNoiseThreshold = 200;

		public ChannelConfigurationSM130()
			: base()
		{

		}
		
		public int NoiseThreshold
		{
			get { return mNoiseThreshold; }
			set { mNoiseThreshold = value; }
		}
		public double GainInDb
		{
			get { return mGainInDb; }
			set { mGainInDb = value; }
		}
	}

}
