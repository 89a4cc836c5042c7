/*
 * Resolves the host's configuration from values under one HKLM registry key, mostly on first use.
 * When a value is missing it falls back to a default derived from the host type and host class,
 * which are themselves read from that key, and it caches each result in a field so later reads
 * skip the registry. The constructor opens the key and registers the reboot, shutdown, host type,
 * host name and mux-level commands with the command manager. It also picks the module power
 * routine from the host type. Setters write back to the key only when the new value differs from
 * the current one; other members wrap kernel32 time, time zone and computer name calls, WMI
 * adapter queries, Windows shutdown and reboot, GPIO outputs and battery readings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Management;
using System.Net.Sockets;
using System.Net;
using LanraTix.Instrumentation.Module;
using LanraTix.Instrumentation.Module.SM125;
using LanraTix.Instrumentation.Module.Hyperion;
using LanraTix.Instrumentation.Module.SM130;
using LanraTix.CommandInterface;
using Org.Mentalis.Utilities;
using ROOT.CIMV2.Win32;

namespace LanraTix.Instrumentation.HostEnvironment
{
    /// <summary>
    /// This class contains the properites and methods specific to an enlight host (desktop or integrated).
    /// </summary>
    public sealed class EnlightHostBase
    {
        /// <summary>
        /// default length of network part for host machine
        /// </summary>
        private const string mDefaultSubnetMask = "255.255.255.0";

        /// <summary>
        /// default initial tab page of enlight user interface
        /// </summary>
        private const string mDefaultInitialTabPage = "acquisitionTabPage";

        /// <summary>
        /// default full timestamp format
        /// </summary>
        private const string mDefaultFullTimestampFormat = "HH:mm:ss.fffff";

        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; the constructor opens it with CreateSubKey, so the key
        /// is created when absent, and every GetEnlightRegistryValue and SetEnlightRegistryValue
        /// call goes through the resulting handle.
        /// </summary>
        private const string mEnlightRegistryPath = @"SOFTWARE\LanraTix\ENLIGHT\Host Environment";

        #region SetSystemTime
        /// <summary>
        /// represents date/time in SYSTEMTIME structure associated with SetSystemTime
        /// </summary>
        public struct SystemTime
        {          
            /// <summary>
            /// year (1 - 9999)
            /// </summary>
            public ushort Year;

            /// <summary>
            /// month (January = 1)
            /// </summary>
            public ushort Month;

            /// <summary>
            /// day of week (Sunday - 0)
            /// </summary>
            public ushort DayOfWeek;

            /// <summary>
            /// day of month (1 - 31)
            /// </summary>
            public ushort Day;

            /// <summary>
            /// hour (0 - 23)
            /// </summary>
            public ushort Hour;

            /// <summary>
            /// minute (0 - 59)
            /// </summary>
            public ushort Minute;

            /// <summary>
            /// second (0 - 59)
            /// </summary>
            public ushort Second;

            /// <summary>
            /// milliseconds (0 - 999)
            /// </summary>
            public ushort Milliseconds;          
        }

        /// <summary>
        /// Each of these four kernel32 calls passes SystemTime by reference; its eight ushort
        /// fields, in this order, give the same memory layout as the Win32 SYSTEMTIME, so
        /// reordering or retyping a field would corrupt the exchanged values. SetSystemTime works
        /// in UTC, while SetLocalTime uses the current time zone.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool SetSystemTime([In] ref SystemTime systemTime);

        [DllImport("kernel32.dll")]
        public static extern bool SetLocalTime([In] ref SystemTime systemTime);

        [DllImport("kernel32.dll")]
        public static extern void GetSystemTime([In, Out] ref SystemTime systemTime);

        /// <summary>
        /// Fills the passed structure with the current local time; the LocalTime getter builds its
        /// DateTime from it.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void GetLocalTime([In, Out] ref SystemTime systemTime);
        #endregion

        #region GetTimeZone|SetTimeZone
        /// <summary>
        /// Holds the time zone information from the registry for a particular time zone.
        /// </summary>
        public struct TimeZoneRegistryData : IComparable<TimeZoneRegistryData>
        {
            /// <summary>
            /// display name
            /// </summary>
            public string DisplayName;
            
            /// <summary>
            /// daylight savings time name (no daylight start/end data)
            /// </summary>
            public string DaylightName;

            /// <summary>
            /// Read from the zone's "Index" registry value, or -1 when that value is absent.
            /// </summary>
            public int Index;

            /// <summary>
            /// Read from the zone's "MapID" registry value, or -1 when that value is absent.
            /// </summary>
            public int MapID;

            /// <summary>
            /// standard time name (no standard time start/end data)
            /// </summary>
            public string StandardName;

            /// <summary>
            /// Raw binary "TZI" registry value, decoded on demand by the properties below at fixed
            /// offsets in the machine's byte order. It must hold at least 44 bytes, three 4-byte
            /// ints followed by two 16-byte SYSTEMTIMEs, or BitConverter throws; a null array also
            /// throws.
            /// </summary>
            public byte[] TZI;


            #region Properties
            /// <summary>
            /// bias, in minutes
            /// </summary>
            public int Bias
            {
                get
                {
                    // Bytes 0 to 3 of TZI.
                    return BitConverter.ToInt32(TZI, 0);
                }               
            }

            /// <summary>
            /// bias, in minutes, applied to standard time
            /// </summary>
            public int StandardBias
            {
                get
                {
                    // Bytes 4 to 7 of TZI.
                    return BitConverter.ToInt32(TZI, 4);
                }                
            }

            /// <summary>
            /// bias, in minutes, applied to daylight savings time
            /// </summary>
            public int DaylightBias
            {
                get
                {
                    // Bytes 8 to 11 of TZI.
                    return BitConverter.ToInt32(TZI, 8);
                }                
            }

            /// <summary>
            /// Transition into standard time, decoded from bytes 12 to 27 as eight consecutive
            /// ushorts in SYSTEMTIME field order.
            /// </summary>
            public SystemTime StandardDate
            {
                get
                {                    
                    return new SystemTime
                                    {
                                        Year = BitConverter.ToUInt16(TZI, 12),
                                        Month = BitConverter.ToUInt16(TZI, 14),
                                        DayOfWeek = BitConverter.ToUInt16(TZI, 16),
                                        Day = BitConverter.ToUInt16(TZI, 18),
                                        Hour = BitConverter.ToUInt16(TZI, 20),
                                        Minute = BitConverter.ToUInt16(TZI, 22),
                                        Second = BitConverter.ToUInt16(TZI, 24),
                                        Milliseconds = BitConverter.ToUInt16(TZI, 26)
                                    };
                }                
            }

            /// <summary>
            /// Transition into daylight time, decoded from bytes 28 to 43 in the same way, so the
            /// whole TZI layout ends at byte 44.
            /// </summary>
            public SystemTime DaylightDate
            {
                get
                {                    
                    return new SystemTime
                                    {
                                        Year = BitConverter.ToUInt16(TZI, 28),
                                        Month = BitConverter.ToUInt16(TZI, 30),
                                        DayOfWeek = BitConverter.ToUInt16(TZI, 32),
                                        Day = BitConverter.ToUInt16(TZI, 34),
                                        Hour = BitConverter.ToUInt16(TZI, 36),
                                        Minute = BitConverter.ToUInt16(TZI, 38),
                                        Second = BitConverter.ToUInt16(TZI, 40),
                                        Milliseconds = BitConverter.ToUInt16(TZI, 42)
                                    };
                }                
            }
            #endregion

            #region Overrides
            /// <summary>
            /// override the default to_string behavior
            /// </summary>
            /// <returns>the display name</returns>
            public override string ToString()
            {
                // Returns DisplayName, which is null when the registry entry had no "Display"
                // value.
                return this.DisplayName;
            }
            #endregion

            #region IComparable<TimeZoneRegistryData> Members
            /// <summary>
            /// Negates the culture-sensitive string comparison, so List.Sort in TimeZones orders
            /// zones by DisplayName descending: a zone named "B" sorts before one named "A". A null
            /// DisplayName on this instance throws.
            /// </summary>
            public int CompareTo(TimeZoneRegistryData other)
            {
                return -(this.DisplayName.CompareTo(other.DisplayName));
            }
            #endregion
        }

        /// <summary>
        /// represents the TIME_ZONE_INFORMATION structure used with GetTimeZoneInformation/SetTimeZoneInformation
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TimeZoneInformation
        {
            /// <summary>
            /// Field order, the Sequential layout and the 32-character inline Unicode names mirror
            /// the Win32 TIME_ZONE_INFORMATION, which the two calls below read and write directly.
            /// Names longer than the buffer are cut to fit when marshalled.
            /// </summary>
            public int Bias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string StandardName;

            public SystemTime StandardDate;

            public int StandardBias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DaylightName;

            public SystemTime DaylightDate;

            public int DaylightBias;
        }

        /// <summary>
        /// Only the structure filled through the out parameter is used by CurrentTimeZone; the
        /// returned int is ignored.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int GetTimeZoneInformation(out TimeZoneInformation lpTimeZoneInformation);

        /// <summary>
        /// The CurrentTimeZone setter calls this and ignores the bool result.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool SetTimeZoneInformation(ref TimeZoneInformation timeZoneInformation);
        #endregion

        #region SetComputerName|GetComputerName
        /// <summary>
        /// Members take implicit values 0 through 7 and must keep this order to match the Win32
        /// COMPUTER_NAME_FORMAT values passed to the two calls below; only
        /// ComputerNamePhysicalDnsHostname is used here.
        /// </summary>
        private enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified,
        }

        /// <summary>
        /// Called by the HostMachineName setter; the host name command's reply tells the user a
        /// reboot is needed before the new name takes effect.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetComputerNameEx(COMPUTER_NAME_FORMAT NameType, string lpBuffer);

        /// <summary>
        /// lpnSize carries the buffer capacity in characters into the call and the written length
        /// back out; HostMachineName passes a 100-character StringBuilder.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, [Out] StringBuilder lpBuffer, ref uint lpnSize);
        #endregion

        /// <summary>
        /// Fallback for DefaultModuleTimeoutInSeconds when "TimeoutInSeconds" is not stored.
        /// </summary>
        private readonly int mDefaultTimeoutInSeconds = 5;
        /// <summary>
        /// Returned unchanged by RebootWaitTimeInSeconds; no registry value overrides it.
        /// </summary>
        private readonly int mDefaultRebootWaitTimeInSeconds = 450;
        /// <summary>
        /// NewConnectionWaitTimeInSeconds uses the 5-second value unless the host is Integrated or
        /// has module power control; in that case it uses the 300-second value below.
        /// </summary>
        private readonly int mDefaultNewConnectionWaitTimeInSecondsDesktop = 5;
        private readonly int mDefaultNewConnectionWaitTimeInSecondsIntegrated = 300;

        /// <summary>
        /// Names of values under the host key. Each property reads one of these through
        /// GetEnlightRegistryValue and, where it has a setter, writes it back under the same name.
        /// </summary>
        private readonly string mModuleTypeRegistryKeyName = "ModuleType";
        private readonly string mEnlightHostTypeRegistyKeyName = "Type";
        private readonly string mEnlightHostClassRegistyKeyName = "Class";
        private readonly string mMuxLevelMaximumRegistyKeyName = "MuxLevelMaximum";
        private readonly string mModuleConfigruationSupportedRegistryKeyName = "ModuleConfiguration";
        private readonly string mModulePowerControlSupportedRegistyKeyName = "ModulePowerControl";
        private readonly string mGpioSupportedRegistyKeyName = "GPIO";
        private readonly string mBatteryPowerSupportedRegistyKeyName = "BatteryPower";
        private readonly string mPassThroughSupportedRegistyKeyName = "PassThrough";
        private readonly string mImportExportSupportedRegistyKeyName = "ImportExport";
        private readonly string mNetworkAdapterConfigurationIndexRegistyKeyName = "NIC";
        private readonly string mShutdownHostOnQuitRegistyKeyName = "ShutdownHostOnQuit";
        private readonly string mShutdownModuleOnQuitRegistyKeyName = "ShutdownModuleOnQuit";
        private readonly string mSoundAlarmSupportedRegistryKeyName = "SoundAlarm";
        private readonly string mInitialTabPageRegistryKeyName = "InitialTabPage";
        private readonly string mNewConnectionWaitTimeInSecondsRegistryKeyName = "NewConnectionTimeout";
        private readonly string mIPAddressRegistryKeyName = "IPAddress";
        private readonly string mPortRegistryKeyName = "Port";
        private readonly string mTimeoutInSecondsRegistryKeyName = "TimeoutInSeconds";
        /// <summary>
        /// Unlike the names above, these two address the terminal-server setting through a full
        /// HKLM path. RemoteAccessEnabled passes them straight to Registry.GetValue and
        /// Registry.SetValue, bypassing mEnlightRegistryKey.
        /// </summary>
        private readonly string mTerminalServiceRegistryKeyName = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Terminal Server";
        private readonly string mTerminalServiceRegistryValueName = @"fDenyTSConnections";
        private readonly string mFullTimestampFormatRegistryValueName = @"FullTimestampFormat";

        /// <summary>
        /// Null when CreateSubKey failed in the constructor. GetEnlightRegistryValue then returns
        /// null for every name, so every property falls back to its derived default, and
        /// SetEnlightRegistryValue writes nothing.
        /// </summary>
        private readonly RegistryKey mEnlightRegistryKey;

        /// <summary>
        /// Singletons fetched in the constructor; the command manager receives the command handlers
        /// registered there.
        /// </summary>
        private ModuleManager mModuleManager;
        private CommandManager mCommandManager;
        private string mMachineName;
        /// <summary>
        /// Caches where null means the value has not been resolved yet. The matching getter reads
        /// the registry or computes a default once and then returns the stored value, and setters
        /// overwrite it. Later registry edits made elsewhere are not seen by this instance.
        /// </summary>
        private ModuleType? mModuleType;
        private EnlightHostType? mEnlightHostType;
        private EnlightHostClass? mEnlightHostClass;
        private MuxLevel? mMuxLevelMaximum;
        private bool? mModuleConfigurationSupported;
        private bool? mModulePowerControlSupported;
        private bool? mGpioSupported;
        private bool? mBatteryPowerSupported;
        private bool? mPassThroughSupported;
        private bool? mImportExportSupported;
        private int? mNewConnectionWaitTimeInSeconds;
        private int? mNetworkAdapterConfigurationIndex;
        private string mModuleIPAddress;
        private int? mModulePort;
        private int? mModuleTimeoutInSeconds;
        private bool? mShutdownHostOnQuit;
        private bool? mShutdownModuleOnQuit;
        private bool? mSoundAlarmSupported;
        private string mInitialTabPage;

        /// <summary>
        /// Filled only by RefreshHostNetworkInformation; until it runs, the three address fields
        /// are null and DHCP reads false.
        /// </summary>
        private bool mDhcpEnabled;
        private string mHostIPAddress;
        private string mHostSubnetMask;
        private string mHostDefaultGateway;

        /// <summary>
        /// Built once by TimeZones from the registry and reused for the life of the instance.
        /// </summary>
        private ReadOnlyCollection<TimeZoneRegistryData> mTimeZones;
        /// <summary>
        /// Created only for the SI325 and SI330 host types. Battery readings, module power on those
        /// types and the stop step in Shutdown and Reboot all depend on it being non-null.
        /// </summary>
        private BrimeTroSystemInterface mBrimeTroSystemInterface;
        /// <summary>
        /// Chosen in the constructor from the host type. It stays null when power control is off or
        /// no routine matches the type, and SetModulePower then does nothing.
        /// </summary>
        private ModulePowerControlDelegate mModulePowerControlDelegate;

        /// <summary>
        /// Set just before Windows is asked to reboot or shut down and never cleared by this class,
        /// so callers can tell that an exit is under way.
        /// </summary>
        private bool mRebootInProgress = false;
        private bool mShutdownInProgress = false;

        /// <summary>
        /// Loaded on first read by FullTimestampFormat.
        /// </summary>
        private string mFullTimestampFormat;

        /// <summary>
        /// The registry key must be open before the host type is read further down, since
        /// EnlightHostType and ModulePowerControlSupported resolve through it.
        /// </summary>
        public EnlightHostBase()
        {
            mModuleManager = ModuleManager.GetInstance();
            mCommandManager = CommandManager.GetInstance();

            //since it's not guaranteed permission for opening sub-key
            //find all instances in code before using the mEnlightRegistryKey
            try
            {
                // CreateSubKey opens the key for writing and creates it if needed; any exception
                // is swallowed and mEnlightRegistryKey stays null.
                mEnlightRegistryKey = Registry.LocalMachine.CreateSubKey(mEnlightRegistryPath);
            }
            catch { }      

            // Each command is registered with its name, help text, two boolean options and its
            // handler. GET and SET pairs share one handler, which tells them apart by passing the
            // first command field to CommandManager.IsGetCommand.
            mCommandManager.AddCommandHandler(new EnlightCommand("#HOST_REBOOT",
                                                                                "Reboot the ENLIGHT Host.",
                                                                                false,
                                                                                false,
                                                                                new EnlightCommandDelegate(this.HostReboot)));

            mCommandManager.AddCommandHandler(new EnlightCommand("#HOST_SHUTDOWN",
                                                                                "Shutdown the ENLIGHT Host.",
                                                                                false,
                                                                                false,
                                                                                new EnlightCommandDelegate(this.HostShutdown)));         

            mCommandManager.AddCommandHandler(new EnlightCommand("#GET_HOST_TYPE",
                                                                                "Get the type of the host environment on which ENLIGHT is executing (UserDesktop, SI325, SI330, SM225, SM230, SI225, SI230, SI725, SI730, SP125, SP130).",
                                                                                true, false,
                                                                                new EnlightCommandDelegate(this.GetOrSetHostType)));

            mCommandManager.AddCommandHandler(new EnlightCommand("#SET_HOST_TYPE",
                                                                                "Set the type of the host environment on which ENLIGHT is executing (UserDesktop, SI325, SI330, SM225, SM230, SI225, SI230, SI725, SI730, SP125, SP130).",
                                                                                true, 
                                                                                false,
                                                                                new EnlightCommandDelegate(this.GetOrSetHostType)));

            mCommandManager.AddCommandHandler(new EnlightCommand("#GET_HOST_NAME",
                                                                                "Get the name of the host machine on which ENLIGHT is executing.",
                                                                                true, 
                                                                                false,
                                                                                new EnlightCommandDelegate(this.GetOrSetHostName)));

            mCommandManager.AddCommandHandler(new EnlightCommand("#SET_HOST_NAME",
                                                                                "Set the name of the host machine on which ENLIGHT is executing.",
                                                                                true, 
                                                                                false,
                                                                                new EnlightCommandDelegate(this.GetOrSetHostName)));
            mCommandManager.AddCommandHandler(new EnlightCommand("#GET_MUX_LEVEL_MAXIMUM",
                                                                                "Get the maximum (not current) Mux Level available to the Module (1 - One to One, 2 - One to Two, 4 - One to Four).",
                                                                                true, 
                                                                                false,
                                                                                new EnlightCommandDelegate(this.GetOrSetMuxLevelMaximum)));

            mCommandManager.AddCommandHandler(new EnlightCommand("#SET_MUX_LEVEL_MAXIMUM",
                                                                                "Set the maximum (not current) Mux Level available to the Module (1 - One to One, 2 - One to Two, 4 - One to Four).",
                                                                                true, 
                                                                                false,
                                                                                new EnlightCommandDelegate(this.GetOrSetMuxLevelMaximum)));

            // Reading EnlightHostType here resolves and caches it for the rest of the instance's
            // life; only SI325 and SI330 get the system interface, which later supplies module
            // power and battery data.
            if ((this.EnlightHostType == EnlightHostType.SI325) ||
                (this.EnlightHostType == EnlightHostType.SI330))
            {
                mBrimeTroSystemInterface = BrimeTroSystemInterface.Create();
            }

            // SI325 and SI330 use the system interface, if it was created, while SP125 and SP130
            // use the GPIO controller. Any other type leaves the delegate null even when the
            // registry enables power control.
            if (this.ModulePowerControlSupported)
            {
                switch (this.EnlightHostType)
                {
                    case EnlightHostType.SI325:
                    case EnlightHostType.SI330:
                        if (mBrimeTroSystemInterface != null)
                        {
                            mModulePowerControlDelegate = new ModulePowerControlDelegate(mBrimeTroSystemInterface.SetModulePower);
                        }
                        break;

                    case EnlightHostType.SP125:
                    case EnlightHostType.SP130:
                        mModulePowerControlDelegate = new ModulePowerControlDelegate(GpioController.SetPower);
                        break;
                }
            }
        }

        #region Properties
            /// <summary>
        /// true if a reboot is in progress
        /// </summary>
        public bool RebootInProgress
        {
            get { return mRebootInProgress; }
        }

        /// <summary>
        /// true if a shutdown is in progress
        /// </summary>
        public bool ShutdownInProgress
        {
            get { return mShutdownInProgress; }
        }

        /// <summary>
        /// gets the default module type
        /// </summary>
        public ModuleType DefaultModuleType
        {
            get
            {
                // The "ModuleType" registry value is consulted only for UserDesktop hosts; every
                // other host type gets a fixed module type. For example SI725 maps to SM125, while
                // SM230 falls to the default branch and maps to SM130.
                if (!mModuleType.HasValue)
                {
                    switch (EnlightHostType)
                    {
                        case EnlightHostType.UserDesktop:
                            {
                                object value = GetEnlightRegistryValue(mModuleTypeRegistryKeyName);

                                if (value != null)
                                {
                                    // Case-insensitive match against the ModuleType names, so
                                    // "hyperion" is accepted. A string that names no member makes
                                    // Enum.Parse throw, and a non-string registry value makes the
                                    // cast throw.
                                    mModuleType = (ModuleType)Enum.Parse(typeof(ModuleType), (string)value, true);
                                }
                                else
                                {
                                    // Hyperion is the desktop default when no module type is
                                    // stored.
                                    mModuleType = ModuleType.Hyperion;
                                }

                                break;
                            }

                        case EnlightHostType.SI325:
                        case EnlightHostType.SM225:
                        case EnlightHostType.SI225:
                        case EnlightHostType.SI725:
                        case EnlightHostType.SP125:
                            {
                                mModuleType = ModuleType.SM125;

                                break;
                            }

                        // Covers SI330, SM230, SI230, SI730, SP130 and any other value not listed
                        // above.
                        default:
                            {
                                mModuleType = ModuleType.SM130;

                                break;
                            }
                    }
                }

                return mModuleType.Value;
            }            
        }

        /// <summary>
        /// gets the default module ip address
        /// </summary>
        public string DefaultModuleIPAddress
        {
            get
            {
                // A stored "IPAddress" value wins; otherwise desktop-class hosts use the default
                // address of the default module type, and all other classes use a fixed address.
                if (null == mModuleIPAddress)
                {
                    object value = GetEnlightRegistryValue(mIPAddressRegistryKeyName);

                    if (value != null)
                    {
                        mModuleIPAddress = (string)value;
                    }
                    else
                    {
                        // Relies on DefaultModuleType, so a desktop-class host whose type isn't
                        // UserDesktop follows that type's fixed module; for example SM225 uses
                        // SM125Module's default address.
                        if (this.EnlightHostClass == EnlightHostClass.Desktop)
                        {
                            switch (DefaultModuleType)
                            {
                                case ModuleType.SM125:
                                    {
                                        mModuleIPAddress = SM125Module.DefaultIPAddress.ToString();
                                        break;
                                    }

                                case ModuleType.SM130:
                                    {
                                        mModuleIPAddress = SM130Module.DefaultIPAddress.ToString();
                                        break;
                                    }

                                case ModuleType.Hyperion:
                                    {
                                        mModuleIPAddress = HyperionModule.DefaultIPAddress.ToString();
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            mModuleIPAddress = "172.16.1.3";
                        }
                    }
                }

                return mModuleIPAddress;
            }
            set
            {
                // Both sides are parsed and reformatted, so two spellings of the same address
                // compare equal. The registry is written only when the new address differs from
                // the current default, which the getter resolves first. An unparsable value throws
                // FormatException before anything is stored or cached.
                if (IPAddress.Parse(value).ToString() !=
                    IPAddress.Parse(DefaultModuleIPAddress).ToString())
                {
                    SetEnlightRegistryValue(mIPAddressRegistryKeyName, value);
                }            

                // The cache is updated even when no write happened, so later reads return this
                // value.
                mModuleIPAddress = value;
            }
        }

        /// <summary>
        /// gets the default module port number
        /// </summary>
        public int DefaultModulePort
        {
            get
            {
                // A stored "Port" value is cached, but the module-type fallback is returned
                // directly without being cached, so each later call reads the registry again.
                if (!mModulePort.HasValue)
                {
                    object value = GetEnlightRegistryValue(mPortRegistryKeyName);

                    if (value != null)
                    {
                        // The value must be stored as a DWORD; any other kind makes the unboxing
                        // cast throw InvalidCastException.
                        mModulePort = (int)value;
                    }
                    else
                    {
                        switch (DefaultModuleType)
                        {
                            case ModuleType.SM125:
                                {
                                    return SM125Module.DefaultPort;
                                }

                            case ModuleType.SM130:
                                {
                                    return SM130Module.DefaultPort;
                                }

                            case ModuleType.Hyperion:
                                {
                                    return HyperionModule.DefaultPort;
                                }
                        }
                    }
                }

                return mModulePort.Value;
            }            
        }

        /// <summary>
        /// gets the default module timeout in seconds
        /// </summary>
        public int DefaultModuleTimeoutInSeconds
        {
            get
            {
                // Same pattern as the port, except that the 5-second fallback is cached too.
                if(!mModuleTimeoutInSeconds.HasValue)
                {
                    object value = GetEnlightRegistryValue(mTimeoutInSecondsRegistryKeyName);

                    if(value != null)
                    {
                        mModuleTimeoutInSeconds = (int)value;
                    }
                    else
                    {
                        mModuleTimeoutInSeconds = mDefaultTimeoutInSeconds;
                    }
                }

                return mModuleTimeoutInSeconds.Value;
            }
        }

        /// <summary>
        /// Reads and writes the machine clock in local time through kernel32, at whole-second
        /// precision.
        /// </summary>
        public DateTime LocalTime
        {
            get
            {
                SystemTime systemTime = new SystemTime();
                GetLocalTime(ref systemTime);

                // Milliseconds from GetLocalTime are dropped, so a clock at 10:15:30.750 comes
                // back as 10:15:30.
                return new DateTime(systemTime.Year, systemTime.Month, systemTime.Day, systemTime.Hour, systemTime.Minute, systemTime.Second);
            }
            set
            {
                // DayOfWeek and Milliseconds stay 0, so the clock is set to the start of the given
                // second.
                SystemTime systemTime = new SystemTime();
                systemTime.Year = (ushort)value.Year;
                systemTime.Month = (ushort)value.Month;
                systemTime.Day = (ushort)value.Day;
                systemTime.Hour = (ushort)value.Hour;
                systemTime.Minute = (ushort)value.Minute;
                systemTime.Second = (ushort)value.Second;
                SetLocalTime(ref systemTime);
            }
        }

        /// <summary>
        /// Lists every zone found under the Windows time zone registry key on first read, sorted by
        /// TimeZoneRegistryData.CompareTo, and caches the read-only result.
        /// </summary>
        public ReadOnlyCollection<TimeZoneRegistryData> TimeZones
        {
            get
            {
                if (mTimeZones == null)
                {
                    List<TimeZoneRegistryData> timeZones = new List<TimeZoneRegistryData>();

                    // OpenSubKey opens the key read-only and returns null when the key does not
                    // exist.
                    RegistryKey timeZonesRegistryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Time Zones");
                    string[] registrySubKeyNames = timeZonesRegistryKey.GetSubKeyNames();
                    foreach (string registrySubKeyName in registrySubKeyNames)
                    {
                        RegistryKey registrySubKey = timeZonesRegistryKey.OpenSubKey(registrySubKeyName);
                        TimeZoneRegistryData timeZone = new TimeZoneRegistryData();
                        timeZone.DisplayName = (string)registrySubKey.GetValue("Display");
                        timeZone.DaylightName = (string)registrySubKey.GetValue("Dlt");
                        // GetValue returns its second argument when the value is missing, giving
                        // -1; a value that exists but isn't a DWORD makes the cast throw.
                        timeZone.Index = (int)registrySubKey.GetValue("Index", -1);
                        timeZone.MapID = (int)registrySubKey.GetValue("MapID", -1);
                        timeZone.StandardName = (string)registrySubKey.GetValue("Std");
                        // Kept as the raw byte array; the bias and date properties decode it on
                        // demand.
                        timeZone.TZI = (byte[])registrySubKey.GetValue("TZI");

                        timeZones.Add(timeZone);
                    }

                    // Uses the struct's IComparable implementation, which inverts the order, so
                    // the list runs from the highest display name to the lowest.
                    timeZones.Sort();

                    mTimeZones = new ReadOnlyCollection<TimeZoneRegistryData>(timeZones);
                }

                return mTimeZones;
            }
        }

        /// <summary>
        /// Identifies the active zone by matching the system's standard name against each entry's
        /// "Std" value, returning the first match.
        /// </summary>
        public TimeZoneRegistryData CurrentTimeZone
        {
            get
            {
                TimeZoneRegistryData currentTimeZone = new TimeZoneRegistryData();

                TimeZoneInformation systemTimeZone = new TimeZoneInformation();
                // The out structure is filled with the current system settings; only its
                // StandardName is used.
                GetTimeZoneInformation(out systemTimeZone);

                foreach (TimeZoneRegistryData timeZone in TimeZones)
                {
                    if (timeZone.StandardName == systemTimeZone.StandardName)
                    {
                        currentTimeZone = timeZone;

                        break;
                    }
                }

                // When no registry entry matches, the result is a default struct whose strings and
                // TZI are null, so reading Bias on it would throw.
                return currentTimeZone;
            }
            set
            {
                // Re-reads the current zone, so the system call is skipped when the requested zone
                // has the same standard name as the active one.
                if (value.StandardName != CurrentTimeZone.StandardName)
                {
                    TimeZoneInformation currentTimeZone = new TimeZoneInformation();

                    // Copies the decoded TZI fields into the Win32 layout; the value must carry a
                    // TZI of at least 44 bytes or these property reads throw.
                    currentTimeZone.Bias = value.Bias;
                    currentTimeZone.StandardBias = value.StandardBias;
                    currentTimeZone.DaylightBias = value.DaylightBias;
                    currentTimeZone.StandardDate = value.StandardDate;
                    currentTimeZone.DaylightDate = value.DaylightDate;
                    currentTimeZone.DaylightName = value.DaylightName;
                    currentTimeZone.StandardName = value.StandardName;

                    SetTimeZoneInformation(ref currentTimeZone);
                }
            }
        }

        /// <summary>
        /// Reads and caches the physical DNS host name; setting it requests a new machine name,
        /// which the command reply says needs a reboot to take effect.
        /// </summary>
        public string HostMachineName
        {
            get
            {
                if (null == mMachineName)
                {
                    // The same variable carries the buffer capacity in characters into the call
                    // and the written length back out.
                    uint size = 100;
                    var sb = new StringBuilder((int)size);

                    GetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname, sb, ref size);

                    mMachineName = sb.ToString();
                }

                return mMachineName;
            }
            set
            {
                // The comparison ignores case, so renaming "HOST1" to "host1" makes no system call
                // and leaves the cache alone. A null value throws before anything is changed.
                if (!value.Equals(mMachineName, StringComparison.CurrentCultureIgnoreCase))
                {
                    SetComputerNameEx(COMPUTER_NAME_FORMAT.ComputerNamePhysicalDnsHostname, value);
                    mMachineName = value;
                }
            }
        }

        /// <summary>
        /// These four expose the values stored by the last RefreshHostNetworkInformation call; on
        /// hosts where that refresh does nothing they stay null or false.
        /// </summary>
        public bool HostDhcpEnabled
        {
            get
            {
                return mDhcpEnabled;
            }
        }

        public string HostIPAddress
        {
            get
            {
                return mHostIPAddress;
            }
        }

        public string HostSubnetMask
        {
            get
            {
                return mHostSubnetMask;
            }
        }

        public string HostDefaultGateway
        {
            get
            {
                return mHostDefaultGateway;
            }
        }

        /// <summary>
        /// Resolved from the "Type" value, parsed case-insensitively, or UserDesktop when that
        /// value is absent. Most defaults below branch on this property, so changing the stored
        /// type shifts many of them at once.
        /// </summary>
        public EnlightHostType EnlightHostType
        {
            get
            {
                if (!mEnlightHostType.HasValue)
                {
                    object value = GetEnlightRegistryValue(mEnlightHostTypeRegistyKeyName);

                    if (value != null)
                    {
                        mEnlightHostType = (EnlightHostType)Enum.Parse(typeof(EnlightHostType), (string)value, true);
                    }
                    else
                    {
                        mEnlightHostType = EnlightHostType.UserDesktop;
                    }
                }

                return mEnlightHostType.Value;
            }
            set
            {
                // The getter runs first, so the comparison uses the stored or default type.
                // RegistryKey.SetValue stores an enum as its name string, which the getter's
                // Enum.Parse reads back.
                if (value != this.EnlightHostType)
                {
                    SetEnlightRegistryValue(mEnlightHostTypeRegistyKeyName, value);
                }

                mEnlightHostType = value;
            }
        }

        /// <summary>
        /// Defaults to Integrated only for the SI host types and to Desktop otherwise, unless a
        /// "Class" value overrides it; for example SP125 without a stored class is Desktop.
        /// </summary>
        public EnlightHostClass EnlightHostClass
        {
            get
            {
                if (!mEnlightHostClass.HasValue)
                {
                    object value = GetEnlightRegistryValue(mEnlightHostClassRegistyKeyName);

                    if (value != null)
                    {
                        mEnlightHostClass = (EnlightHostClass)Enum.Parse(typeof(EnlightHostClass), (string)value, true);
                    }
                    else
                    {
                        if ((this.EnlightHostType == EnlightHostType.SI325) ||
                            (this.EnlightHostType == EnlightHostType.SI330) ||
                            (this.EnlightHostType == EnlightHostType.SI225) ||
                            (this.EnlightHostType == EnlightHostType.SI230) ||
                            (this.EnlightHostType == EnlightHostType.SI725) ||
                            (this.EnlightHostType == EnlightHostType.SI730))
                        {
                            mEnlightHostClass = EnlightHostClass.Integrated;
                        }
                        else
                        {
                            mEnlightHostClass = EnlightHostClass.Desktop;
                        }
                    }
                }

                return mEnlightHostClass.Value;
            }
            set
            {
                if (value != this.EnlightHostClass)
                {
                    SetEnlightRegistryValue(mEnlightHostClassRegistyKeyName, value);
                }

                mEnlightHostClass = value;
            }
        }

        /// <summary>
        /// The registry and the mux-level commands use the enum's integer value plus one, so a
        /// stored 1 becomes (MuxLevel)0. With no stored value, desktop-class hosts get OneToFour
        /// and integrated hosts OneToOne.
        /// </summary>
        public MuxLevel MuxLevelMaximum
        {
            get
            {
                if (!mMuxLevelMaximum.HasValue)
                {
                    object value = GetEnlightRegistryValue(mMuxLevelMaximumRegistyKeyName);

                    if (value != null)
                    {
                        mMuxLevelMaximum = (MuxLevel)(((int)value) - 1);
                    }
                    else
                    {
                        mMuxLevelMaximum = (this.EnlightHostClass == EnlightHostClass.Desktop) ? MuxLevel.OneToFour : MuxLevel.OneToOne;
                    }
                }

                return mMuxLevelMaximum.Value;
            }
            set
            {
                if(value != this.MuxLevelMaximum)
                {
                    // Stored as an int, so it lands as a DWORD that the getter's unboxing cast can
                    // read back after subtracting one.
                    SetEnlightRegistryValue(mMuxLevelMaximumRegistyKeyName, (int)value + 1);
                }

                mMuxLevelMaximum = value;
            }
        }

        /// <summary>
        /// This and the other bool settings read a DWORD in which any nonzero value means true.
        /// When absent, module configuration defaults to true on desktop-class hosts.
        /// </summary>
        public bool ModuleConfigurationSupported
        {
            get
            {
                if (!mModuleConfigurationSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mModuleConfigruationSupportedRegistryKeyName);

                    if (value != null)
                    {
                        mModuleConfigurationSupported = ((int)value != 0);
                    }
                    else
                    {
                        mModuleConfigurationSupported = (this.EnlightHostClass == EnlightHostClass.Desktop);
                    }
                }

                return mModuleConfigurationSupported.Value;
            }
        }

        /// <summary>
        /// Defaults to true only for SI325, SI330, SP125 and SP130, the types for which the
        /// constructor can bind a power routine. The constructor reads this, so it is fixed from
        /// construction onward.
        /// </summary>
        public bool ModulePowerControlSupported
        {
            get
            {
                if (!mModulePowerControlSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mModulePowerControlSupportedRegistyKeyName);

                    if (value != null)
                    {
                        mModulePowerControlSupported = ((int)value != 0);
                    }
                    else
                    {
                        mModulePowerControlSupported = (this.EnlightHostType == EnlightHostType.SI325) ||
                                                       (this.EnlightHostType == EnlightHostType.SI330) ||
                                                       (this.EnlightHostType == EnlightHostType.SP125) ||
                                                       (this.EnlightHostType == EnlightHostType.SP130);

                    }
                }

                return mModulePowerControlSupported.Value;
            }
        }

        /// <summary>
        /// Defaults to true for SM225, SM230, SI225, SI230, SP125 and SP130; SetExternalAlert does
        /// nothing when this is false.
        /// </summary>
        public bool GPIOSupported
        {
            get
            {
                if (!mGpioSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mGpioSupportedRegistyKeyName);

                    if (value != null)
                    {
                        mGpioSupported = ((int)value != 0);
                    }
                    else
                    {
                        mGpioSupported = (this.EnlightHostType == EnlightHostType.SM225) ||
                                         (this.EnlightHostType == EnlightHostType.SM230) ||
                                         (this.EnlightHostType == EnlightHostType.SI225) ||
                                         (this.EnlightHostType == EnlightHostType.SI230) ||
                                         (this.EnlightHostType == EnlightHostType.SP125) ||
                                         (this.EnlightHostType == EnlightHostType.SP130);
                    }
                }

                return mGpioSupported.Value;
            }
            set
            {
                if (value != this.GPIOSupported)
                {
                    // Stored as 1 or 0 so the getter's nonzero test reads it back.
                    SetEnlightRegistryValue(mGpioSupportedRegistyKeyName, value ? 1 : 0);
                }

                mGpioSupported = value;
            }
        }

        /// <summary>
        /// Selects which network adapter configuration the WMI calls in this class operate on.
        /// </summary>
        public uint NetworkAdapterConfigurationIndex
        {
            get
            {
                if (!mNetworkAdapterConfigurationIndex.HasValue)
                {
                    object value = GetEnlightRegistryValue(mNetworkAdapterConfigurationIndexRegistyKeyName);

                    if (value != null)
                    {
                        // A stored value that isn't a DWORD is caught here and treated as index 0,
                        // unlike the other settings, whose casts throw.
                        try
                        {
                            mNetworkAdapterConfigurationIndex = (int)value;
                        }
                        catch
                        {
                            mNetworkAdapterConfigurationIndex = 0;
                        }
                    }
                    else
                    {
                        // Every branch of this switch, including default, yields index 0, so
                        // without a stored value the host type does not change the result.
                        switch (this.EnlightHostType)
                        {
                            case EnlightHostType.SM225:
                            case EnlightHostType.SM230:
                            case EnlightHostType.SI225:
                            case EnlightHostType.SI230:
                            case EnlightHostType.SP125:
                            case EnlightHostType.SP130:
                                {
                                    mNetworkAdapterConfigurationIndex = 0;
                                    break;
                                }

                            case EnlightHostType.SI325:
                            case EnlightHostType.SI330:
                                {
                                    mNetworkAdapterConfigurationIndex = 0;
                                    break;
                                }

                            case EnlightHostType.SI725:
                            case EnlightHostType.SI730:
                                {
                                    mNetworkAdapterConfigurationIndex = 0;
                                    break;
                                }

                            default:
                                {
                                    mNetworkAdapterConfigurationIndex = 0;
                                    break;
                                }
                        }
                    }
                }

                // The registry holds a DWORD as int, so the value is converted to uint on the way
                // out and back to int in the setter.
                return (uint)mNetworkAdapterConfigurationIndex.Value;
            }
            set
            {
                if (value != this.NetworkAdapterConfigurationIndex)
                {
                    SetEnlightRegistryValue(mNetworkAdapterConfigurationIndexRegistyKeyName, (int)value);
                }

                mNetworkAdapterConfigurationIndex = (int)value;
            }
        }

        /// <summary>
        /// Defaults to true only for SI325 and SI330, the types that create the system interface
        /// the battery methods read from.
        /// </summary>
        public bool BatteryPowerSupported
        {
            get
            {
                if (!mBatteryPowerSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mBatteryPowerSupportedRegistyKeyName);

                    if (value != null)
                    {
                        mBatteryPowerSupported = ((int)value != 0);
                    }
                    else
                    {
                        mBatteryPowerSupported = (this.EnlightHostType == EnlightHostType.SI325) ||
                                                 (this.EnlightHostType == EnlightHostType.SI330);
                    }
                }

                return mBatteryPowerSupported.Value;
            }
        }

        /// <summary>
        /// Defaults to true on integrated-class hosts; when true, it also makes
        /// RefreshHostNetworkInformation query the adapter on desktop-class hosts.
        /// </summary>
        public bool PassThroughSupported
        {
            get
            {
                if (!mPassThroughSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mPassThroughSupportedRegistyKeyName);

                    if (value != null)
                    {
                        mPassThroughSupported = ((int)value != 0);
                    }
                    else
                    {
                        mPassThroughSupported = (this.EnlightHostClass == EnlightHostClass.Integrated);
                    }
                }

                return mPassThroughSupported.Value;
            }
        }

        /// <summary>
        /// Not configurable; the RemoteAccessEnabled setter writes nothing when this is false.
        /// </summary>
        public bool RemoteAccessSupported
        {
            get
            {
                return this.EnlightHostClass == EnlightHostClass.Integrated;
            }
        }

        /// <summary>
        /// Fixed per host type, with no registry override; TouchScreenCalibrationFilePathAndName
        /// returns null whenever this is false.
        /// </summary>
        public bool TouchScreenCalibrationSupported
        {
            get
            {
                return (this.EnlightHostType == EnlightHostType.SI325) ||
                            (this.EnlightHostType == EnlightHostType.SI330) ||
                            (this.EnlightHostType == EnlightHostType.SI725) ||
                            (this.EnlightHostType == EnlightHostType.SI730);
            }
        }

        /// <summary>
        /// SI325 and SI330 get one calibration executable and SI725 and SI730 another; every other
        /// type yields null.
        /// </summary>
        public string TouchScreenCalibrationFilePathAndName
        {
            get
            {
                string touchScreenCalibrationFilePathAndName = null;

                if (this.TouchScreenCalibrationSupported)
                {
                    if ((this.EnlightHostType == EnlightHostType.SI325) ||
                        (this.EnlightHostType == EnlightHostType.SI330))
                    {
                        touchScreenCalibrationFilePathAndName = @"C:\Program Files\UPDD\TBCALIB.EXE";
                    }
                    else if ((this.EnlightHostType == EnlightHostType.SI725) ||
                            (this.EnlightHostType == EnlightHostType.SI730))
                    {
                        touchScreenCalibrationFilePathAndName = @"C:\Program Files\tsharc\hwincal.exe";
                    }
                }

                return touchScreenCalibrationFilePathAndName;
            }
        }

        /// <summary>
        /// Same four host types as touch-screen calibration, with no registry override.
        /// </summary>
        public bool VirtualKeyboardEnabledByDefault
        {
            get
            {
                return (this.EnlightHostType == EnlightHostType.SI325) ||
                       (this.EnlightHostType == EnlightHostType.SI330) ||
                       (this.EnlightHostType == EnlightHostType.SI725) ||
                       (this.EnlightHostType == EnlightHostType.SI730);
            }
        }

        public bool DisplayFullScreenEnabledByDefault
        {
            get
            {
                return this.EnlightHostClass == EnlightHostClass.Integrated;
            }
        }

        /// <summary>
        /// Defaults to true on integrated-class hosts.
        /// </summary>
        public bool ImportExportSupported
        {
            get
            {
                if (!mImportExportSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mImportExportSupportedRegistyKeyName);

                    if (value != null)
                    {
                        mImportExportSupported = ((int)value != 0);
                    }
                    else
                    {
                        mImportExportSupported = (this.EnlightHostClass == EnlightHostClass.Integrated);
                    }
                }

                return mImportExportSupported.Value;
            }
        }

        /// <summary>
        /// Integrated-class hosts and hosts with module power control wait 300 seconds by default,
        /// others 5. For example SP125, which is Desktop class but has power control by default,
        /// waits 300.
        /// </summary>
        public int NewConnectionWaitTimeInSeconds
        {
            get
            {
                if (!mNewConnectionWaitTimeInSeconds.HasValue)
                {
                    object value = GetEnlightRegistryValue(mNewConnectionWaitTimeInSecondsRegistryKeyName);

                    if (value != null)
                    {
                        mNewConnectionWaitTimeInSeconds = (int)value;
                    }
                    else
                    {
                        if ((this.EnlightHostClass == EnlightHostClass.Integrated) ||
                            (this.ModulePowerControlSupported))
                        {
                            mNewConnectionWaitTimeInSeconds = mDefaultNewConnectionWaitTimeInSecondsIntegrated;
                        }
                        else
                        {
                            mNewConnectionWaitTimeInSeconds = mDefaultNewConnectionWaitTimeInSecondsDesktop;
                        }
                    }
                }

                return mNewConnectionWaitTimeInSeconds.Value;
            }
        }

        public int RebootWaitTimeInSeconds
        {
            get
            {
                return mDefaultRebootWaitTimeInSeconds;
            }
        }

        /// <summary>
        /// Both quit settings default to true only when the class is Integrated and the type is not
        /// UserDesktop, so a UserDesktop host with a stored Integrated class still defaults to
        /// false.
        /// </summary>
        public bool ShutdownHostOnQuit
        {
            get
            {
                if (!mShutdownHostOnQuit.HasValue)
                {
                    object value = GetEnlightRegistryValue(mShutdownHostOnQuitRegistyKeyName);

                    if (value != null)
                    {
                        mShutdownHostOnQuit = ((int)value != 0);
                    }
                    else
                    {
                        mShutdownHostOnQuit = (this.EnlightHostClass == EnlightHostClass.Integrated) &&
                                                            (this.EnlightHostType != EnlightHostType.UserDesktop);
                    }
                }

                return mShutdownHostOnQuit.Value;
            }
        }

        public bool ShutdownModuleOnQuit
        {
            get
            {
                if (!mShutdownModuleOnQuit.HasValue)
                {
                    object value = GetEnlightRegistryValue(mShutdownModuleOnQuitRegistyKeyName);

                    if (value != null)
                    {
                        mShutdownModuleOnQuit = ((int)value != 0);
                    }
                    else
                    {
                        mShutdownModuleOnQuit = (this.EnlightHostClass == EnlightHostClass.Integrated) &&
                                                            (this.EnlightHostType != EnlightHostType.UserDesktop);
                    }
                }

                return mShutdownModuleOnQuit.Value;
            }
        }

        /// <summary>
        /// Defaults to the opposite of the integrated class, so desktop-class hosts sound the alarm
        /// by default.
        /// </summary>
        public bool SoundAlarmSupported
        {
            get
            {
                if (!mSoundAlarmSupported.HasValue)
                {
                    object value = GetEnlightRegistryValue(mSoundAlarmSupportedRegistryKeyName);

                    if (value != null)
                    {
                        mSoundAlarmSupported = ((int)value != 0);
                    }
                    else
                    {
                        mSoundAlarmSupported = (this.EnlightHostClass != EnlightHostClass.Integrated);
                    }
                }

                return mSoundAlarmSupported.Value;
            }
        }

        /// <summary>
        /// Loaded from "InitialTabPage", or the acquisition tab name when that value is absent.
        /// </summary>
        public string InitialTabPage
        {
            get
            {
                if (null == mInitialTabPage)
                {
                    object value = GetEnlightRegistryValue(mInitialTabPageRegistryKeyName);

                    if (value != null)
                    {
                        mInitialTabPage = (string)value;
                    }
                    else
                    {
                        mInitialTabPage = mDefaultInitialTabPage;
                    }
                }

                return mInitialTabPage;
            }
        }

        /// <summary>
        /// With no stored "FullTimestampFormat" string, the default gives 24-hour time with five
        /// fractional-second digits, for example 14:03:27.12345.
        /// </summary>
        public string FullTimestampFormat
        {
            get 
            {
                if (null == mFullTimestampFormat)
                {
                    object value = GetEnlightRegistryValue(mFullTimestampFormatRegistryValueName);

                    if (value != null)
                    {
                        mFullTimestampFormat = (string)value;
                    }
                    else
                    {
                        mFullTimestampFormat = mDefaultFullTimestampFormat;
                    }
                }
                
                return mFullTimestampFormat; 
            }           
        }
        
        /// <summary>
        /// Maps the terminal-server deny-connections DWORD: 0 means remote access is enabled, any
        /// other value disabled. Registry.GetValue returns the 0 default when the value is missing,
        /// which reads as enabled.
        /// </summary>
        public bool RemoteAccessEnabled
        {
            get
            {
                return ((int)Registry.GetValue(mTerminalServiceRegistryKeyName,
                                                                mTerminalServiceRegistryValueName,
                                                                 0)) == 0;
            }
            set
            {
                // Writes 0 to allow and 1 to deny, and only on integrated-class hosts; elsewhere
                // the assignment is ignored.
                if (this.RemoteAccessSupported)
                {
                    Registry.SetValue(mTerminalServiceRegistryKeyName,
                                                    mTerminalServiceRegistryValueName,
                                                    value ? 0 : 1);
                }
            }
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Fills responseBytes with an ASCII message and returns a status. Any exception from
        /// Reboot replaces the message with the text from DortevikException.GetAllMessages and
        /// yields ErrorProcessing.
        /// </summary>
        private CommandStatus HostReboot(string[] commandFields, out byte[] responseBytes)
        {
            try
            {
                // The reply text is prepared before Reboot is called, so it is ready even though
                // Reboot starts the system exit.
                responseBytes = Encoding.ASCII.GetBytes("The ENLIGHT host is being rebooted.");
                Reboot();
                return CommandStatus.Success;
            }
            catch (Exception ex)
            {
                responseBytes = Encoding.ASCII.GetBytes(DortevikException.GetAllMessages(ex));
                return CommandStatus.ErrorProcessing;
            }
        }

        /// <summary>
        /// Same structure as HostReboot, but calls Shutdown.
        /// </summary>
        private CommandStatus HostShutdown(string[] commandFields, out byte[] responseBytes)
        {
            try
            {
                responseBytes = Encoding.ASCII.GetBytes("The ENLIGHT host is being shutdown.");
                Shutdown();
                return CommandStatus.Success;
            }
            catch (Exception ex)
            {
                responseBytes = Encoding.ASCII.GetBytes(DortevikException.GetAllMessages(ex));
                return CommandStatus.ErrorProcessing;
            }
        }

        /// <summary>
        /// commandFields[0] is the command name, and a GET returns the host type name. A SET needs
        /// exactly one argument in commandFields[1], parsed case-insensitively, so "#SET_HOST_TYPE
        /// si330" stores SI330.
        /// </summary>
        private CommandStatus GetOrSetHostType(string[] commandFields, out byte[] responseBytes)
        {
            CommandStatus status;

            if (CommandManager.IsGetCommand(commandFields[0]))
            {
                responseBytes = Encoding.ASCII.GetBytes(this.EnlightHostType.ToString());
                status = CommandStatus.Success;
            }
            else if (commandFields.Length != 2)
            {
                // Returned for a SET with no argument or with several; commandFields must hold at
                // least the command name, or reading field 0 throws.
                responseBytes = CommandManager.InvalidNumberOfArguments;
                status = CommandStatus.InvalidNumberArguments;
            }
            else
            {
                try
                {
                    // An unknown type name makes Enum.Parse throw, reported as InvalidArgument.
                    // Settings already derived from the old type keep their cached values in this
                    // instance, and the reply asks for a reboot.
                    this.EnlightHostType = (EnlightHostType)Enum.Parse(typeof(EnlightHostType), commandFields[1], true);
                    responseBytes = Encoding.ASCII.GetBytes(string.Format("ENLIGHT host type has been set to {0}. You must reboot for the change to take effect", this.EnlightHostType));
                    status = CommandStatus.Success;
                }
                catch (Exception ex)
                {
                    responseBytes = Encoding.ASCII.GetBytes(DortevikException.GetAllMessages(ex));
                    status = CommandStatus.InvalidArgument;
                }
            }

            return status;
        }

        /// <summary>
        /// Same GET and SET split; a SET renames the machine through HostMachineName, which skips
        /// the system call when only letter case differs.
        /// </summary>
        private CommandStatus GetOrSetHostName(string[] commandFields, out byte[] responseBytes)
        {
            CommandStatus status;

            if (CommandManager.IsGetCommand(commandFields[0]))
            {
                responseBytes = Encoding.ASCII.GetBytes(HostMachineName.ToString());
                status = CommandStatus.Success;
            }
            else if (commandFields.Length != 2)
            {
                responseBytes = CommandManager.InvalidNumberOfArguments;
                status = CommandStatus.InvalidNumberArguments;
            }
            else
            {
                try
                {
                    this.HostMachineName = commandFields[1];

                    //Set the return value
                    responseBytes = Encoding.ASCII.GetBytes(string.Format("ENLIGHT host name has been set to {0}. You must reboot for the change to take effect", HostMachineName.ToString()));
                    status = CommandStatus.Success;
                }
                catch (Exception ex)
                {
                    responseBytes = Encoding.ASCII.GetBytes(DortevikException.GetAllMessages(ex));
                    status = CommandStatus.InvalidArgument;
                }
            }

            return status;
        }

        /// <summary>
        /// Translates between the 1-based count used by the commands and the enum: GET reports
        /// (int)MuxLevelMaximum + 1, and SET "4" becomes (MuxLevel)3 and is echoed back as 4.
        /// </summary>
        private CommandStatus GetOrSetMuxLevelMaximum(string[] commandFields, out byte[] responseBytes)
        {
            CommandStatus status;

            if (CommandManager.IsGetCommand(commandFields[0]))
            {
                responseBytes = Encoding.ASCII.GetBytes(((int)this.MuxLevelMaximum + 1).ToString());
                status = CommandStatus.Success;
            }
            else if (commandFields.Length != 2)
            {
                responseBytes = CommandManager.InvalidNumberOfArguments;
                status = CommandStatus.InvalidNumberArguments;
            }
            else
            {
                // A non-numeric argument makes Convert.ToInt32 throw, reported as InvalidArgument.
                try
                {
                    //Update the value in the registry
                    this.MuxLevelMaximum = (MuxLevel)(Convert.ToInt32(commandFields[1]) - 1);

                    //Set the return value
                    responseBytes = Encoding.ASCII.GetBytes(string.Format("Mux Level maximum has been set to {0}. You must reboot for the change to take effect", (int)this.MuxLevelMaximum + 1));
                    status = CommandStatus.Success;
                }
                catch (Exception ex)
                {
                    responseBytes = Encoding.ASCII.GetBytes(DortevikException.GetAllMessages(ex));
                    status = CommandStatus.InvalidArgument;
                }
            }

            return status;
        }
        #endregion
    
        #region EnlightMethods
        /// <summary>
        /// Returns null when the key could not be opened, the value is missing, or reading it
        /// throws; every lazily loaded property treats null as "use the default".
        /// </summary>
        private object GetEnlightRegistryValue(string valueName)
        {
            object returnValue = null;
            if (mEnlightRegistryKey != null)
            {
                try
                {
                    returnValue = mEnlightRegistryKey.GetValue(valueName);
                }
                catch { }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns false only when the key is unavailable. An exception from SetValue propagates
        /// through the property setter to its caller, and the cache stays unchanged because the
        /// setters assign only after writing.
        /// </summary>
        private bool SetEnlightRegistryValue(string name, object value)
        {
            bool returnValue = false;
            if (mEnlightRegistryKey != null)
            {
                try
                {
                    mEnlightRegistryKey.SetValue(name, value);
                    returnValue = true;
                }
                catch
                {
                    throw;
                }
            }
            return returnValue;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Stops the system interface, when present, before marking the shutdown and asking
        /// Windows, through WindowsController, to shut down with the second argument set to true;
        /// ShutdownInProgress reads true from the moment the request is made.
        /// </summary>
        public void Shutdown()
        {
            if (mBrimeTroSystemInterface != null)
            {
                mBrimeTroSystemInterface.Stop();
            }

            mShutdownInProgress = true;
            WindowsController.ExitWindows(RestartOptions.ShutDown, true);
        }

        /// <summary>
        /// Mirrors Shutdown but requests a reboot and sets RebootInProgress.
        /// </summary>
        public void Reboot()
        {
            if (mBrimeTroSystemInterface != null)
            {
                mBrimeTroSystemInterface.Stop();
            }

            mRebootInProgress = true;
            WindowsController.ExitWindows(RestartOptions.Reboot, true);
        }

        /// <summary>
        /// The alert enum's value is cast to a byte and used as the GPIO output number; nothing
        /// happens when GPIO is unsupported.
        /// </summary>
        public void SetExternalAlert(ExternalAlertType externalAlertType, bool enabled)
        {
            if (this.GPIOSupported)
            {
                GpioController.SetOutput((byte)externalAlertType, enabled);
            }
        }

        /// <summary>
        /// Both checks are needed: power control can be enabled in the registry for a host type
        /// that got no routine in the constructor.
        /// </summary>
        public void SetModulePower(bool enabled)
        {
            if ((this.ModulePowerControlSupported) && (mModulePowerControlDelegate != null))
            {
                mModulePowerControlDelegate(enabled);
            }
        }

        /// <summary>
        /// Queries the configured adapter and stores its DHCP flag, first IP address, first subnet
        /// mask and first default gateway. Desktop-class hosts without pass-through are skipped and
        /// report success with the fields untouched; false is returned only when the query throws.
        /// </summary>
        public bool RefreshHostNetworkInformation()
        {
            bool refreshSuccess = true;

            if ((this.EnlightHostClass == EnlightHostClass.Integrated) ||
                                (this.PassThroughSupported))
            {
                try
                {
                    ROOT.CIMV2.Win32.NetworkAdapterConfiguration networkAdapterConfig
                                                            = new ROOT.CIMV2.Win32.NetworkAdapterConfiguration(this.NetworkAdapterConfigurationIndex);

                    // Assigned before the address checks, so it keeps the value read even if a
                    // later step throws.
                    mDhcpEnabled = networkAdapterConfig.DHCPEnabled;

                    if ((networkAdapterConfig.IPEnabled) &&
                        (networkAdapterConfig.IPAddress != null) &&
                        (networkAdapterConfig.IPAddress.Length > 0) &&
                        !string.IsNullOrEmpty(networkAdapterConfig.IPAddress[0]) &&
                        (networkAdapterConfig.IPAddress[0].ToString() != "0.0.0.0"))
                    {
                        this.mHostIPAddress = networkAdapterConfig.IPAddress[0];
                    }
                    else
                    {
                        this.mHostIPAddress = null;
                    }

                    if ((networkAdapterConfig.IPEnabled) &&
                        (networkAdapterConfig.IPSubnet != null) &&
                        (networkAdapterConfig.IPSubnet.Length > 0) &&
                        !string.IsNullOrEmpty(networkAdapterConfig.IPSubnet[0]) &&
                        (networkAdapterConfig.IPSubnet[0].ToString() != "0.0.0.0"))
                    {
                        this.mHostSubnetMask = networkAdapterConfig.IPSubnet[0];
                    }
                    else
                    {
                        this.mHostSubnetMask = null;
                    }

                    if ((networkAdapterConfig.IPEnabled) &&
                        (networkAdapterConfig.DefaultIPGateway != null) &&
                        (networkAdapterConfig.DefaultIPGateway.Length > 0) &&
                        !string.IsNullOrEmpty(networkAdapterConfig.DefaultIPGateway[0]) &&
                        (networkAdapterConfig.DefaultIPGateway[0].ToString() != "0.0.0.0"))
                    {
                        this.mHostDefaultGateway = networkAdapterConfig.DefaultIPGateway[0];
                    }
                    else
                    {
                        this.mHostDefaultGateway = null;
                    }
                }
                catch (Exception)
                {
                    // All three address fields are cleared so no earlier address survives a failed
                    // query, while mDhcpEnabled keeps whatever it last held.
                    refreshSuccess = false;

                    this.mHostIPAddress = null;
                    this.mHostSubnetMask = null;
                    this.mHostDefaultGateway = null;
                }
            }

            return refreshSuccess;
        }

        /// <summary>
        /// Switches the configured adapter to DHCP; the cached host address fields keep their old
        /// values until RefreshHostNetworkInformation runs again.
        /// </summary>
        public void EnableDhcpIPSetup()
        {
            ROOT.CIMV2.Win32.NetworkAdapterConfiguration networkAdapterConfig
                                                            = new ROOT.CIMV2.Win32.NetworkAdapterConfiguration(this.NetworkAdapterConfigurationIndex);

            networkAdapterConfig.EnableDHCP();
        }

        /// <summary>
        /// Sets one static address and mask, then one default gateway with metric 1. The method
        /// results are not examined here, and the cached host fields need a refresh to show the
        /// change.
        /// </summary>
        public void EnableStaticIPSetup(string ipAddress, string subnetMask, string defaultGateway)
        {
            ROOT.CIMV2.Win32.NetworkAdapterConfiguration networkAdapterConfig
                                                            = new ROOT.CIMV2.Win32.NetworkAdapterConfiguration(this.NetworkAdapterConfigurationIndex);

            networkAdapterConfig.EnableStatic(new string[] { ipAddress }, new string[] { subnetMask });
            networkAdapterConfig.SetGateways(new string[] { defaultGateway }, new ushort[] { 1 });
        }

        /// <summary>
        /// Builds a text dump with one block per adapter-to-configuration association, separated by
        /// blank lines. Each block lists the two references, names, descriptions and both objects'
        /// text, plus the service name and connection ID when IP is enabled.
        /// </summary>
        public string GetNicInfo()
        {
            // Only 5% of what is availble in CIM_ADAPTERS
            StringBuilder nicInfo = new StringBuilder(1000);

            try
            {
                // Each association instance links an adapter (Element) to its configuration
                // (Setting), and both wrappers are built from those references.
                foreach(ROOT.CIMV2.Win32.NetworkAdapterSetting adapterSetting in ROOT.CIMV2.Win32.NetworkAdapterSetting.GetInstances())
                {
                    ROOT.CIMV2.Win32.NetworkAdapter adapter = new ROOT.CIMV2.Win32.NetworkAdapter(adapterSetting.Element);
                    ROOT.CIMV2.Win32.NetworkAdapterConfiguration adapterConfiguration = new ROOT.CIMV2.Win32.NetworkAdapterConfiguration(adapterSetting.Setting);

                    // A failing property read, such as a null value whose ToString throws, ends
                    // that adapter's lines early. The blank separator is still appended and the
                    // loop continues, while a failure in the enumeration itself returns whatever
                    // text was gathered so far.
                    try
                    {
                        nicInfo.AppendLine(adapterSetting.Element.ToString());
                        nicInfo.AppendLine(adapterSetting.Setting.ToString());
                        nicInfo.AppendLine(adapter.Name.ToString());
                        nicInfo.AppendLine(adapter.Description.ToString());
                        nicInfo.AppendLine(adapterConfiguration.Description.ToString());
                        nicInfo.AppendLine(adapter.ToString());
                        nicInfo.AppendLine(adapterConfiguration.ToString());
                        if (adapterConfiguration.IPEnabled)
                            nicInfo.AppendLine(adapter.ServiceName.ToString());
                        if (adapterConfiguration.IPEnabled)
                            nicInfo.AppendLine(adapter.NetConnectionID.ToString());
                    }
                    catch
                    {
                    }
                    nicInfo.AppendLine();
                }
            }
            catch { }

            return nicInfo.ToString();
        }

        /// <summary>
        /// Get the battery's remaining power...
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Negative value indicates battery is being discharged.
        /// </remarks>
        public int GetBatteryRemainingPercentage()
        {
            // Stays 0 when batteries are unsupported, the interface is missing, or reading it
            // throws.
            int retVal = 0;

            if ((this.BatteryPowerSupported) &&
                (mBrimeTroSystemInterface != null))
            {
                try
                {
                    // The sign of Current selects the result: zero returns 100, a negative current
                    // returns the charge percentage negated, and a positive current returns it
                    // unchanged. For example Current -350 with RelativeStateOfCharge 72 gives -72.
                    int batteryState = mBrimeTroSystemInterface.Current;

                    if (batteryState == 0)
                    {
                        retVal = 100;
                    }
                    else if (batteryState < 0)
                    {
                        retVal = -mBrimeTroSystemInterface.RelativeStateOfCharge;
                    }
                    else
                    {
                        retVal = mBrimeTroSystemInterface.RelativeStateOfCharge;
                    }
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns 0 when batteries are unsupported or the interface is missing; otherwise passes
        /// AverageTimeToEmpty through, and unlike GetBatteryRemainingPercentage any exception
        /// reaches the caller.
        /// </summary>
        public int GetBatteryAverageTimeToEmpty()
        {
            if ((!this.BatteryPowerSupported) ||
                (mBrimeTroSystemInterface == null))
            {
                return 0;
            }

            return mBrimeTroSystemInterface.AverageTimeToEmpty;
        }

        /// <summary>
        /// Same guard as GetBatteryAverageTimeToEmpty, reading AverageTimeToFull instead.
        /// </summary>
        public int GetBatteryAverageTimeToFull()
        {
            if ((!this.BatteryPowerSupported) ||
                (mBrimeTroSystemInterface == null))
            {
                return 0;
            }

            return mBrimeTroSystemInterface.AverageTimeToFull;
        }

        /// <summary>
        /// Signature shared by BrimeTroSystemInterface.SetModulePower and GpioController.SetPower,
        /// the two routines the constructor can bind.
        /// </summary>
        private delegate void ModulePowerControlDelegate(bool enabled);

        #endregion
    }
}
