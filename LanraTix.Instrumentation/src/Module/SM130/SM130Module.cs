using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Text;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module.Connection;

namespace LanraTix.Instrumentation.Module.SM130
{
   public class SM130Module : DortevikModuleBase, IDataInterleave
   {
      #region Constants and Embedded Types

      private const string mRequiredFirmwareVersion = "2.0h";
      private static readonly IPAddress mDefaultIpAddress = IPAddress.Parse( "10.0.0.126" );
      private const int mDefaultDataInterLeave = 1;
      private const int mDefaultWavelengthTrackingWindowInPicometers = 500;
      private const int mDefaultDataRateInHz = 1000;
      private const double mDefaultFullSpectrumMinimum = 0;
      private const double mDefaultFullSpectrumMaximum = 65535;
      private const double mDefaultWavelengthRangeMinimum = 1510;
      private const double mDefaultWavelengthRangeMaximum = 1590;
      private const double mLevelRangeMinimum = -1000;
      private const double mLevelRangeMaximum = 4000;
      private const double mWavelengthScaleFactor = 10000.0;
      private const double mResponseScaleFactor = 100.0;
      private const string mFullSpectrumDescription = "";
      private const string mLevelDescription = "Level (AU)";
      private const int mDefaultPort = 1852;

      private const int mFullSpectrumDataSizeInBytes = 65536;
      private const int mDefaultSpectralResponseNumberOfPoints = 32768;
      private const int mStatusHeaderSizeInBytes = 88;
      private const int mStatusHeaderSwitchPositionOffset = 6;
      private const int mStatusHeaderSwitchPositionMask = 0x03;
      private const int mStatusHeaderTriggerModeOffset = 6;
      private const int mStatusHeaderTriggerModeMask = 0x30;
      private const int mStatusHeaderMuxLevelMask = 0x12;
      private const int mStatusHeaderMuxLevelShift = 2;
      private const uint mStatusHeaderWavelengthTrackingFaultMask = 0x0F;
      private const int mStatusHeaderDutPeakCountOffset = 16;
      private const int mStatusHeaderDutPeakCountSizeInBytes = 2;
      private const int mStatusHeaderWavelengthTrackingFaultOffset = 27;
      private const int mStatusHeaderTimeStampMicroSecondsOffset = 32;
      private const int mStatusHeaderTimeStampSecondsOffset = 36;
      private const int mStatusHeaderError = 47;
      private const int mStatusHeaderRemainingBufferOffset = 48;
      private const int mStatusHeaderGranularityOffset = 72;
      private const int mStatusHeaderWavelengthStartOffset = 80;
      private const int mStatusHeaderWavelengthStopOffset = 84;
      private const int mCommandResponsePeakSizeInBytes = 4;
      private const int mCommandResponseLevelSizeInBytes = 2;
      private const int mCommandResponseCountSizeInBytes = 4;
      private const int mDefaultHardwareRateInHz = 1000;
      private const int mBufferLowLogEventDelayInSeconds = 30;
      private const int mWavelengthTrackingEventDelayInSeconds = 300;

      #endregion

      #region Fields

      private uint mGranularity = 1;
      private ITcpConnection mSpectralPeakConnection;
      private ITcpConnection mSpectralResponseConnection;
      private int mRemainingBufferPercentage;
      private Thread mSpectralPeakThread;
      private Thread mSpectralResponseThread;
      private ModuleCapabilities mModuleCapabilities = ModuleCapabilities.DataInterleave |
                                                       ModuleCapabilities.WavelengthTracking |
                                                       ModuleCapabilities.DistanceCompensation |
                                                       ModuleCapabilities.SpectralResponseAveraging |
                                                       ModuleCapabilities.FirmwareUpgrade |
                                                       ModuleCapabilities.DataBuffering |
                                                       ModuleCapabilities.PeakAveraging |
                                                       ModuleCapabilities.InternalDiagnosticRetrieval |
                                                       ModuleCapabilities.DistanceEstimation |
                                                       ModuleCapabilities.OpticalMultiplexor |
                                                       ModuleCapabilities.FFT;

      private DateTime mLastBufferLowDateTime = DateTime.MinValue;
      private DateTime mLastWavelengthTrackingDateTime = DateTime.MinValue;
      private bool? mFullSpectrumEnabled = null;
      private double? mFullSpectrumMinimum = null;
      private double? mFullSpectrumMaximum = null;
      private double? mWavelengthRangeMinimum = null;
      private double? mWavelengthRangeMaximum = null;
      private int mDataInterleave = mDefaultDataInterLeave;
      private bool mWavelengthTrackingEnabled = false;
      private bool mPeakWavelengthPauseRequested = false;
      private bool mPeakWavelengthPaused = false;
      private bool mPeakAmplitudePauseRequested = false;
      private bool mPeakAmplitudePaused = false;

      #endregion

      #region Constructors

      public SM130Module() :
         base( ModuleType.SM130 )
      {
      }

      public SM130Module( IPAddress ipAddress, int timeout ) :
         base( ipAddress, timeout, mDefaultPort, ModuleType.SM130 )
      {
      }

      #endregion

      #region Properties

      public static IPAddress DefaultIPAddress
      {
         get
         {
            return mDefaultIpAddress;
         }
      }

      public static int DefaultPort
      {
         get
         {
            return mDefaultPort;
         }
      }
      
