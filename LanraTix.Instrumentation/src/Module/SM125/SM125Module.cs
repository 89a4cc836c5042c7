using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using System.IO;
using System.Globalization;
using LanraTix.EventLogging;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.Connection;
using LanraTix.Instrumentation.Module.Data;
using TFTPUtil;

namespace LanraTix.Instrumentation.Module.SM125
{
    /// <summary>
    /// This class defines an DORTEVIK SM125 Module.
    /// </summary>
    public class SM125Module : DortevikModuleBase
    {
        #region Private Fields

        /// <summary>The default IP address of the module.</summary>
        private static readonly IPAddress mDefaultIPAddress = IPAddress.Parse("10.0.0.122");
        /// <summary>The default port number of the module.</summary>
        private const int mDefaultPort = 50000;
        /// <summary>the default TFTP server port</summary>
        private const int mDefaultTftpServerPort = 69;

        /// <summary>Identifies the required firmware version to control the module.</summary>
        private const string mRequiredFirmwareVersion = "2.109";

        /// <summary>The default wavelength range minimum.</summary>
        private const double mDefaultWavelengthRangeMinimum = 1510;
        /// <summary>The default wavelength range maximum.</summary>
        private const double mDefaultWavelengthRangeMaximum = 1590;

        /// <summary>The wavelength minimum of the spectral response.</summary>
        private const double mDefaultLevelRangeMinimum = -80;
        /// <summary>The wavelength maximum of the spectral response.</summary>
        private const double mDefaultLevelRangeMaximum = 0;

        /// <summary>The default wavelength scale factor.</summary>
        private const double mDefaultWavelengthScaleFactor = 10000.0;
        /// <summary>The default response scale factor.</summary>
        private const double mDefaultResponseScaleFactor = 100.0;

        /// <summary>The descpription of the full spectrum dimension (independent variable).</summary>
        private const string mFullSpectrumDescription = "Wavelength (nm)";
        /// <summary>The descpription of the level dimension (dependent variable).</summary>
        private const string mLevelDescription = "Power (dBm)";

        /// <summary>This number identifies that the peak wavelength bin was not found and the bin can be filled in with new detected peaks.</summary>
        private const double mTrackedPeakWavelengthNotFoundValue = 0.0;
        /// <summary>This number identifies that the peak level bin was not found and the bin can be filled in with new detected peaks.</summary>
        private const double mTrackedPeakLevelNotFoundValue = 0.0;

        private const int mDefaultHardwareRateInHz = 1;
        #endregion

        /// <summary>The definition of the PeakDetect function prototype outside the application (inside C:\Program Files\Common Files\DORTEVIK\peakdetect.dll).</summary>
        /// <param name="responseData">double[] array that contains the spectral response to process.</param>
        /// <param name="count">The number of elements inside the responseData array.</param>
        /// <param name="wavelengthStart">The wavelength in nanometers of the first spectral response point.</param>
        /// <param name="wavelengthDelta">The wavelength delta in nanometers between the points inside the responseData array.</param>
        /// <param name="width">The width in nanometers of the first derivative transitions to confirm peaks.</param>
        /// <param name="threshold">The Absolute dB level to use for automatic region finding.</param>
        /// <param name="widthLevel">The level to measure the width of the peaks at.</param>
        /// <param name="relativeThreshold">The Relative dB level below the max peak to determine auto range finding. If this value is 0.0 and Threshold is non-zero then Threshold will be used.</param>
        /// <param name="maxPeaks">The maximum number of peaks that can be returned.</param>
        /// <param name="numberOfPeaksFound">[out] The number of peaks returned in the wavelength and level arrays.</param>
        /// <param name="peakWavelengths">[out] double[] array that has the peak wavelength values inserted into it. This array should be initiallized to the size of the MaxPeaks parameter.</param>
        /// <param name="peakLevels">[out] double[] array that has the peak level values inserted into it. This array should be initiallized to the size of the MaxPeaks parameter.</param>
        [DllImport("peakdetect.dll", EntryPoint = "?searchForPeaks@@YAXQANHNNNNNNHPAH00@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern void PeakDetect(double[] responseData, int count, double wavelengthStart, double wavelengthDelta, double width, double threshold,
            double widthLevel, double relativeThreshold, int maxPeaks, out int numberOfPeaksFound, double[] peakWavelengths, double[] peakLevels);

        /// <summary>The definition of the ValleyDetect function prototype outside the application (inside C:\Program Files\Common Files\DORTEVIK\peakdetect.dll).</summary>
        /// <param name="responseData">double[] array that contains the spectral response to process.</param>
        /// <param name="count">The number of elements inside the responseData array.</param>
        /// <param name="wavelengthStart">The wavelength in nanometers of the first spectral response point.</param>
        /// <param name="wavelengthDelta">The wavelength delta in nanometers between the points inside the responseData array.</param>
        /// <param name="width">The width in nanometers of the first derivative transitions to confirm peaks.</param>
        /// <param name="threshold">The Absolute dB level to use for automatic region finding.</param>
        /// <param name="widthLevel">The level to measure the width of the peaks at.</param>
        /// <param name="relativeThreshold">The Relative dB level below the max peak to determine auto range finding. If this value is 0.0 and Threshold is non-zero then Threshold will be used.</param>
        /// <param name="maxPeaks">The maximum number of peaks that can be returned.</param>
        /// <param name="numberOfPeaksFound">[out] The number of peaks returned in the wavelength and level arrays.</param>
        /// <param name="peakWavelengths">[out] double[] array that has the peak wavelength values inserted into it. This array should be initiallized to the size of the MaxPeaks parameter.</param>
        /// <param name="peakLevels">[out] double[] array that has the peak level values inserted into it. This array should be initiallized to the size of the MaxPeaks parameter.</param>
        [DllImport("peakdetect.dll", EntryPoint = "?searchForValleys@@YAXQANHNNNNNNHPAH00@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ValleyDetect(double[] responseData, int count, double wavelengthStart, double wavelengthDelta, double width, double threshold,
            double widthLevel, double relativeThreshold, int maxPeaks, out int numberOfPeaksFound, double[] peakWavelengths, double[] peakLevels);
                
        private double[][] mDistanceOffsets = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
        private double[][] mTrackedPeakWavelengths = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
        private ModuleCapabilities mModuleCapabilities = ModuleCapabilities.WavelengthTracking | ModuleCapabilities.Normalization | ModuleCapabilities.DistanceCompensation |
            ModuleCapabilities.SpectralResponseAveraging | ModuleCapabilities.FirmwareUpgrade | ModuleCapabilities.PowerMeasurement | ModuleCapabilities.OpticalMultiplexor;
        
        #region Private threading fields
        private ITcpConnection mScanConnection;
        private bool mIsNormalized = false;

        private Thread mScanAllThread;
        private bool mPaused = false;
        private bool mPauseRequested = false;

        private int? mHardwareDataRateInHz = null;
        
        private double? mWavelengthRangeMinimum = null;
        private double? mWavelengthRangeMaximum = null;

        private double[][] mDetectedSpectralResponses = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];

        private byte[] mResponse;
        private uint mMainHeaderSize;
        private uint mDutCount;
        private uint mRefreshedChannels;
        private int mSwitchPosition;
        private uint mSubHeaderSize;
        private double mWavelengthStart;
        private double mWavelengthDelta;
        private int mWavelengthCount;
        private int mResponseByteCount;
        private int mOffset;
        private int mChannelIndex;
        private int mPortIndex;
        private double[] mDetectedPeakWavelengths = new double[256];
        private double[] mDetectedPeakLevels = new double[256];
        private int[] mDetectedPeakCounts = new int[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount];
        private bool[] mDetectedTrackingFaults = new bool[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount];
        private double[][] mPeakWavelengths = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
        private double[][] mPeakLevels = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];
        private ModuleEventArgs mModuleEventArgs;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new module instance using the default IP address and default port number.
        /// </summary>
        public SM125Module() : base(ModuleType.SM125)
        {
            mModuleEventArgs = new ModuleEventArgs(this);
            for (int i = 0; i < mDistanceOffsets.Length; ++i)
                mDistanceOffsets[i] = new double[256];
        }

