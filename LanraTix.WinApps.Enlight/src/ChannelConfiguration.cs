/*
 * Holds one channel's settings (its number, enabled flag, index of refraction and port list) in a
 * form XmlSerializer can write and read back. Create picks the concrete type from the module type,
 * sets the channel number, then adds Port.MaxPortCount port configurations in order.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace LanraTix.WinApps.Enlight
{
	using Channel = LanraTix.Instrumentation.Module.Channel;
	using Port = LanraTix.Instrumentation.Module.Port;
	
    /// <summary>
    /// Without this attribute, XmlSerializer could not write or read an SM130 instance held where a
    /// ChannelConfiguration is expected.
    /// </summary>
    [XmlInclude(typeof(ChannelConfigurationSM130))]
    public class ChannelConfiguration 
    {
  
		private int mChannelNumber;
		
		System.Collections.ObjectModel.Collection<PortConfiguration> mPorts;
		private bool mEnabled = true;
        private double mIndexOfRefraction = Channel.DefaultIndexOfRefraction;

		
        /// <summary>
        /// The parameterless constructor is what XmlSerializer calls. It starts the port list
        /// empty, and Create relies on that to append ports.
        /// </summary>
        public ChannelConfiguration()
		{ 				
			// initialize mPorts to a regular collection
			mPorts = new System.Collections.ObjectModel.Collection<PortConfiguration>();
		
		}
               
        public int ChannelNumber
        {
            get
            {
                return mChannelNumber;
            }
            set
            {
                mChannelNumber = value;
            }
        }

        
        public bool Enabled
        {
            get
            {
                return mEnabled;
            }
            set
            {
                mEnabled = value;
            }
        }

        public double IndexOfRefraction
        {
            get
            {
                return mIndexOfRefraction;
            }
            set
            {
                mIndexOfRefraction = value;
            }
        }

        
        public System.Collections.ObjectModel.Collection<PortConfiguration> Ports
        {
            get
            {
				return mPorts;
            }
            set
            {
                    mPorts = value;
            }
        }

		
        internal static ChannelConfiguration Create(int channelNumber, Instrumentation.Module.ModuleType moduleType)
		{			
			ChannelConfiguration c = null;
			
			switch (moduleType) {
				case Instrumentation.Module.ModuleType.Hyperion:
				case Instrumentation.Module.ModuleType.SM125:
					c = new ChannelConfiguration();
					break;
				case Instrumentation.Module.ModuleType.SM130:
					c = new ChannelConfigurationSM130();
					break;
				default:
					// Any other module type throws, so no partial configuration is returned.
					throw new Exception("ChannelConfiguration.Create does not have specifed Channel type for Module Type " + moduleType.ToString());
			}
			
			c.ChannelNumber = channelNumber;
		
            for (int i = 0; i < Port.MaxPortCount; i++)
            {
                // Port numbers interleave across channels. For example, if MaxChannelCount were 4,
                // channel 1 would get ports 1, 5, 9 and so on.
                PortConfiguration p = PortConfiguration.Create(channelNumber + (Channel.MaxChannelCount * i), moduleType);                
                // Adds through the field rather than the Ports property, so it always appends to
                // the list the constructor made.
                c.mPorts.Add(p);
            }

			return c;
		}        

        
    }


}