      private int MinimumDataRateDivider
      {
         get
         {
            return Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "GET_MIN_DATA_RATE_DIVIDER" ) ), CultureInfo.InvariantCulture.NumberFormat );
         }
      }
      
      private int HardwareClockDivider
      {
         get
         {
            return Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "GET_HWCLK_DIVIDER" ) ), CultureInfo.InvariantCulture.NumberFormat );
         }
      }
      
      private bool TwoKHzModeEnabled
      {
         get
         {
            return Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "GET_2KHZ_MODE" ) ), CultureInfo.InvariantCulture.NumberFormat ) == 1;
         }
     }

      protected override ModuleCapabilities ModuleCapabilities
      {
         get
         {
            return mModuleCapabilities;
         }
      }

      protected override string ModelConfiguration
      {
         get
         {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat( "Data Interleave: {0}\r\n", DataInterleave );
            return sb.ToString();
         }
      }

      protected override int DefaultHardwareRateInHz
      {
         get
         {
            return mDefaultHardwareRateInHz;
         }
      }

      public override bool IsBetaVersion
      {
         get
         {
            string firmwareVersion = FirmwareVersion;
            // Versions below 1 count as beta. The last character is dropped on the same basis as
            // in FirmwareUpdateRequired.
            return Convert.ToDouble( firmwareVersion.Substring( 0, firmwareVersion.Length - 1 ), CultureInfo.InvariantCulture.NumberFormat ) < 1;
         }
      }

      public override bool Ready
      {
         get
         {
            bool ready = false;

            if ( CommandConnection.IsConnected )
            {
               try
               {
                  string dortevikStatus = Encoding.ASCII.GetString( ExecuteCommand( "READY?" ) );
                  // The response counts as ready if it is "1" or longer than one character. Any
                  // failure counts as not ready.
                  ready = ( dortevikStatus.Length > 1 ) | ( dortevikStatus == "1" );
               }
               catch
               {
               }
            }

            return ready;
         }
      }

      public override string RequiredFirmwareVersion
      {
         get
         {
            return mRequiredFirmwareVersion;
         }
      }

      public override bool Paused
      {
         get
         {
            return mPeakWavelengthPaused && mPeakAmplitudePaused;
         }
      }

      public override double ClientDataRateInHz
      {
         get
         {
            // The client rate is the base rate divided by the interleave. Example: 1000 Hz with
            // interleave 4 gives 250 Hz.
            return base.ClientDataRateInHz / DataInterleave;
         }
      }

      public override int DataInterleave
      {
         get
         {
            return mDataInterleave;
         }
      }

      public override int RemainingBufferPercentage
      {
         get
         {
            return mRemainingBufferPercentage;
         }
      }

      /// <summary>
      /// Cached after the first successful read while connected. Until then, a failure leaves the
      /// cache empty so the next call tries again.
      /// </summary>
      public override double FullSpectrumMinimum
      {
         get
         {
            if ( !mFullSpectrumMinimum.HasValue )
            {
               if ( IsConnected )
               {
                  try
                  {
                     mFullSpectrumMinimum = GetModuleCountFromWavelength( WavelengthRangeMinimum );
                  }
                  catch
                  {
                  }
               }
            }

            // Without a cached value this returns 0, unlike the other range getters, which fall
            // back to their defaults.
            return mFullSpectrumMinimum.GetValueOrDefault();
         }
      }

      public override double FullSpectrumMaximum
      {
         get
         {
            if ( !mFullSpectrumMaximum.HasValue )
            {
               if ( IsConnected )
               {
                  try
                  {
                     mFullSpectrumMaximum = GetModuleCountFromWavelength( WavelengthRangeMaximum );
                  }
                  catch
                  {
                  }
               }
            }

            return mFullSpectrumMaximum ?? mDefaultFullSpectrumMaximum;
         }
      }

      public override double WavelengthRangeMinimum
      {
         get
         {
            if ( !mWavelengthRangeMinimum.HasValue )
            {
               if ( IsConnected )
               {
                  try
                  {
                     mWavelengthRangeMinimum = Convert.ToDouble( Encoding.ASCII.GetString( ExecuteCommand( "GET_LOWER_WVL_LIMIT" ) ), CultureInfo.InvariantCulture.NumberFormat );
                  }
                  catch
                  {
                  }
               }
            }

            return mWavelengthRangeMinimum ?? mDefaultWavelengthRangeMinimum;
         }
      }

      public override double WavelengthRangeMaximum
      {
         get
         {
            if ( !mWavelengthRangeMaximum.HasValue )
            {
               if ( IsConnected )
               {
                  try
                  {
                     mWavelengthRangeMaximum = Convert.ToDouble( Encoding.ASCII.GetString( ExecuteCommand( "GET_UPPER_WVL_LIMIT" ) ), CultureInfo.InvariantCulture.NumberFormat );
                  }
                  catch
                  {
                  }
               }
            }

            return mWavelengthRangeMaximum ?? mDefaultWavelengthRangeMaximum;
         }
      }

      public override double LevelRangeMinimum
      {
         get
         {
            return mLevelRangeMinimum;
         }
      }

      public override double LevelRangeMaximum
      {
         get
         {
            return mLevelRangeMaximum;
         }
      }

      public override string FullSpectrumDescription
      {
         get
         {
            return mFullSpectrumDescription;
         }
      }

      public override string LevelDescription
      {
         get
         {
            return mLevelDescription;
         }
      }

      public override bool FullSpectrumEnabled
      {
         get
         {
            if ( !mFullSpectrumEnabled.HasValue )
            {
               if ( IsConnected )
               {
                  try
                  {
                     string response = Encoding.ASCII.GetString( ExecuteCommand( "GET_CAPABILITIES" ) );
                     // Bit 0 of the capability word tells whether full-spectrum acquisition is
                     // available.
                     mFullSpectrumEnabled = ( 0x01 & Convert.ToInt32( response, CultureInfo.InvariantCulture.NumberFormat ) ) > 0;
                  }
                  catch
                  {
                  }
               }
            }

            return mFullSpectrumEnabled.GetValueOrDefault( false );
         }
      }

      #endregion

      #region Methods

      private bool SetDataInterleave()
      {
         bool success = true;

         if ( mSpectralPeakConnection.IsConnected )
         {
            try
            {
               DortevikCommand command = new DortevikCommand( "SET_DATA_INTERLEAVE", new string[] { DataInterleave.ToString( CultureInfo.InvariantCulture.NumberFormat ) }, mSpectralPeakConnection );
               // Sent under the peak connection lock so it does not interleave with the streaming
               // thread's receives.
               lock ( mSpectralPeakConnection )
               {
                  command.Send();
               }
            }
            catch ( Exception exception )
            {
               LogEvent( "Set data interleave failed: " + DortevikException.GetAllMessages( exception ), DortevikEventSeverity.Alarm );
               success = false;
            }
         }

         return success;
      }