        /// <summary>
        /// Creates a new intance of the module class using the specified IP address.
        /// </summary>
        /// <param name="ipAddress">The IP address of the module.</param>
        /// <param name="timeout">The connection timeout in seconds.</param>
        public SM125Module(IPAddress ipAddress, int timeout)
            : base(ipAddress, timeout, mDefaultPort, ModuleType.SM125)
        {
            mModuleEventArgs = new ModuleEventArgs(this);
            for (int i = 0; i < mDistanceOffsets.Length; ++i)
                mDistanceOffsets[i] = new double[256];
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the default module IP address.
        /// </summary>
        /// <returns>The default IP address of the module.</returns>
        public static IPAddress DefaultIPAddress
        {
            get { return mDefaultIPAddress; }
        }

        /// <summary>
        /// Gets the default port number of the module.
        /// </summary>
        /// <returns>The default port number of the module.</returns>
        public static int DefaultPort
        {
            get { return mDefaultPort; }
        }

        /// <summary>
        /// Gets the distance compensation factor, used to compensate for distances between the module and the sensor, which is 1.1 micro picoseconds per meter.
        /// </summary>
        private double DistanceCompensationFactor
        {
            get { return 1.1e-6/*micro*/; }
        }

        /// <summary>
        /// Gets the hardware capabilities of the module.
        /// </summary>
        /// <returns>The hardware capabilities of the module.</returns>
        protected override ModuleCapabilities ModuleCapabilities
        {
            get { return mModuleCapabilities; }
        }

        /// <summary>
        /// Gets the configuration of the module.
        /// </summary>
        /// <returns>The configuration of the module.</returns>
        protected override string ModelConfiguration
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("Normalized: {0}\r\n", IsNormalized);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Get the interger default data rate in hertz.
        /// </summary>
        protected override int DefaultHardwareRateInHz
        {
            get { return mDefaultHardwareRateInHz; }
        }

        /// <summary>
        /// Gets the required firmware version.
        /// </summary>
        public override string RequiredFirmwareVersion
        {
            get
            {
                return mRequiredFirmwareVersion;
            }
        }

        /// <summary>
        /// Gets the hardware version of the module.
        /// </summary>
        public SM125HardwareVersion HardwareVersion
        {
            get
            {
                return Convert.ToDouble(FirmwareVersion, CultureInfo.InvariantCulture.NumberFormat) < 2 ? SM125HardwareVersion.V1 : SM125HardwareVersion.V2;
            }
        }
        /// <summary>
        /// Gets the scanning state of the module.
        /// </summary>
        public override bool Paused
        {
            get
            {
                return this.mPaused;
            }
        }
        /// <summary>
        /// Gets or sets the normalization state of the components that belong to this module.
        /// </summary>
        public bool IsNormalized
        {
            get
            {
                return this.mIsNormalized;
            }
            set
            {
                if (this.mIsNormalized != value)
                {
                    this.mIsNormalized = value;
                    LogEvent(string.Format("Module IsNormalized changed to {0}.", value), DortevikEventSeverity.Information);
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Gets the wavelength minimum.
        /// </summary>
        public override double WavelengthRangeMinimum
        {
            get
            {
                if (!mWavelengthRangeMinimum.HasValue && IsConnected)
                {
                    try
                    {
                        mWavelengthRangeMinimum = Convert.ToDouble(GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_MIN_WVL_USER_DATA"))), CultureInfo.InvariantCulture.NumberFormat);
                    }
                    catch { /* ignore user range and keep default */ }
                }

                return mWavelengthRangeMinimum.HasValue ? mWavelengthRangeMinimum.GetValueOrDefault() : mDefaultWavelengthRangeMinimum;
            }
        }

        /// <summary>
        /// Gets the wavelength maximum.
        /// </summary>
        public override double WavelengthRangeMaximum
        {
            get
            {
                if (!mWavelengthRangeMaximum.HasValue && IsConnected)
                {
                    try 
                    {
                        mWavelengthRangeMaximum = Convert.ToDouble(GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_MAX_WVL_USER_DATA"))), CultureInfo.InvariantCulture.NumberFormat);
                    }
                    catch { /* ignore user range and keep default */ }
                }

                return mWavelengthRangeMaximum.HasValue ? mWavelengthRangeMaximum.GetValueOrDefault() : mDefaultWavelengthRangeMaximum;
            }
        }

        /// <summary>
        /// Gets the level minimum.
        /// </summary>
        public override double LevelRangeMinimum
        {
            get { return mDefaultLevelRangeMinimum; }
        }

        /// <summary>
        /// Gets the level maximum.
        /// </summary>
        public override double LevelRangeMaximum
        {
            get { return mDefaultLevelRangeMaximum; }
        }

        /// <summary>
        /// Gets the descpription of the full spectrum dimension (independent variable).
        /// </summary>
        public override string FullSpectrumDescription
        {
            get { return mFullSpectrumDescription; }
        }

        /// <summary>
        /// Gets the descpription of the level dimension (dependent variable).
        /// </summary>
        public override string LevelDescription
        {
            get { return mLevelDescription; }
        }

        #endregion
                
        #region Private Methods
        /// <summary>
        /// Returns the response message from the specified response text.
        /// </summary>
        /// <param name="response">The response text</param>
        /// <returns>The response message.</returns>
        private string GetCommandResponseText(string response)
        {
            int index = response.IndexOf(' ');
            return response.Substring(index + 1, response.Length - index - 2);
        }

        /// <summary>
        /// Verifies that a GET_DATA response holds all the data its header describes.
        /// </summary>
        private static void ValidateDataHeader(byte[] response, uint mainHeaderSize, uint dutCount, uint subHeaderSize, int wavelengthCount)
        {
            long requiredLength = (long)mainHeaderSize + (long)dutCount * ((long)subHeaderSize + 2L * wavelengthCount);
            if (response == null || wavelengthCount < 0 || requiredLength > response.Length)
                throw new DortevikException("The GET_DATA response does not match its header.");
        }

        /// <summary>
        /// Gets the spectral peaks from the spectral response.
        /// </summary>
        /// <param name="responseData">The spectral response data.</param>
        /// <param name="numberOfPoints">The number of data point in the spectral response data.</param>
        /// <param name="wavelengthStart">The starting wavelength, in nanometers, of the spectral response.</param>
        /// <param name="wavelengthDelta">The wavelength delta, in nanometers, between consequtive data points in the spectral response.</param>
        /// <param name="detectValley">A value indicating whether to detect peaks or valleys in the spectral response.</param>
        /// <param name="width">The width used in peak detection.</param>
        /// <param name="threshold">The threshold used in peak detection.</param>
        /// <param name="widthLevel">The width level used in peak detection.</param>
        /// <param name="relativeThreshold">The relative threshold used in peak detection.</param>
        /// <param name="subChannelIndex">The zero based index of the sub channel (i.e. port within a mux position in a module) using this method.</param>
        /// <param name="peakWavelengths">An array of wavelengths of the detected spectral peaks (an output parameter).</param>
        /// <param name="peakLevels">An array of levels of the detected spectral peaks (an output parameter).</param>
        /// <returns>The number of spectral peaks in the spectral respons.</returns>
        private int GetSpectralPeaks(double[] responseData, int numberOfPoints, double wavelengthStart, double wavelengthDelta, bool detectValley, 
            double width, double threshold, double widthLevel, double relativeThreshold, int subChannelIndex, double[] peakWavelengths, double[] peakLevels)
        {
            int peaksFound = 0;

            try
            {
                if (detectValley)
                {
                    ValleyDetect(responseData, responseData.Length, wavelengthStart, wavelengthDelta, width, threshold, widthLevel, relativeThreshold, 256, out peaksFound, peakWavelengths, peakLevels);
                }
                else
                {
                    PeakDetect(responseData, responseData.Length, wavelengthStart, wavelengthDelta, width, threshold, widthLevel, relativeThreshold, 256, out peaksFound, peakWavelengths, peakLevels);
                }

                double[] sensorDistanceOffset = mDistanceOffsets[subChannelIndex];

                for (int index = 0; index < peaksFound; ++index)
                {
                    peakWavelengths[index] -= sensorDistanceOffset[index];
                }
            }
            catch
            {
                peaksFound = 0;
            }

            return peaksFound;
        }

        /// <summary>
        /// Opens up a connection to the module, retrieve the spectral response from the module and process the response.
        /// </summary>
        private void ScanAll()
        {
            Thread.CurrentThread.Name = "SM125 Get Spectral Response";

            while (ScanningEnabled)
            {
                if (!mPaused && !mPauseRequested)
                {
                    try
                    {
                        if (!mScanConnection.IsConnected)
                        {
                            if (mScanConnection.Connect())
                            {
                                if (mFailedConnectionAttempts > 0)
                                {
                                    TransmitSettingsToModule();
                                }

                                do
                                {
                                    mResponse = ExecuteCommand(mScanConnection, "GET_DATA");
                                    mRefreshedChannels = BitConverter.ToUInt32(mResponse, 12);
                                    mSwitchPosition = 0;
                                    if ((mRefreshedChannels & 0x000F) > 0)
                                    {
                                        mSwitchPosition = 0;
                                    }
                                    else if ((mRefreshedChannels & 0x00F0) > 0)
                                    {
                                        mSwitchPosition = 1;
                                    }
                                    else if ((mRefreshedChannels & 0x0F00) > 0)
                                    {
                                        mSwitchPosition = 2;
                                    }
                                    else if ((mRefreshedChannels & 0xF000) > 0)
                                    {
                                        mSwitchPosition = 3;
                                    }
                                }
                                while (mSwitchPosition != (int)MuxLevel);

                                mMainHeaderSize = BitConverter.ToUInt32(mResponse, 0);
                                mDutCount = BitConverter.ToUInt32(mResponse, 8);
                                mSubHeaderSize = BitConverter.ToUInt32(mResponse, 20);
                                mWavelengthStart = BitConverter.ToUInt32(mResponse, 24) / mDefaultWavelengthScaleFactor;
                                mWavelengthDelta = BitConverter.ToUInt32(mResponse, 28) / mDefaultWavelengthScaleFactor;
                                mWavelengthCount = (int)BitConverter.ToUInt32(mResponse, 32);
                                ValidateDataHeader(mResponse, mMainHeaderSize, mDutCount, mSubHeaderSize, mWavelengthCount);
                                mResponseByteCount = (int)(mSubHeaderSize + 2 * mWavelengthCount);

                                for (int index = 0; index < mPeakWavelengths.Length; ++index)
                                {
                                    mPeakWavelengths[index] = new double[256];
                                    mPeakLevels[index] = new double[256];
                                    mDetectedSpectralResponses[index] = new double[mWavelengthCount];
                                }

                                mFailedConnectionAttempts = 0;
                                SetScanningStatus(true);
                                LogEvent("Spectral Reponse acquisition started.", DortevikEventSeverity.Information);
                            }
                            else
                            {
                                throw new DortevikException("Unable to connect to Module.");
                            }
                        }

                        GetSpectralResponse();
                    }
                    catch (Exception ex)
                    {
                        mScanConnection.Close();
                        ++mFailedConnectionAttempts;

                        if (mFailedConnectionAttempts == 1)
                        {
                            SetScanningStatus(false);
                        }
                        LogEvent(string.Format("Spectral Reponse acquisition failed with the following error: {0}", DortevikException.GetAllMessages(ex)), DortevikEventSeverity.Alarm);
                        Thread.Sleep(2000);
                    }
                }
                else
                {
                    mPauseRequested = false;
                    mPaused = true;
                    Thread.Sleep(100);
                }
            }

            if (mScanConnection != null)
                mScanConnection.Close();

            LogEvent("Spectral Response acquistion has been stopped.", DortevikEventSeverity.Information);
        }

        /// <summary>
        /// Retrieves a spectral response from the module, tracks its peaks and updates the ports.
        /// </summary>
        private void GetSpectralResponse()
        {
            mResponse = ExecuteCommand(mScanConnection, "GET_DATA");
            mRefreshedChannels = BitConverter.ToUInt32(mResponse, 12);
            mSwitchPosition = 0;
            if ((mRefreshedChannels & 0x000F) > 0)
            {
                mSwitchPosition = 0;
            }
            else if ((mRefreshedChannels & 0x00F0) > 0)
            {
                mSwitchPosition = 1;
            }
            else if ((mRefreshedChannels & 0x0F00) > 0)
            {
                mSwitchPosition = 2;
            }
            else if ((mRefreshedChannels & 0xF000) > 0)
            {
                mSwitchPosition = 3;
            }

            ValidateDataHeader(mResponse, mMainHeaderSize, mDutCount, mSubHeaderSize, mWavelengthCount);
            mTimeStamp = (double)BitConverter.ToUInt32(mResponse, 16) / HardwareDataRateInHz;
            if (mDutCount > 0 && ScanningEnabled)
            {
                mOffset = (int)mMainHeaderSize;
                for (int dutIndex = 0; dutIndex < mDutCount; ++dutIndex)
                {
                    mChannelIndex = dutIndex % Channel.MaxChannelCount;
                    mPortIndex = dutIndex / Channel.MaxChannelCount;
                    if (mSwitchPosition == mPortIndex)
                    {
                        //Get spectral  response and peaks 
                        SM125Port port = (SM125Port)Channels[mChannelIndex].Ports[mPortIndex];
                        int subChannelIndex = port.SubChannelIndex;
                        double[] spectralResponse = mDetectedSpectralResponses[subChannelIndex];
                        for (int index = 0; index < mWavelengthCount; ++index)
                        {
                            spectralResponse[index] = BitConverter.ToInt16(mResponse, mOffset + 20 + 2 * index) / mDefaultResponseScaleFactor;
                        }

                        mDetectedPeakCounts[subChannelIndex] = GetSpectralPeaks(spectralResponse, mWavelengthCount, mWavelengthStart, mWavelengthDelta, port.DetectValley,
                            port.Width, port.Threshold, port.WidthLevel, port.RelativeThreshold, subChannelIndex, mDetectedPeakWavelengths, mDetectedPeakLevels);

                        int detectedPeakCount = 0;
                        for (int trackedPeakIndex = 0; trackedPeakIndex < mTrackedPeakWavelengths[subChannelIndex].Length; ++trackedPeakIndex)
                        {
                            int detectedPeakIndex = -1;
                            if (trackedPeakIndex < mDetectedPeakCounts[subChannelIndex] && Math.Abs(mDetectedPeakWavelengths[trackedPeakIndex] - mTrackedPeakWavelengths[subChannelIndex][trackedPeakIndex]) < mWavelengthTrackingWindowInNanometers)
                            {
                                detectedPeakIndex = trackedPeakIndex;
                            }
                            else
                            {
                                for (int innerDectedPeakIndex = 0; innerDectedPeakIndex < mDetectedPeakCounts[subChannelIndex]; ++innerDectedPeakIndex)
                                {
                                    if (trackedPeakIndex != innerDectedPeakIndex && mDetectedPeakWavelengths[innerDectedPeakIndex] != mTrackedPeakWavelengthNotFoundValue)
                                    {
                                        if (Math.Abs(mDetectedPeakWavelengths[innerDectedPeakIndex] - mTrackedPeakWavelengths[subChannelIndex][trackedPeakIndex]) < mWavelengthTrackingWindowInNanometers)
                                        {
                                            detectedPeakIndex = innerDectedPeakIndex;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (detectedPeakIndex > -1)
                            {
                                mPeakWavelengths[subChannelIndex][trackedPeakIndex] = mDetectedPeakWavelengths[detectedPeakIndex];
                                mPeakLevels[subChannelIndex][trackedPeakIndex] = mDetectedPeakLevels[detectedPeakIndex];
                                mTrackedPeakWavelengths[subChannelIndex][trackedPeakIndex] = mDetectedPeakWavelengths[detectedPeakIndex];
                                mDetectedPeakWavelengths[detectedPeakIndex] = mTrackedPeakWavelengthNotFoundValue;
                                ++detectedPeakCount;
                            }
                            else
                            {
                                mPeakWavelengths[subChannelIndex][trackedPeakIndex] = mTrackedPeakWavelengthNotFoundValue;
                                mPeakLevels[subChannelIndex][trackedPeakIndex] = mTrackedPeakLevelNotFoundValue;
                            }
                        }

                        mDetectedTrackingFaults[subChannelIndex] = !(detectedPeakCount == mTrackedPeakWavelengths[subChannelIndex].Length && mDetectedPeakCounts[subChannelIndex] == mTrackedPeakWavelengths[subChannelIndex].Length);
                    }
                    mOffset += mResponseByteCount;
                }

                lock (this)
                {
                    foreach (Port port in Ports)
                    {
                        int subChannelIndex = port.SubChannelIndex;
                        if (port.Channel.Enabled && port.Enabled && port.PortIndex == mSwitchPosition)
                        {
                            port.Update(SpectralPeakCollection.Create(mTrackedPeakWavelengths[subChannelIndex], mPeakLevels[subChannelIndex], mTrackedPeakWavelengths[subChannelIndex].Length, port));
                            port.Update(mPeakWavelengths[subChannelIndex], mTrackedPeakWavelengths[subChannelIndex].Length);
                            port.Update(mWavelengthStart, mWavelengthDelta, (double[])mDetectedSpectralResponses[subChannelIndex].Clone());
                            port.WavelengthTrackingFault = mDetectedTrackingFaults[subChannelIndex];
                        }
                    }

                    if ((int)MuxLevel == mSwitchPosition)
                    {
                        OnPeakWavelengthsUpdated();
                        OnAmplitudeLevelsUpdated(new ModuleEventArgs(this));
                    }
                }
            }
        }

        private void UpdateFirmwareTFTP(string filePathAndName)
        {
            ITcpConnection moduleCommands = null;
            if (CommandConnection.Connect())
            {
                LogEvent(Path.GetFullPath(filePathAndName), DortevikEventSeverity.Information);
                LogEvent(Path.GetDirectoryName(filePathAndName), DortevikEventSeverity.Information);
                
                TFTPServer tftpServer = new TFTPServer(mDefaultTftpServerPort, Path.GetDirectoryName(filePathAndName), "Info", "Info", "Read Only", true, true, 1, 5, new String[] { "Windows Event", Assembly.GetExecutingAssembly().GetName().Name }, string.Empty, ((DortevikTcpConnection)CommandConnection).LocalIPEndPoint.Address);
                tftpServer.TFTPServerEvent += tftpServer_TFTPServerEvent;
                tftpServer.TFTPServerTransferEvent += tftpServer_TFTPServerTransferEvent;

                CommandConnection.Close();
                Thread tftpServerThread = new Thread(tftpServer.StartListener);
                tftpServerThread.Name = "TFTP Server Thread";
                tftpServerThread.IsBackground = true;
                tftpServerThread.Start();
                                
                try
                {
                    //Normal module timeout limits update file transfers. Use 5 minutes.
                    moduleCommands = new DortevikTcpConnection(new IPEndPoint(IPAddress, this.Port), 300000);
                    moduleCommands.Connect();                    
                    
                    if (Encoding.ASCII.GetString(ExecuteCommand(moduleCommands, "SET_SERVER_IP_ADDRESS", false, tftpServer.ListenerIPAddresses[0].ToString())).ToUpper().Contains("ERROR"))
                        throw new Exception("SET_SERVER_IP_ADDRESS Failed.");

                    if (Encoding.ASCII.GetString(ExecuteCommand(moduleCommands, "SET_SERVER_IP_PORT", false, tftpServer.ListenerPortNumber.ToString())).ToUpper().Contains("ERROR"))
                        throw new Exception("SET_SERVER_IP_PORT Failed.");

                    if (Encoding.ASCII.GetString(ExecuteCommand(moduleCommands, "LOAD_SYSTEM_IMAGE", false, Path.GetFileName(filePathAndName))).ToUpper().Contains("ERROR"))
                        throw new Exception("LOAD_SYSTEM_IMAGE Failed.");
                }
                finally
                {
                    try
                    {
                        if (moduleCommands != null)
                        {
                            moduleCommands.Close();
                            moduleCommands = null;
                        }
                        tftpServer.StopListener();
                    }
                    catch { /* ignore */ }
                    finally
                    {
                        tftpServer = null;
                    }
                }
            }
            else
            {
                throw new Exception("Cannot connect to the Module.");
            }
        }

        private void tftpServer_TFTPServerTransferEvent(object sender, TFTPServerTransferEventArgs e)
        {
        }

        private void tftpServer_TFTPServerEvent(object sender, TFTPServerEventArgs e)
        {
            LogEvent(e.EventString, DortevikEventSeverity.Information);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Transmits the module settings, including the normalization setting, to the module.
        /// </summary>
        /// <returns>true if uploading new settings to the module is successful; false otherwise.</returns>
        protected override bool TransmitSettingsToModule()
        {
            return base.TransmitSettingsToModule() && this.SetIsNormalized();
        }

        /// <summary>
        /// Sets the peak wavelengths used for tracking to the currently detected peak wavelengths.
        /// </summary>
        /// <returns>true if resetting the peak wavelength bins is successful; false otherwise.</returns>
        protected override bool ResetPeakWavelengthBins()
        {
            bool result = false;
            try
            {
                mTrackedPeakWavelengths = GetPeakWavelengths();
                result = true;
            }
            catch {/* ignore */ }
            return result;
        }

        /// <summary>
        /// Sets the distance compensation factors for all ports to zero.
        /// </summary>
        /// <returns>true if clearing all sensor locations is successful; false otherwise.</returns>
        protected override bool ClearAllSensorLocations()
        {
            foreach (double[] distanceOffset in mDistanceOffsets)
                for (int index = 0; index < distanceOffset.Length; ++index)
                    distanceOffset[index] = 0.0;

            return true;
        }

        /// <summary>
        /// Gets the identification number of the module.
        /// </summary>
        /// <returns>The identification number of the module.</returns>
        protected override string GetIDN()
        {
            string idn = Encoding.ASCII.GetString(ExecuteCommand("IDN?"));
            return idn.Substring(5, idn.Length - 6);
        }

        /// <summary>
        /// Gets the serial number of the module.
        /// </summary>
        /// <returns>The serial number of the module.</returns>
        protected override string GetSerialNumber()
        {
            return GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_PRODUCT_SN")));
        }

        /// <summary>
        /// Gets the firmware version of the module.
        /// </summary>
        /// <returns>The firmware version of the module.</returns>
        protected override string GetFirmwareVersion()
        {
            string firmwareVersion = "0.0";
            string systemImageID = GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_SYSTEM_IMAGE_ID")));
            bool rev1Firmware = systemImageID.IndexOf("Rev 1.") > -1;
            bool v2Firmware = systemImageID.IndexOf("v2") > -1;

            try
            {
                if (rev1Firmware || v2Firmware)
                {
                    firmwareVersion = systemImageID.Split(new char[] { ',' })[1].Trim().Split(new char[] { ' ' })[1];
                }
            }
            catch (Exception)
            {
            }

            if (!rev1Firmware)
                this.mModuleCapabilities |= ModuleCapabilities.InternalDiagnosticRetrieval;

            return firmwareVersion;
        }

        /// <summary>
        /// Gets the system image ID of the module.
        /// </summary>
        /// <returns>The system image ID of the module.</returns>
        protected string GetSystemImageID()
        {
            return GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_SYSTEM_IMAGE_ID")));
        }

        /// <summary>
        /// Gets the number of channels that are enabled on the module.
        /// </summary>
        /// <returns>the number of channels that are enabled on the module.</returns>
        protected override int GetNumberOfEnabledChannels()
        {
            return Convert.ToInt32(GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_NUM_DAQ_DUTS"))), CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Gets the data rate in Hertz of the module.
        /// </summary>
        /// <returns>The data rate in Hertz of the module.</returns>
        protected override int GetHardwareDataRateInHz()
        {
            if (!mHardwareDataRateInHz.HasValue)
            {
                mHardwareDataRateInHz = Convert.ToInt32(GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("GET_SCAN_SPEED"))));
            }

            return mHardwareDataRateInHz.Value;
        }

        /// <summary>
        /// Reads filtered measurments raw data and other module information
        /// and converts into a byte array that can be saved to disk.
        /// </summary>
        /// <returns>Byte array that can be written directly to disk.</returns>
        protected override byte[] DumpCore()
        {
            if (this.InternalDiagnosticRetrievalSupported)
                return base.DumpCore();
            
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_THERM_TEMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_RX_TEMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_TX_TEMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SOA_TEMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SCANAMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_BIAS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DUT1_STATE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DUT2_STATE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DUT3_STATE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DUT4_STATE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MIN_WVL")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MAX_WVL")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SPEED_OF_LIGHT")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_PEAK_2_USE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_FFPI_FSR_GHZ")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_FFPI_REF_PEAK_THZ")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MONITORED_FBG")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_CAL_FBG_WVL_NM")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_CAL_THERM_TEMP")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_CALCULATED_FBG_WVL")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MONITORED_FBG_WVL")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_FBG_FFPI_WVL_COR")));            
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_USE_GAS_CELL")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_GAS_CELL_AVERAGES")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_GAS_CELL_PEAK_VALUE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_GAS_CELL_PEAK_ERROR")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_TARGET_REF_PEAK_LOC")));            
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_PRODUCT_SN")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_IP_ADDRESS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_IP_NETMASK")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_GAS_CELL_PEAK_WIDTH")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_NORMALIZE_DUTS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SOA_DRIVE")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SOA_ILIM")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_PRODUCT_REV")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_PRODUCT_ID")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SYSTEM_IMAGE_ID")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_NUM_DAQ_DUTS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_WLAN_IP_ADDRESS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_WLAN_IP_NETMASK")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DAQ_REF_ENABLED")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_SCAN_SPEED")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_DAQ_GAS_CELL_ENABLED")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MIN_WVL_USER_DATA")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_MAX_WVL_USER_DATA")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_NUM_DATA_POINTS")));
            stringBuilder.Append(Encoding.ASCII.GetString(ExecuteCommand("GET_RAW_DATA")));

            return Encoding.ASCII.GetBytes(stringBuilder.ToString());
        }

        protected override void Scan(object state)
        {            
            mScanAllThread = new Thread(ScanAll);            
            //make the scan thread a background thread so it will not interfere with application shutdown
            mScanAllThread.IsBackground = true; 
            mScanAllThread.Start();
        }

        protected override bool WaitForScanningThreads(int timeoutInMilliseconds)
        {
            bool normalTermination = true;
            if (mScanAllThread != null)
            {
                normalTermination = mScanAllThread.Join(timeoutInMilliseconds);
            }
            return normalTermination;
        }

        protected override void CreateConnections(IPEndPoint ipEndPoint, int timeoutInSeconds)
        {
            base.CreateConnections(ipEndPoint, timeoutInSeconds);
            mScanConnection = new DortevikTcpConnection(ipEndPoint, timeoutInSeconds * 1000);
        }

        protected override double[][] GetPeakWavelengths()
        {
            int subChannelIndex = 0;
            int portCount = GetNumberOfSwitchPositions(MuxLevel);
            double[][] peakWavelengths = new double[Channel.MaxChannelCount * LanraTix.Instrumentation.Module.Port.MaxPortCount][];

            for (int portIndex = 0; portIndex < portCount; ++portIndex)
            {
                do
                {
                    byte[] response = ExecuteCommand("GET_DATA");

                    uint mainHeaderSize = BitConverter.ToUInt32(response, 0);
                    uint dutCount = BitConverter.ToUInt32(response, 8);
                    uint refreshedChannels = BitConverter.ToUInt32(response, 12);

                    if ((refreshedChannels & 0x000F) > 0)
                    {
                        subChannelIndex = 0;
                    }
                    else if ((refreshedChannels & 0x00F0) > 0)
                    {
                        subChannelIndex = 1;
                    }
                    else if ((refreshedChannels & 0x0F00) > 0)
                    {
                        subChannelIndex = 2;
                    }
                    else if ((refreshedChannels & 0xF000) > 0)
                    {
                        subChannelIndex = 3;
                    }

                    if (subChannelIndex == portIndex)
                    {
                        uint subHeaderSize = BitConverter.ToUInt32(response, 20);
                        double wavelengthStart = BitConverter.ToUInt32(response, 24) / mDefaultWavelengthScaleFactor;
                        double wavelengthDelta = BitConverter.ToUInt32(response, 28) / mDefaultWavelengthScaleFactor;
                        int wavelengthCount = (int)BitConverter.ToUInt32(response, 32);
                        ValidateDataHeader(response, mainHeaderSize, dutCount, subHeaderSize, wavelengthCount);
                        int responseByteCount = (int)(subHeaderSize + 2 * wavelengthCount);

                        int offset = (int)mainHeaderSize;
                        for (int dutIndex = 0; dutIndex < dutCount; ++dutIndex)
                        {
                            double[] peakWavelength = new double[256];
                            double[] peakLevel = new double[256];
                            double[] spectralResponse = new double[wavelengthCount];
                            uint portNumber = BitConverter.ToUInt32(response, offset + 16);
                            int channelIndex = (int)(portNumber - 1) % Channel.MaxChannelCount;
                            int dutPortIndex = (int)(portNumber - 1) / Channel.MaxChannelCount;

                            if (subChannelIndex == dutPortIndex)
                            {
                                for (int index = 0; index < wavelengthCount; ++index)
                                {
                                    spectralResponse[index] = BitConverter.ToInt16(response, offset + 20 + 2 * index) / mDefaultResponseScaleFactor;
                                }

                                SM125Port port = (SM125Port)Channels[channelIndex].Ports[dutPortIndex];

                                int peaksFound = GetSpectralPeaks(spectralResponse, wavelengthCount, wavelengthStart, wavelengthDelta, port.DetectValley,
                                port.Width, port.Threshold, port.WidthLevel, port.RelativeThreshold, port.SubChannelIndex, peakWavelength, peakLevel);

                                Array.Resize(ref peakWavelength, peaksFound);
                                peakWavelengths[port.SubChannelIndex] = peakWavelength; //return values
                            }

                            offset += responseByteCount;        //increment temporary output values
                        }
                    }
                }
                while (subChannelIndex != portIndex);
            }

            return peakWavelengths;
        }

        protected override bool FirmwareUpdateRequired()
        {
            bool updateFirmware = false;
            if (this.HardwareVersion == SM125HardwareVersion.V2)
            {
                string firmwareVersion = this.FirmwareVersion;
                double requiredFirmwareVersion = Convert.ToDouble(this.RequiredFirmwareVersion.Substring(0, this.RequiredFirmwareVersion.Length), CultureInfo.InvariantCulture.NumberFormat);
                updateFirmware = Convert.ToDouble(firmwareVersion.Substring(0, firmwareVersion.Length), CultureInfo.InvariantCulture.NumberFormat) < requiredFirmwareVersion;
            }
            return updateFirmware;
        }

        protected override void RebootHardware()
        {
            ExecuteCommand("REBOOT_SYSTEM");
        }
        #endregion
        
        #region Internal methods
        internal override int GetLastTrackingFaultCount(Port port)
        {
            int value = 0;
            if (IsConnected)
            {
                value = mDetectedPeakCounts[port.SubChannelIndex];
            }
            return value;
        }

        /// <summary>
        /// Sets the peak wavelength distance of a specified port.
        /// </summary>
        /// <param name="port">The port of interest.</param>
        /// <param name="peakWavelengthIndex">The index of the peak wavelength of interest.</param>
        /// <param name="distance">The distance, in meters, of the sensor corresponding to the peak wavelength.</param>
        /// <returns>True if setting distance is successful; false otherwise.</returns>
        internal override bool SetPeakWavelengthDistance(Port port, int peakWavelengthIndex, double distance)
        {
            bool result = true;
            try
            {
                mDistanceOffsets[port.SubChannelIndex][peakWavelengthIndex] = distance * DistanceCompensationFactor * HardwareDataRateInHz;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Gets the compensated wavelength from the original wavelength using the specified centroid shift and index of refraction.
        /// </summary>
        /// <param name="wavelength">The original wavelength (uncompensated) wavelength.</param>
        /// <param name="distance">The shift of the center frequency in the spectral response of the distance on the fiber being monitored.</param>
        /// <param name="indexOfRefraction">The index of refraction of the fiber being monitored.</param>
        /// <returns>The compensated wavelength.</returns>
        internal override double GetCompensatedWavelength(double wavelength, double distance, double indexOfRefraction)
        {
            double value = -1;
            try
            {
                if (IsConnected)
                {
                    double offset = DistanceCompensationFactor * distance * HardwareDataRateInHz;
                    value = wavelength - offset;                    
                }
            }
            catch (Exception)
            { /* ignore */ }
            return value;
        }

        /// <summary>
        /// Gets the uncompensated wavelength from the original wavelength using the specified centroid shift and index of refraction.
        /// </summary>
        /// <param name="wavelength">The original wavelength (compensated) wavelength.</param>
        /// <param name="distance">The shift of the center frequency in the spectral response of the distance on the fiber being monitored.</param>
        /// <param name="indexOfRefraction">The index of refraction of the fiber being monitored.</param>
        /// <returns>The uncompensated wavelength.</returns>
        internal override double GetUncompensatedWavelength(double wavelength, double distance, double indexOfRefraction)
        {
            double value = -1;
            try
            {
                if (IsConnected)
                {
                    double offset = DistanceCompensationFactor * distance * HardwareDataRateInHz;
                    value = wavelength + offset;
                }
            }
            catch (Exception)
            { /* ignore */ }
            return value;
        }

        /// <summary>
        /// Gets the state of a specific port.
        /// </summary>
        /// <param name="portNumber">The SMArt DAQ port number (1, 2, 3 or 4).</param>
        /// <returns>The port state.</returns>
        internal bool GetPortState(int portNumber)
        {
            return Encoding.ASCII.GetString(ExecuteCommand(string.Format("GET_DUT{0}_STATE", portNumber))).Split(new char[] { ' ', '\0' })[1] == "1";
        }
        /// <summary>
        /// Sets the state of a specific port.
        /// </summary>
        /// <param name="portNumber">The SM DAQ port number (1, 2, 3 or 4).</param>
        /// <param name="enabled">The port state.</param>
        internal void SetPortState(int portNumber, bool enabled)
        {
            new DortevikCommand(string.Format("SET_DUT{0}_STATE {1}", portNumber, enabled ? 1 : 0), null, CommandConnection).Execute();
            LogEvent(string.Format("Port {0} {1}", portNumber, enabled ? "enabled" : "disabled"), DortevikEventSeverity.Information);
        }

        public override string SendConsoleCommand(string commandText)
        {
            return GetCommandResponseText(base.SendConsoleCommand(commandText));
        }
        #endregion

        public override void UpdateFirmware(string filePathAndName) 
        {
            try
            {
                string helpCommandResponse = GetCommandResponseText(Encoding.ASCII.GetString(ExecuteCommand("HELP")));

                if (helpCommandResponse.ToUpper().Contains("NOT IMPLEMENTED"))
                {
                    UpdateFirmwareTFTP(filePathAndName);
                    CommandConnection.Connect();
                    Reboot();
                }
                else
                {
                    UpdateFirmwareHttp(filePathAndName);
                }
            }
            catch (Exception exc)
            {                
                throw new Exception("The upgrade method cannot be determined because the HW version of the module is unknown.", exc);
            }
            finally
            {
                CommandConnection.Close();
            }
        }

        /// <summary>
        /// Requests the module to pause all connections to the module.
        /// </summary>
        public override void Pause(bool enablePause)
        {
            if (enablePause && !Paused)
            {
                if (Scanning)
                {
                    mPauseRequested = true;
                    while (!Paused)
                    {
                        Thread.Sleep(1);
                    }
                }
                else
                {
                    mPaused = true;
                }
            }
            else if (!enablePause && Paused)
            {
                mPaused = false;
            }
        }

        public override void KillScan()
        {
            if (mScanAllThread != null)
                mScanAllThread.Abort();
        }

        /// <overloads>Overloaded methods.</overloads>
        /// <summary>
        /// Sets the normalization state and transmits it to the module.
        /// </summary>
        /// <param name="isNormalized">A value indicating whether to normalize.</param>
        /// <returns>true if setting normalization is successful; false otherwise.</returns>
        public bool SetIsNormalized(bool isNormalized)
        {
            this.IsNormalized = isNormalized;
            return this.SetIsNormalized();
        }

        /// <summary>
        /// Transmits the normalization setting to the module.
        /// </summary>
        /// <returns>true if transmitting normalization setting is successful; false otherwise.</returns>
        public bool SetIsNormalized()
        {
            bool result = true;

            try
            {
                if (IsConnected)
                {
                    ExecuteCommand("SET_NORMALIZE_DUTS", this.IsNormalized ? "1" : "0");
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