#region spectral peak streaming

      private void ScanSpectralPeaks()
      {
         Thread.CurrentThread.Name = "SM130 Acquire Spectral Peak Thread";

         DortevikCommand command = null;
         bool noPeaksFound = false;
         int switchPosition;
         int port;
         uint wavelengthTrackingFault;
         int[] subChannelPeakCounts = new int[0];
         int numberOfSwitchPositions = DortevikModuleBase.GetNumberOfSwitchPositions( MuxLevel );
         int maxDutChannels = Channel.MaxChannelCount;
         int commandResponseOffset;
         bool[] wavelengthTrackingFaults = new bool[maxDutChannels * LanraTix.Instrumentation.Module.Port.MaxPortCount];
         double[][] wavelengths = new double[maxDutChannels * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
         double[] subChannelWavelengths;
         int subChannelIndex;
         int[] expectedCommandResponseSize = null;

         // The order in which switch positions arrive on the stream. Each entry is the port index
         // used to pick that response's expected size.
         switch ( MuxLevel )
         {
            case MuxLevel.OneToOne:
               subChannelPeakCounts = new int[1];
               break;
            case MuxLevel.OneToTwo:
               subChannelPeakCounts = new int[] { 0, 1 };
               break;
            case MuxLevel.OneToFour:
               subChannelPeakCounts = new int[] { 0, 1, 2, 3 };
               break;
            default:
               break;
         }

         while ( ScanningEnabled )
         {
            if ( !mPeakWavelengthPaused
              && !mPeakWavelengthPauseRequested )
            {
               try
               {
                  if ( !mSpectralPeakConnection.IsConnected )
                  {
                     if ( mSpectralPeakConnection.Connect() )
                     {
                        // Settings are sent again only after a reconnect that follows a failure,
                        // not on the first connect.
                        if ( mFailedConnectionAttempts > 0 )
                        {
                           TransmitSettingsToModule();
                        }

                        command = new DortevikCommand( "SET_DATA_INTERLEAVE", new string[] { DataInterleave.ToString( CultureInfo.InvariantCulture.NumberFormat ) }, mSpectralPeakConnection );
                        command.Execute();

                        command = new DortevikCommand( "SET_USE_STREAM_TOKENS", new string[] { "0" }, mSpectralPeakConnection );
                        command.Execute();

                        command = new DortevikCommand( "SET_STREAMING_DATA", new string[] { "1" }, mSpectralPeakConnection );
                        command.Execute();

                        // Reads and discards streamed frames until one reports the switch position
                        // equal to (int)MuxLevel. This lines the loop below up with the sequence
                        // in subChannelPeakCounts.
                        do
                        {
                           lock ( mSpectralPeakConnection )
                           {
                              command.Receive();
                           }

                           switchPosition = command.CommandResponse[mStatusHeaderSwitchPositionOffset] & mStatusHeaderSwitchPositionMask;
                        } while ( switchPosition != (int)MuxLevel );

                        SetScanningStatus( true );
                        // Peaks are signed 32-bit counts that are divided by this granularity. It
                        // is read once per connection, from the frame that passed the sync check.
                        mGranularity = BitConverter.ToUInt32( command.CommandResponse, mStatusHeaderGranularityOffset );

                        // Each port's frame is the header plus 4 bytes for every tracked peak of
                        // each port of the module's channels at that index, enabled or not.
                        // Example: ports with 3 and 2 peaks at index 0 give 88+12+8 = 108.
                        expectedCommandResponseSize = new int[] { mStatusHeaderSizeInBytes, mStatusHeaderSizeInBytes, mStatusHeaderSizeInBytes, mStatusHeaderSizeInBytes };

                        foreach ( Port p in Ports )
                        {
                           if ( p.Channel.ChannelIndex < NumberOfEnabledChannels )
                           {
                              wavelengths[p.SubChannelIndex] = new double[p.TrackedPeakWavelengthCount];
                              expectedCommandResponseSize[p.PortIndex] += ( p.TrackedPeakWavelengthCount * mCommandResponsePeakSizeInBytes );
                           }
                        }

                        mFailedConnectionAttempts = 0;

                        LogEvent( "Peak wavelength streaming started.", DortevikEventSeverity.Information );
                     }
                     else
                     {
                        throw new DortevikException( "Unable to connect to Module." );
                     }
                  }

                  if ( mSpectralPeakConnection.IsConnected )
                  {
                     for ( int index = 0; index < subChannelPeakCounts.Length; index++ )
                     {
                        port = subChannelPeakCounts[index];
                        lock ( mSpectralPeakConnection )
                        {
                           command.Receive();
                        }

                        // Error code 9 in the header marks a frame with no peaks. Such frames skip
                        // the size warning and the buffer and update handling below.
                        noPeaksFound = ( command.CommandResponse[mStatusHeaderError] == 9 );

                        // A size mismatch drops the frame. The wavelengths from the last good
                        // frame stay in place.
                        if ( command.CommandResponseLength == expectedCommandResponseSize[port] )
                        {
                           wavelengthTrackingFault = command.CommandResponse[mStatusHeaderWavelengthTrackingFaultOffset] & mStatusHeaderWavelengthTrackingFaultMask;

                           commandResponseOffset = mStatusHeaderSizeInBytes;

                           for ( int channelIndex = 0; channelIndex < NumberOfEnabledChannels; channelIndex++ )
                           {
                              // Sub-channel index is channelIndex * MaxChannelCount + port. The
                              // port is taken from the mux order, not from the loop position.
                              subChannelIndex = channelIndex * Channel.MaxChannelCount + port;

                              // The low bits of the fault byte hold one flag per channel. Shifting
                              // right brings the next channel's flag into bit 0.
                              wavelengthTrackingFaults[subChannelIndex] = ( wavelengthTrackingFault & 0x01 ) != 0x00;
                              if ( wavelengthTrackingFaults[subChannelIndex] )
                              {
                                 // Logs a tracking fault at most once every 300 seconds across all
                                 // channels. The shared timestamp means faults on other channels
                                 // in that window are not logged.
                                 if ( DateTime.Now.Subtract( mLastWavelengthTrackingDateTime ).TotalSeconds > mWavelengthTrackingEventDelayInSeconds )
                                 {
                                    mLastWavelengthTrackingDateTime = DateTime.Now;
                                    LogEvent( string.Format( "Wavelength tracking fault on Ch. {0}.", channelIndex + 1 ), DortevikEventSeverity.Warning );
                                 }
                              }

                              wavelengthTrackingFault >>= 1;

                              subChannelWavelengths = wavelengths[subChannelIndex];
                              for ( int peakWavelengthIndex = 0; peakWavelengthIndex < subChannelWavelengths.Length; peakWavelengthIndex++ )
                              {
                                 subChannelWavelengths[peakWavelengthIndex] = (double)BitConverter.ToInt32( command.CommandResponse, commandResponseOffset ) / mGranularity;
                                 commandResponseOffset += 4;
                              }
                           }
                        }
                        else
                        {
                           if ( !noPeaksFound )
                           {
                              string actualResponseSizes = string.Empty;

                              for ( int pkCountIndex = 0; pkCountIndex < 4; pkCountIndex++ )
                              {
                                 actualResponseSizes += BitConverter.ToInt16( command.CommandResponse, mStatusHeaderDutPeakCountOffset + pkCountIndex * mStatusHeaderDutPeakCountSizeInBytes );
                                 actualResponseSizes += " ";
                              }

                              LogEvent( string.Format( "Error Code {0} received. Peak Streaming command response size was incorrect: {1} of {2} bytes received. {3}", 
                                                       command.CommandResponse[mStatusHeaderError], 
                                                       command.CommandResponseLength, 
                                                       expectedCommandResponseSize[port], 
                                                       actualResponseSizes ), 
                                                       DortevikEventSeverity.Warning );
                           }
                        }
                     }

                     lock ( this )
                     {
                        // Uses the header of the last frame received in this cycle.
                        mRemainingBufferPercentage = command.CommandResponse[mStatusHeaderRemainingBufferOffset];

                        if ( !noPeaksFound )
                        {
                           if ( mRemainingBufferPercentage < 90 )
                           {
                              // Once the buffer is below 90%, a warning is logged at most every 30
                              // seconds. It becomes an error below 10%.
                              if ( DateTime.Now.Subtract( mLastBufferLowDateTime ).TotalSeconds > mBufferLowLogEventDelayInSeconds )
                              {
                                 mLastBufferLowDateTime = DateTime.Now;
                                 LogEvent( string.Format( "Streaming data buffer is low: {0}%.", mRemainingBufferPercentage ), mRemainingBufferPercentage < 10 ? DortevikEventSeverity.Alarm : DortevikEventSeverity.Warning );
                              }
                           }

                           // Seconds plus microseconds from the header. Example: 12 s and 250000
                           // µs give 12.25.
                           mTimeStamp = BitConverter.ToUInt32( command.CommandResponse, mStatusHeaderTimeStampSecondsOffset ) +
                                        BitConverter.ToUInt32( command.CommandResponse, mStatusHeaderTimeStampMicroSecondsOffset ) / 1000000.0;

                           foreach ( Channel channel in Channels )
                           {
                              if ( channel.Enabled )
                              {
                                 foreach ( Port p in channel.Ports )
                                 {
                                    if ( p.Enabled )
                                    {
                                       p.WavelengthTrackingFault = wavelengthTrackingFaults[p.SubChannelIndex];

                                       subChannelWavelengths = wavelengths[p.SubChannelIndex];
                                       for ( int peakWavelengthIndex = 0; peakWavelengthIndex < subChannelWavelengths.Length; peakWavelengthIndex++ )
                                       {
                                          p.PeakWavelengths[peakWavelengthIndex] = subChannelWavelengths[peakWavelengthIndex];
                                       }

                                       p.Sensors.Update( subChannelWavelengths, subChannelWavelengths.Length );
                                    }
                                 }
                              }
                           }

                           OnPeakWavelengthsUpdated();
                        }
                     }
                  }
                  else
                  {
                     Thread.Sleep( 1000 );
                  }
               }
               catch ( Exception exception )
               {
                  mSpectralPeakConnection.Close();

                  // Scanning status is set to false only on the first failure in a run of
                  // failures. The counter also tells the next successful connect to send settings
                  // again.
                  if ( ( ++mFailedConnectionAttempts ) == 1 )
                  {
                     SetScanningStatus( false );
                  }

                  Trace.WriteLine( "-- Peak streaming threw an exception: " + DortevikException.GetAllMessages( exception ) + exception.StackTrace );
                  LogEvent( string.Format( "Peak Wavelength streaming has failed with the following error: {0}", DortevikException.GetAllMessages( exception ) ), DortevikEventSeverity.Alarm );
                  Thread.Sleep( 2000 );
               }
            }
            else
            {
               // A pause is honoured only here, between whole cycles. Pause() spins until both
               // threads set their paused flag.
               mPeakWavelengthPauseRequested = false;
               mPeakWavelengthPaused = true;

               Thread.Sleep( 10 );
            }
         }

         if ( mSpectralPeakConnection != null
           && mSpectralPeakConnection.IsConnected )
         {
            try
            {
               command = new DortevikCommand( "SET_STREAMING_DATA", new string[] { "0" }, mSpectralPeakConnection );
               command.Send();

               // After streaming is turned off, already buffered frames are drained until one ends
               // with the eight-character end token.
               do
               {
                  command.Receive();
               } while ( Encoding.ASCII.GetString( command.CommandResponse, command.CommandResponseLength - 8, 8 ) != "ZZZZZZZZ" );
            }
            catch
            {
               LogEvent( "Peak wavelength streaming has been killed (failed to receive end streaming token).", DortevikEventSeverity.Information );
            }
            finally
            {
               if ( mSpectralPeakConnection != null )
               {
                  mSpectralPeakConnection.Close();
               }

               LogEvent( "Peak wavelength streaming stopped.", DortevikEventSeverity.Information );
            }
         }
      }

#endregion

#region spectral response streaming

      private void ScanSpectralResponse()
      {
         Thread.CurrentThread.Name = "SM130 Acquire Amplitude Levels Thread";

         byte[] response = null;
         int channelNumber = -1;
         int switchPosition;
         int pointsPerDutChannel = 1;
         int numberOfSwitchPositions = DortevikModuleBase.GetNumberOfSwitchPositions( MuxLevel );
         int respOffset;
         int fullSpectrumStartPoint = 0;
         int fullSpectrumStopPoint;
         double fullSpectrumOffset;
         double fullSpectrumScale = 1.0;
         int[ ] peakCounts = new int[ Channels.Count ];
         int[ ][ ] bins = new int[ Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount ][ ];
         double[ ][ ] wavelengths = new double[ Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount ][ ];
         double[ ][ ] levels = new double[ Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount ][ ];
         double[ ] subChannelWavelengths;
         double[ ] subChannelLevelValues;
         ModuleEventArgs eventArgs = new ModuleEventArgs( this );
         Port port;
         int peakCount;
         bool spectralResponseRequired;
         ModuleEventArgs levelsUpdatedEventArgs = new ModuleEventArgs( this );
         double[ ][ ] spectralResponse = new double[ Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount ][ ];
         DortevikCommand setAmpChannelCmd = null;
         string[ ] parameters = new string[ 1 ];
         DortevikCommand getRawSpectrumCmd = null;
         DortevikCommand getWavelengthLevelCountCmd = null;

         while ( ScanningEnabled )
         {
            if ( !mPeakAmplitudePaused
              && !mPeakAmplitudePauseRequested )
            {
               try
               {
                  if ( !mSpectralResponseConnection.IsConnected )
                  {
                     if ( mSpectralResponseConnection.Connect() )
                     {
                        setAmpChannelCmd = new DortevikCommand( "SET_AMP_CH", parameters, mSpectralResponseConnection );
                        getRawSpectrumCmd = new DortevikCommand( "GET_RAW_SPECTRUM", null, mSpectralResponseConnection );
                        getWavelengthLevelCountCmd = new DortevikCommand( "GET_WVL_LVL_CNTS", null, mSpectralResponseConnection );

                        // Refresh the raw spectrum so the full spectrum min/max are available.

                        getRawSpectrumCmd.Execute();
                        response = getRawSpectrumCmd.CommandResponse;

                        // The 32768 raw points are split evenly across the switch positions.
                        pointsPerDutChannel = mDefaultSpectralResponseNumberOfPoints / numberOfSwitchPositions;

                        fullSpectrumOffset = 0;
                        // Count units per spectrum point. Example: with OneToTwo giving 2 switch
                        // positions, pointsPerDutChannel is 16384 and the scale is 65536/16384 = 4
                        // counts per point.
                        fullSpectrumScale = (mDefaultFullSpectrumMaximum - fullSpectrumOffset + 1) / pointsPerDutChannel;

                        // The module counts are mapped to point indices, and the stop point is
                        // clamped so a read never runs past the switch position's block.
                        fullSpectrumStartPoint = (int)( FullSpectrumMinimum / fullSpectrumScale );
                        fullSpectrumStopPoint = System.Math.Min( (int)( FullSpectrumMaximum / fullSpectrumScale ), pointsPerDutChannel - 1 );

                        foreach ( PortSM130 p in Ports )
                        {
                           // The second check repeats the first, so every port on an enabled
                           // channel gets buffers whether or not the port itself is enabled.
                           if ( p.Channel.Enabled && p.Channel.Enabled )
                           {
                              // Sized from the start and stop points computed above, so these
                              // buffers are valid only until the connection is rebuilt.
                              spectralResponse[p.SubChannelIndex] = new double[fullSpectrumStopPoint - fullSpectrumStartPoint + 1];
                              bins[p.SubChannelIndex] =  new int[p.TrackedPeakWavelengthCount];
                              wavelengths[p.SubChannelIndex] = new double[p.TrackedPeakWavelengthCount];
                              levels[p.SubChannelIndex] = new double[p.TrackedPeakWavelengthCount];
                           }
                        }

                        LogEvent( "Amplitude level acquistion has been started.", DortevikEventSeverity.Information );
                     }
                     else
                     {
                        throw new DortevikException( "Unable to connect to Module." );
                     }
                  }

                  if ( ( AcquireSpectralPeaks || AcquireSpectralResponse ) )
                  {
                     foreach ( Channel ch in Channels )
                     {
                        if ( ch.Enabled )
                        {
                           if ( ch.HasPortEnabled )
                           {
                              if ( ch.AcquireSpectralResponse || ch.AcquireSpectralPeaks )
                              {
                                 // SET_AMP_CH is sent only when the channel changes. With a single
                                 // active channel, the loop instead sleeps 200 ms on each pass.
                                 if ( ( ch.ChannelNumber ) != channelNumber )
                                 {
                                    parameters[0] = ch.ChannelNumber.ToString( CultureInfo.InvariantCulture.NumberFormat );
                                    setAmpChannelCmd.Arguments = parameters;
                                    setAmpChannelCmd.Execute();
                                    response = setAmpChannelCmd.CommandResponse;

                                    channelNumber = ch.ChannelNumber;
                                    spectralResponseRequired = true;
                                 }
                                 else
                                 {
                                    Thread.Sleep( 200 );
                                    spectralResponseRequired = false;
                                 }

                                 if ( FullSpectrumEnabled
                                   && ch.AcquireSpectralResponse )
                                 {
                                    getRawSpectrumCmd.Execute();
                                    response = getRawSpectrumCmd.CommandResponse;

                                    spectralResponseRequired = false;

                                    for ( int switchPositionIndex = 0; 
                                          switchPositionIndex < numberOfSwitchPositions;
                                          switchPositionIndex++ )
                                    {
                                       port = ch.Ports[switchPositionIndex];

                                       subChannelLevelValues = spectralResponse[port.SubChannelIndex];

                                       // The raw spectrum holds pointsPerDutChannel 2-byte samples
                                       // per switch position, one block after another after the
                                       // header. Each read begins at the start of its block plus
                                       // fullSpectrumStartPoint.
                                       respOffset = mStatusHeaderSizeInBytes + 2 * ( switchPositionIndex * pointsPerDutChannel + fullSpectrumStartPoint );
                                       for ( int fullSpectrumIndex = 0; 
                                             fullSpectrumIndex < subChannelLevelValues.Length;
                                             fullSpectrumIndex++ )
                                       {
                                          subChannelLevelValues[fullSpectrumIndex] = BitConverter.ToInt16( response, respOffset );
                                          respOffset += 2;
                                       }
                                    }
                                 }

                                 if ( ch.AcquireSpectralPeaks )
                                 {
                                    if ( spectralResponseRequired )
                                    {
                                       // Gives the module time after a channel switch before
                                       // wavelength and level counts are read.
                                       Thread.Sleep( 250 );
                                    }

                                    for ( int switchPositionIndex = 0; 
                                          switchPositionIndex < numberOfSwitchPositions;
                                          switchPositionIndex++ )
                                    {
                                       port = ch.Ports[switchPositionIndex];
                                       if ( port.Enabled )
                                       {
                                          // Keeps polling until the response's switch position
                                          // matches the port being read. The loop also stops when
                                          // scanning is turned off.
                                          do
                                          {
                                             getWavelengthLevelCountCmd.Execute();
                                             response = getWavelengthLevelCountCmd.CommandResponse;

                                             switchPosition = ( response[mStatusHeaderSwitchPositionOffset] & mStatusHeaderSwitchPositionMask );
                                          } while ( ( switchPosition != switchPositionIndex )
                                                  && ( switchPositionIndex < DortevikModuleBase.GetNumberOfSwitchPositions( MuxLevel ) )
                                                  && ScanningEnabled );

                                          // The loop above can end on ScanningEnabled alone, so
                                          // data is parsed only when the position actually
                                          // matches.
                                          if ( switchPosition == switchPositionIndex )
                                          {
                                             int respPeakCountOffset = mStatusHeaderDutPeakCountOffset;
                                             respOffset = mStatusHeaderSizeInBytes;
                                             int respLevelOffset = mStatusHeaderSizeInBytes;
                                             int respBinOffset = 0;

                                             for ( int index = 0; index < peakCounts.Length; index++ )
                                             {
                                                // Get the number of peaks for each dut channel (same data).

                                                peakCounts[index] = BitConverter.ToInt16( response, respPeakCountOffset );
                                                respPeakCountOffset += 2;

                                                // Summed over every channel, not only earlier ones,
                                                // because the level block starts only after all peak
                                                // data.
                                                respLevelOffset += ( 4 * peakCounts[index] );

                                                if ( index < ch.ChannelIndex )
                                                {
                                                   // Point to beginning of peaks for the channel.

                                                   respOffset += ( 4 * peakCounts[index] );

                                                   respLevelOffset += ( 2 * peakCounts[index] );

                                                   respBinOffset += ( 4 * peakCounts[index] );
                                                }

                                             }
                                             peakCount = peakCounts[ch.ChannelIndex];

                                             // The bins follow all of the levels, so the bin
                                             // offset is this channel's level offset plus the level
                                             // bytes of this and later channels.
                                             // Example: counts {2,3}, channel index 1.
                                             // respLevelOffset ends at 88+20+4=112, respBinOffset is
                                             // 8 before this line, and the bins start at
                                             // 8+112+6=126.
                                             respBinOffset += respLevelOffset + ( 2 * peakCounts.Skip( ch.ChannelIndex ).Sum() );

                                             subChannelWavelengths = wavelengths[port.SubChannelIndex];
                                             subChannelLevelValues = levels[port.SubChannelIndex];

                                             for ( int peakIndex = 0; peakIndex < peakCount; peakIndex++ )
                                             {
                                                bins[port.SubChannelIndex][peakIndex] = BitConverter.ToInt32( response, respBinOffset );
                                                respBinOffset += 4;

                                                subChannelWavelengths[peakIndex] = (double)BitConverter.ToInt32( response, respOffset ) / mGranularity;
                                                respOffset += 4;

                                                subChannelLevelValues[peakIndex] = BitConverter.ToInt16( response, respLevelOffset );
                                                respLevelOffset += 2;
                                             }
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                        }
                     }

                     lock ( this )
                     {
                        foreach ( Port p in Ports )
                        {
                           if ( p.Channel.Enabled && p.Enabled )
                           {
                              // Ports that average copy the spectrum first. This stops the next
                              // acquisition pass from overwriting the array they keep.
                              p.Update( FullSpectrumMinimum, fullSpectrumScale, p.SpectralAverageCount > 1 ? (double[])spectralResponse[p.SubChannelIndex].Clone() : spectralResponse[p.SubChannelIndex] );
                              p.Update( bins[p.SubChannelIndex], wavelengths[p.SubChannelIndex], levels[p.SubChannelIndex], bins[p.SubChannelIndex].Length );
                           }
                        }

                        OnAmplitudeLevelsUpdated( levelsUpdatedEventArgs );
                     }
                  }
                  else
                  {
                     Thread.Sleep( 250 );
                  }
               }
               catch ( Exception exception )
               {
                  mSpectralResponseConnection.Close();
                  Trace.WriteLine( "-- Amplitude level acquisition threw an exception: " + DortevikException.GetAllMessages( exception ) + exception.StackTrace );
                  LogEvent( "Amplitude level acquisition has failed with the following error: " + DortevikException.GetAllMessages( exception ) + exception.StackTrace, DortevikEventSeverity.Alarm );
                  Thread.Sleep( 2000 );
               }
            }
            else
            {
               mPeakAmplitudePauseRequested = false;
               mPeakAmplitudePaused = true;

               Thread.Sleep( 100 );
            }
         }

         if ( mSpectralResponseConnection != null )
         {
            mSpectralResponseConnection.Close();
         }

         LogEvent( "Amplitude level acquistion has been stopped.", DortevikEventSeverity.Information );
      }

#endregion

      private bool ClearAllSensorAverages()
      {
         bool success = true;

         if ( CommandConnection.IsConnected )
         {
            try
            {
               ExecuteCommand( "SET_NUM_AVERAGES", "0" );
            }
            catch ( Exception )
            {
               success = false;
            }
         }

         return success;
      }

      private bool ClearAllSensorReferences()
      {
         bool success = true;

         if ( CommandConnection.IsConnected )
         {
            try
            {
               ExecuteCommand( "CLEAR_REFERENCE", "0" );
            }
            catch ( Exception )
            {
               success = false;
            }
         }

         return success;
      }

      private bool UseSensorReferences( bool useReferences )
      {
         bool success = true;

         if ( CommandConnection.IsConnected )
         {
            try
            {
               ExecuteCommand( "SET_USE_REFERENCES", useReferences ? "1" : "0" );
            }
            catch ( Exception )
            {
               success = false;
            }
         }

         return success;
      }

      protected override bool TransmitSettingsToModule()
      {
         bool success = true;

         // Non-short-circuit & makes every step run even after an earlier one fails. References
         // are turned off before they are cleared.
         return success &
                UseSensorReferences( false ) &
                ClearAllSensorReferences() &
                ClearAllSensorAverages() &
                base.TransmitSettingsToModule() &
                SetWavelengthTrackingWindow();
      }

      protected override bool SetWavelengthTrackingWindow()
      {
         bool success = true;

         if ( IsConnected )
         {
            try
            {
               // Turns the window in picometers into module counts using the count span over the
               // wavelength span. Example: counts 0 to 65535 over 1510 to 1590 nm with 500 pm
               // gives (int)(65535*0.5/80) = 409.
               int width = (int)( ( FullSpectrumMaximum - FullSpectrumMinimum ) * ( WavelengthTrackingWindow / 1000.0 / ( WavelengthRangeMaximum - WavelengthRangeMinimum ) ) );

               ExecuteCommand( "SET_SENSOR_BIN_WIDTH", width.ToString( CultureInfo.InvariantCulture.NumberFormat ) );
            }
            catch ( Exception exception )
            {
               LogEvent( "Set wavelength tracking failed (a disconnect/connect may be required to resolve): " + DortevikException.GetAllMessages( exception ), DortevikEventSeverity.Alarm );
               success = false;
            }
         }

         return success;
      }

      protected override bool ResetPeakWavelengthBins()
      {
         bool success = false;
         try
         {
            ExecuteCommand( "SET_ENABLE_SENSOR_BINS", "0" );
            // The short delays give the module time between disabling and re-enabling the sensor
            // bins.
            Thread.Sleep( 100 );
            ExecuteCommand( "SET_ENABLE_SENSOR_BINS", "1" );
            Thread.Sleep( 100 );
            success = true;
         }
         catch
         {
         }

         return success;
      }

      protected override bool ClearAllSensorLocations()
      {
         bool success = true;

         if ( CommandConnection.IsConnected )
         {
            try
            {
               ExecuteCommand( "SET_SENSOR_LOCATION", "0" );
            }
            catch ( Exception )
            {
               success = false;
            }
         }

         return success;
      }

      protected override string GetIDN()
      {
         string idn = Encoding.ASCII.GetString( ExecuteCommand( "GET_DORTEVIK_IDN" ) );

         if ( idn.ToUpper().Contains( "!INVALID COMMAND OR ARGUMENT" ) )
         {
            idn = string.Empty;
         }

         return idn;
      }

      protected override string GetSerialNumber()
      {
         string serialNumber = Encoding.ASCII.GetString( ExecuteCommand( "GET_SN" ) );
         return serialNumber.Substring( 0, serialNumber.Length );
      }

      protected override string GetFirmwareVersion()
      {
         return Encoding.ASCII.GetString( ExecuteCommand( "GET_FIRMWARE_VER" ) );
      }

      protected override int GetNumberOfEnabledChannels()
      {
         return Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "GET_NUM_DUT_CHANNELS" ) ), CultureInfo.InvariantCulture.NumberFormat );
      }

      protected override bool GetOpticalMultiplexorAllowed()
      {
         return base.GetOpticalMultiplexorAllowed() && MinimumDataRateDivider == 1;
      }

      protected override int GetHardwareDataRateInHz()
      {
         // Example: 2 kHz mode with both dividers at 1 gives 2000 Hz. A divider of 0 read from the
         // module would throw.
         return ( TwoKHzModeEnabled ? 2000 : mDefaultHardwareRateInHz ) / HardwareClockDivider / MinimumDataRateDivider;
      }

      protected override bool SetMuxLevel()
      {
         bool success = true;

         try
         {
            if ( IsConnected )
            {
               // The module's mux level is one more than the MuxLevel enum value.
               ExecuteCommand( "SET_MUX_LEVEL", ( (int)MuxLevel + 1 ).ToString( CultureInfo.InvariantCulture.NumberFormat ) );
            }
         }
         catch ( Exception exception )
         {
            LogEvent( "Set Mux Level failed: " + DortevikException.GetAllMessages( exception ), DortevikEventSeverity.Alarm );
            success = false;
         }

         return success;
      }

      protected override void Scan( object state )
      {
         // Peaks and the spectral response each run on their own thread and connection. They are
         // background threads so they do not keep the process alive.
         mSpectralPeakThread = new Thread( ScanSpectralPeaks );
         mSpectralPeakThread.IsBackground = true;
         mSpectralPeakThread.Start();

         mSpectralResponseThread = new Thread( ScanSpectralResponse );
         mSpectralResponseThread.IsBackground = true;
         mSpectralResponseThread.Start();
      }

      protected override void CreateConnections( IPEndPoint ipEndPoint, int timeoutInSeconds )
      {
         base.CreateConnections( ipEndPoint, timeoutInSeconds );
         // The timeout is given in seconds but the connection takes milliseconds.
         mSpectralPeakConnection = new DortevikTcpConnection( ipEndPoint, timeoutInSeconds * 1000 );
         mSpectralResponseConnection = new DortevikTcpConnection( ipEndPoint, timeoutInSeconds * 1000 );
      }

      protected override bool WaitForScanningThreads( int timeoutInMilliseconds )
      {
         // Each thread gets the full timeout, so the total wait can reach twice the value. A
         // thread that was never started counts as finished.
         bool spectralPeakThreadTerminated = mSpectralPeakThread != null ? mSpectralPeakThread.Join( timeoutInMilliseconds ) : true;
         bool spectralResponseThreadTerminated = mSpectralResponseThread != null ? mSpectralResponseThread.Join( timeoutInMilliseconds ) : true;

         return spectralPeakThreadTerminated && spectralResponseThreadTerminated;
      }

      protected override double[][] GetPeakWavelengths()
      {
         byte[] response;
         int switchPosition;
         int respOffset;
         double[][] wavelengths = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
         uint granularity;
         int numberOfSwitchPositions = DortevikModuleBase.GetNumberOfSwitchPositions( MuxLevel );
         int respLengthOffset;

         for ( int spIndex = 0; spIndex < numberOfSwitchPositions; spIndex++ )
         {
            do
            {
               response = ExecuteCommand( "GET_UNBUFFERED_DATA" );

               switchPosition = response[mStatusHeaderSwitchPositionOffset] & mStatusHeaderSwitchPositionMask;
               // Keeps requesting unbuffered data until a response comes back for the switch
               // position being collected. Each position is filled from its own response.
               if ( switchPosition == spIndex )
               {
                  double[] subChannelWavelengths;

                  granularity = BitConverter.ToUInt32( response, mStatusHeaderGranularityOffset );

                  respLengthOffset = mStatusHeaderDutPeakCountOffset;
                  respOffset = mStatusHeaderSizeInBytes;

                  for ( int subChannelIndex = 0; subChannelIndex < Channel.MaxChannelCount; subChannelIndex++ )
                  {
                     short peakCount = BitConverter.ToInt16( response, respLengthOffset );
                     respLengthOffset += 2;

                     subChannelWavelengths = new double[peakCount];
                     for ( int peakWavelengthIndex = 0; peakWavelengthIndex < peakCount; peakWavelengthIndex++ )
                     {
                        subChannelWavelengths[peakWavelengthIndex] = (double)BitConverter.ToInt32( response, respOffset ) / granularity;
                        respOffset += 4;
                     }

                     // Uses the same sub-channel index layout as the streaming path.
                     wavelengths[subChannelIndex * Channel.MaxChannelCount + switchPosition] = subChannelWavelengths;
                  }
               }
            } while ( switchPosition != spIndex );
         }
         return wavelengths;
      }

      protected override void ResetToDefault()
      {
         base.ResetToDefault();
         ConfigureWavelengthTracking( false );
         ClearAllSensorAverages();
         ClearAllSensorReferences();
      }

      protected override bool FirmwareUpdateRequired()
      {
         bool firmwareUpdateRequired = false;
         string firmwareVersion = FirmwareVersion;

         // The trailing letter is removed to leave the numeric part. When the numbers are equal,
         // the letter decides, compared as a string with the required letter lowercased.
         double majorMinimumRequiredVersion = Convert.ToDouble( mRequiredFirmwareVersion.Substring( 0, mRequiredFirmwareVersion.Length - 1 ), CultureInfo.InvariantCulture.NumberFormat );
         double majorFirmwareVersion = Convert.ToDouble( firmwareVersion.Substring( 0, firmwareVersion.Length - 1 ), CultureInfo.InvariantCulture.NumberFormat );

         if ( majorFirmwareVersion < majorMinimumRequiredVersion )
         {
            firmwareUpdateRequired = true;
         }
         else if ( majorFirmwareVersion == majorMinimumRequiredVersion )
         {
            firmwareUpdateRequired = firmwareVersion.Substring( firmwareVersion.Length - 1, 1 ).CompareTo( RequiredFirmwareVersion.Substring( RequiredFirmwareVersion.Length - 1, 1 ).ToLower() ) < 0;
         }

         return firmwareUpdateRequired;
      }

      protected override void RebootHardware()
      {
         if ( !CommandConnection.IsConnected )
         {
            CommandConnection.Connect();
         }

         new DortevikCommand( "REBOOT", null, CommandConnection ).Send();
      }

      internal override int GetLastTrackingFaultCount( Port port )
      {
         int lastFaultCount = 0;

         if ( IsConnected )
         {
            try
            {
               lastFaultCount = Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "GET_LAST_BIN_FAULT_CNT", port.PortNumber.ToString( CultureInfo.InvariantCulture.NumberFormat ) ) ), CultureInfo.InvariantCulture.NumberFormat );
            }
            catch ( Exception )
            {
            }
         }
         return lastFaultCount;
      }

      internal override bool SetPeakWavelengthDistance( Port port, int peakWavelengthIndex, double distance )
      {
         bool success = true;
         try
         {
            if ( IsConnected )
            {
               // The module numbers sensor locations from 1.
               int subscript = peakWavelengthIndex + 1;
               ExecuteCommand( "SET_SENSOR_LOCATION", port.PortNumber.ToString( CultureInfo.InvariantCulture.NumberFormat ), subscript.ToString( CultureInfo.InvariantCulture.NumberFormat ), distance.ToString( CultureInfo.InvariantCulture.NumberFormat ) );
            }
         }
         catch ( Exception )
         {
            success = false;
         }
         return success;
      }

      internal override double GetCompensatedWavelength( double wavelength, double distance, double indexOfRefraction )
      {
         double compensatedWavelength = -1.0;
         try
         {
            if ( IsConnected )
            {
               // A zero wavelength returns 0 without asking the module. A failure or no connection
               // returns -1.
               compensatedWavelength = wavelength == 0 ? 0 : Convert.ToDouble( Encoding.ASCII.GetString( ExecuteCommand( "GET_DIST_COMP_WVL ", wavelength.ToString( CultureInfo.InvariantCulture.NumberFormat ), distance.ToString( CultureInfo.InvariantCulture.NumberFormat ), indexOfRefraction.ToString( CultureInfo.InvariantCulture.NumberFormat ) ) ), CultureInfo.InvariantCulture.NumberFormat );
            }
         }
         catch ( Exception )
         {
         }
         return compensatedWavelength;
      }

      internal override double GetUncompensatedWavelength( double wavelength, double distance, double indexOfRefraction )
      {
         double uncompensatedWavelength = -1.0;
         try
         {
            if ( IsConnected )
            {
               uncompensatedWavelength = wavelength == 0 ? 0 : Convert.ToDouble( Encoding.ASCII.GetString( ExecuteCommand( "GET_DIST_UCOMP_WVL ", wavelength.ToString( CultureInfo.InvariantCulture.NumberFormat ), distance.ToString( CultureInfo.InvariantCulture.NumberFormat ), indexOfRefraction.ToString( CultureInfo.InvariantCulture.NumberFormat ) ) ), CultureInfo.InvariantCulture.NumberFormat );
            }
         }
         catch ( Exception )
         {
         }

         return uncompensatedWavelength;
      }

      internal int GetModuleCountFromWavelength( double wavelength )
      {
         return Convert.ToInt32( Encoding.ASCII.GetString( ExecuteCommand( "WVL2COUNTS", wavelength.ToString( CultureInfo.InvariantCulture.NumberFormat ) ) ), CultureInfo.InvariantCulture.NumberFormat );
      }

      public override bool SetIPAddress( IPAddress ipAddress )
      {
         base.SetIPAddress( ipAddress );
         ExecuteCommand( "SAVE_SETTINGS" );
         return true;
      }

      public override void Pause( bool enablePause )
      {
         if ( enablePause && !Paused )
         {
            if ( Scanning )
            {
               mPeakWavelengthPauseRequested = true;
               mPeakAmplitudePauseRequested = true;

               // Blocks until both acquisition threads have confirmed the pause at the top of
               // their loops.
               while ( !Paused )
               {
                  Thread.Sleep( 1 );
               }
            }
            else
            {
               // No threads are running, so the pause is recorded directly.
               mPeakWavelengthPaused = true;
               mPeakAmplitudePaused = true;
            }
         }
         else if ( !enablePause && Paused )
         {
            mPeakWavelengthPaused = false;
            mPeakAmplitudePaused = false;
         }
      }

      public bool ConfigureWavelengthTracking( bool enabled )
      {
         bool success = true;

         if ( IsConnected )
         {
            try
            {
               ExecuteCommand( "SET_ENABLE_SENSOR_BINS", enabled ? "1" : "0" );
               mWavelengthTrackingEnabled = enabled;
               success = true;
            }
            catch
            {
               success = false;
            }
         }

         return success;
      }

      public override void KillScan()
      {
         if ( mSpectralPeakThread != null )
         {
            mSpectralPeakThread.Abort();
         }
 
         if ( mSpectralResponseThread != null )
         {
            mSpectralResponseThread.Abort();
         }
      }
      
      public override bool SetDataInterleave( int dataInterleave )
      {
         // The new value is always sent to the module, even when it has not changed. It is sent
         // only while the peak connection is open.
         if ( dataInterleave != mDataInterleave )
         {
            mDataInterleave = dataInterleave;
            OnItemChanged( new ModuleChangedEventArgs( this, ModuleChangedItem.DataInterleave ) );
            LogEvent( string.Format( "Module data interleave changed to {0}.", dataInterleave ), DortevikEventSeverity.Information );
            OnConfigurationChanged();
         }

         return SetDataInterleave();
      }

      public override void UpdateFirmware( string filePath )
      {
         UpdateFirmwareHttp( filePath );
      }

      #endregion
   }
}
