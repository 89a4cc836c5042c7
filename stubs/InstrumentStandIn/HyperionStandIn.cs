// Stand-in for the Hyperion interrogator (device), part of the instrument stand-in program: the
// binary command protocol as HyperionModule builds and reads it, and its three data streams.
//
// Frame layout (all integers little-endian), the one HyperionCommand (LanraTix.Instrumentation) uses:
//   request  (client -> instrument):
//     byte 0      options (CommandOptions: 1 SuppressMessage, 2 SuppressContent, 4 Compress; 0 = none)
//     bytes 1-2   N = u16 length of the command name
//     bytes 3-6   A = u32 length of the arguments
//     N bytes     command name, ASCII, e.g. "GetPeaks" (no '#', no terminator)
//     A bytes     arguments: string arguments as ASCII joined by single spaces, or the raw bytes
//                 of a binary command (UpdateSystem, WriteToFirmwareUpgradeFile)
//   response (instrument -> client), and every frame of the three streams:
//     byte 0      status (InstrumentResponseStatus: 0 Success, 1 Error)
//     byte 1      reserved (0)
//     bytes 2-3   M = u16 length of the message
//     bytes 4-7   C = u32 length of the content
//     M bytes     message, ASCII text (the error text on Error; what SendConsoleCommand shows)
//     C bytes     content, binary (CommandResponse; CommandResponseLength = C)
//   Stream frames are responses with status 0, no message and the frame as content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentStandIn
{
    /// <summary>
    /// Answers as a Hyperion with 1 to 16 DUT channels. Channel number n shows the model's peaks of
    /// channel (n-1) % 4 at switch position (n-1) / 4.
    /// </summary>
    internal sealed class HyperionStandIn
    {
        private const string Device = "Hyperion";
        private const int PeakHeaderSize = 56;
        private const int SpectrumHeaderSize = 48;
        private const int SensorHeaderSize = 26;
        private const double SpectrumStart = 1500.0;
        private const double SpectrumDelta = 0.01;
        private const int SpectrumPoints = 10001;           // 1500 .. 1600 nm
        private const int PowerBias = -80;                  // dBm = bias + raw / gain
        private const int PowerGain = 500;
        private static readonly int[] ScanSpeeds = { 1, 10, 100, 1000 };
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly int mChannels;
        private readonly DateTime mStartTime = DateTime.UtcNow.AddSeconds(-FbgModel.Now);   // when the model clock started
        private readonly DeviceConnections mConnections = new DeviceConnections();
        private readonly Settings mSettings;
        private readonly List<string[]> mSensors = new List<string[]>();   // AddSensor arguments: name model ch dist cwl cal fixed

        // The acquisition clock: serial = mSerialBase + (t - mClockBase) x rate.
        private readonly object mClockLock = new object();
        private double mClockBase;
        private long mSerialBase = 1;
        private int mRate = 100;

        internal HyperionStandIn(int channels)
        {
            mChannels = channels;
            mSettings = new Settings(
                "SerialNumber", "HYP-0001", "FirmwareVersion", "12.5.1.0", "FpgaVersion", "2.4.1.0", "ProductPlatform", "Hyperion SI255",
                "HardwareInformation", string.Format(Program.Invariant, "2.0#SI255#1.0#A#{0}#{0}#Linear#Uncontrolled#None", channels),
                "PeakDataStreamingDivider", "1", "FullSpectrumDataStreamingDivider", "1", "ActiveFullSpectrumDutChannelNumbers", "none",
                "PeakDataStreaming", "0", "FullSpectrumDataStreaming", "0", "ChannelDetectionSettingId", "128",
                "StaticNetworkSettings", "127.0.0.1 255.0.0.0 0.0.0.0", "StaticIpMode", "0");
        }

        internal void Start(int port)
        {
            Program.Listen(Device, port, mConnections, ServeCommands);
            Program.Listen(Device, port + 1, mConnections, socket => ServeStream(socket, "PeakDataStreaming", "PeakDataStreamingDivider", () => 1, PeakFrame));
            Program.Listen(Device, port + 2, mConnections, socket => ServeStream(socket, "FullSpectrumDataStreaming", "FullSpectrumDataStreamingDivider", () => Math.Max(1, mRate / 10), SpectrumFrame));
            Program.Listen(Device, port + 3, mConnections, socket => ServeStream(socket, null, null, () => 1, SensorFrame));
        }

        #region Framing

        private static void ReadExactly(Socket socket, byte[] buffer, int count)
        {
            for (int offset = 0; offset < count;)
            {
                int read = socket.Receive(buffer, offset, count - offset, SocketFlags.None);
                if (read == 0)
                    throw new IOException("connection closed");
                offset += read;
            }
        }

        private static void Send(Socket socket, byte status, string message, byte[] content)
        {
            byte[] text = Encoding.ASCII.GetBytes(message ?? string.Empty);
            if (text.Length > ushort.MaxValue)
                Array.Resize(ref text, ushort.MaxValue);
            content = content ?? new byte[0];
            byte[] frame = new byte[8 + text.Length + content.Length];
            frame[0] = status;
            BitConverter.GetBytes((ushort)text.Length).CopyTo(frame, 2);
            BitConverter.GetBytes(content.Length).CopyTo(frame, 4);
            text.CopyTo(frame, 8);
            content.CopyTo(frame, 8 + text.Length);
            socket.Send(frame);
        }

        private void ServeCommands(Socket socket)
        {
            byte[] header = new byte[7];
            while (true)
            {
                ReadExactly(socket, header, 7);
                byte options = header[0];
                byte[] name = new byte[BitConverter.ToUInt16(header, 1)];
                byte[] arguments = new byte[BitConverter.ToInt32(header, 3)];
                ReadExactly(socket, name, name.Length);
                ReadExactly(socket, arguments, arguments.Length);

                string command = Encoding.ASCII.GetString(name);
                string message;
                byte[] content;
                byte status = 0;
                try
                {
                    content = Execute(command, arguments, out message);
                }
                catch (Exception exception)
                {
                    status = 1;
                    message = exception.Message;
                    content = null;
                    Program.Log(Device, command + " failed: " + message);
                }
                Send(socket, status, (options & 1) != 0 ? null : message, (options & 2) != 0 ? null : content);
                if (command == "REBOOT")
                    mConnections.Reboot(Device);
            }
        }

        /// <summary>
        /// Sends a frame of the stream at every divider x step serials while the stream is enabled
        /// (the native sensor stream always runs), until the connection closes. The full spectrum
        /// comes at most 10 times a second.
        /// </summary>
        private void ServeStream(Socket socket, string enabledSetting, string dividerSetting, Func<int> step, Func<long, byte[]> frame)
        {
            long next = Serial(FbgModel.Now) + 1;
            while (true)
            {
                if (enabledSetting != null && mSettings.Get(enabledSetting) != "1")
                {
                    if (socket.Poll(10000, SelectMode.SelectRead) && socket.Available == 0)
                        return;   // closed by the client
                    next = Serial(FbgModel.Now) + 1;
                    continue;
                }
                double wait = TimeOf(next) - FbgModel.Now;
                if (wait > 0)
                    Thread.Sleep((int)Math.Ceiling(wait * 1000));
                if (Serial(FbgModel.Now) - next > mRate)
                    next = Serial(FbgModel.Now);   // fell behind by a second: skip ahead
                Send(socket, 0, null, frame(next));
                int divider = dividerSetting == null ? 1 : Math.Max(1, mSettings.GetInt(dividerSetting, 1));
                next += divider * step();
            }
        }

        #endregion

        #region Model

        private long Serial(double t)
        {
            lock (mClockLock)
                return mSerialBase + (long)Math.Floor((t - mClockBase) * mRate);
        }

        private double TimeOf(long serial)
        {
            lock (mClockLock)
                return mClockBase + (serial - mSerialBase) / (double)mRate;
        }

        private void SetRate(int rate)
        {
            lock (mClockLock)
            {
                double t = FbgModel.Now;
                mSerialBase = Serial(t);
                mClockBase = t;
                mRate = rate;
            }
        }

        /// <summary>Time header of every frame: u64 serial at 8, u32 Unix seconds at 16, u32 ns at 20.</summary>
        private void PutTime(byte[] data, long serial, double t)
        {
            TimeSpan since = mStartTime.AddSeconds(t) - UnixEpoch;
            double seconds = Math.Floor(since.TotalSeconds);
            BitConverter.GetBytes((ulong)serial).CopyTo(data, 8);
            BitConverter.GetBytes((uint)seconds).CopyTo(data, 16);
            BitConverter.GetBytes((uint)((since.TotalSeconds - seconds) * 1e9)).CopyTo(data, 20);
        }

        private static double[] Peaks(int channelNumber, double t)
        {
            return FbgModel.Wavelengths((channelNumber - 1) % 4, (channelNumber - 1) / 4, t);
        }

        /// <summary>
        /// Peak frame: u16 header length 56 at 0, buffer % at 2, time at 8..23, u16 peak count of
        /// channel n at 24 + 2 (n-1) for n = 1..16, then f64 peaks (nm) channel after channel.
        /// </summary>
        private byte[] PeakFrame(long serial)
        {
            double t = TimeOf(serial);
            double[][] peaks = Enumerable.Range(1, mChannels).Select(n => Peaks(n, t)).ToArray();
            byte[] data = new byte[PeakHeaderSize + 8 * peaks.Sum(p => p.Length)];
            BitConverter.GetBytes((ushort)PeakHeaderSize).CopyTo(data, 0);
            data[2] = 100;
            PutTime(data, serial, t);
            int offset = PeakHeaderSize;
            for (int n = 0; n < peaks.Length; n++)
            {
                BitConverter.GetBytes((ushort)peaks[n].Length).CopyTo(data, 24 + 2 * n);
                foreach (double peak in peaks[n])
                {
                    BitConverter.GetBytes(peak).CopyTo(data, offset);
                    offset += 8;
                }
            }
            return data;
        }

        private int[] ActiveSpectrumChannels
        {
            get
            {
                return (mSettings.Get("ActiveFullSpectrumDutChannelNumbers") ?? "none").Split(' ')
                    .Where(s => s.Length > 0 && s != "none").Select(s => int.Parse(s, Program.Invariant))
                    .Where(n => n >= 1 && n <= 16).Distinct().OrderBy(n => n).ToArray();
            }
        }

        /// <summary>
        /// Full-spectrum frame: i16 data offset 48 at 0, time at 8..23, f64 start and step (nm) at 24
        /// and 32, u32 points at 40, u16 channel count at 44, u16 bit field of the active channels
        /// (bit n-1 = channel n) at 46, then per active channel (ascending) u16 raw levels, where
        /// dBm = bias + raw / gain (GetPowerCalibrationInfo).
        /// </summary>
        private byte[] SpectrumFrame(long serial)
        {
            double t = TimeOf(serial);
            int[] channels = ActiveSpectrumChannels;
            byte[] data = new byte[SpectrumHeaderSize + 2 * SpectrumPoints * channels.Length];
            BitConverter.GetBytes((ushort)SpectrumHeaderSize).CopyTo(data, 0);
            PutTime(data, serial, t);
            BitConverter.GetBytes(SpectrumStart).CopyTo(data, 24);
            BitConverter.GetBytes(SpectrumDelta).CopyTo(data, 32);
            BitConverter.GetBytes((uint)SpectrumPoints).CopyTo(data, 40);
            BitConverter.GetBytes((ushort)channels.Length).CopyTo(data, 44);
            BitConverter.GetBytes((ushort)channels.Sum(n => 1 << (n - 1))).CopyTo(data, 46);
            int offset = SpectrumHeaderSize;
            foreach (int n in channels)
            {
                double[] peaks = n <= mChannels ? Peaks(n, t) : new double[0];
                for (int i = 0; i < SpectrumPoints; i++)
                {
                    double dbm = 10 * Math.Log10(1e-6 + 0.1 * FbgModel.Line(peaks, SpectrumStart + i * SpectrumDelta));
                    BitConverter.GetBytes((ushort)Math.Max(0, Math.Min(65535, Math.Round((dbm - PowerBias) * PowerGain)))).CopyTo(data, offset);
                    offset += 2;
                }
            }
            return data;
        }

        /// <summary>
        /// Native-sensor frame: u16 header length 26 at 0, time at 8..23 (the serial matches the
        /// peak frame of the same scan), u16 sensor count at 24, then f64 values in GetSensorNames
        /// order. An accelerometer reads the strain of the model peak nearest its centre wavelength
        /// (pm / calibration factor) plus a 5 Hz vibration of 0.2.
        /// </summary>
        private byte[] SensorFrame(long serial)
        {
            double t = TimeOf(serial);
            string[][] sensors;
            lock (mSensors)
                sensors = mSensors.ToArray();
            byte[] data = new byte[SensorHeaderSize + 8 * sensors.Length];
            BitConverter.GetBytes((ushort)SensorHeaderSize).CopyTo(data, 0);
            PutTime(data, serial, t);
            BitConverter.GetBytes((ushort)sensors.Length).CopyTo(data, 24);
            for (int i = 0; i < sensors.Length; i++)
            {
                int channelNumber = Math.Max(1, Math.Min(16, int.Parse(sensors[i][2], Program.Invariant)));
                double centre = double.Parse(sensors[i][4], Program.Invariant);
                double calibration = double.Parse(sensors[i][5], Program.Invariant);
                int channel = (channelNumber - 1) % 4, position = (channelNumber - 1) / 4;
                int peak = Enumerable.Range(0, FbgModel.PeakCount(channel, position))
                    .OrderBy(k => Math.Abs(FbgModel.BaseWavelength(channel, position, k) - centre)).First();
                double strain = (FbgModel.Wavelength(channel, position, peak, t) - FbgModel.BaseWavelength(channel, position, peak)) * 1000;
                double value = strain / (calibration > 0 ? calibration : 1) + 0.2 * Math.Sin(2 * Math.PI * 5 * t + i);
                BitConverter.GetBytes(value).CopyTo(data, SensorHeaderSize + 8 * i);
            }
            return data;
        }

        /// <summary>Detection setting ids: 0 FlexScan, 128 the usual 60 dB dynamic range, 129 high sensitivity.</summary>
        private static readonly int[] DetectionSettingIds = { 0, 128, 129 };
        private static readonly string[] DetectionSettingNames = { "FlexScan", "60 dB Dynamic Range", "High Sensitivity" };

        /// <summary>Detection settings: id, name, calibration, 4 x u16 corrections (mV), i32 sweep range, orientation.</summary>
        private static byte[] DetectionSettings()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            string[] names = DetectionSettingNames;
            for (int id = 0; id < names.Length; id++)
            {
                writer.Write((byte)DetectionSettingIds[id]);
                writer.Write((byte)names[id].Length);
                writer.Write(Encoding.ASCII.GetBytes(names[id]));
                writer.Write((byte)"WavelengthCal".Length);
                writer.Write(Encoding.ASCII.GetBytes("WavelengthCal"));
                writer.Write((ushort)(100 + id));
                writer.Write((ushort)(200 + id));
                writer.Write((ushort)(300 + id));
                writer.Write((ushort)(400 + id));
                writer.Write(100 - 20 * id);
                writer.Write((byte)0);
            }
            return stream.ToArray();
        }

        #endregion

        /// <summary>Runs one command and returns its content; message is its text form.</summary>
        private byte[] Execute(string command, byte[] argumentBytes, out string message)
        {
            bool binary = command == "UpdateSystem" || command == "WriteToFirmwareUpgradeFile";
            string[] arguments = binary ? new string[0] : Encoding.ASCII.GetString(argumentBytes).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (command != "GetPeaks" && command != "IsReady")
                Program.Log(Device, command + (binary ? " (" + argumentBytes.Length + " bytes)" : arguments.Length > 0 ? " " + string.Join(" ", arguments) : string.Empty));

            double t = FbgModel.Now;
            switch (command)
            {
                case "IsReady":
                    message = "Ready";
                    return new byte[] { 1 };
                case "GetDutChannelCount":
                    message = mChannels.ToString(Program.Invariant);
                    return BitConverter.GetBytes(mChannels);
                case "GetUserWavelengthStart":
                case "GetUserWavelengthStop":
                    double limit = command == "GetUserWavelengthStart" ? SpectrumStart : SpectrumStart + (SpectrumPoints - 1) * SpectrumDelta;
                    message = Program.Format(limit);
                    return BitConverter.GetBytes(limit);
                case "GetLaserScanSpeed":
                    message = mRate.ToString(Program.Invariant);
                    return BitConverter.GetBytes(mRate);
                case "GetAvailableLaserScanSpeeds":
                    message = string.Join(" ", ScanSpeeds);
                    return ScanSpeeds.SelectMany(BitConverter.GetBytes).ToArray();
                case "SetLaserScanSpeed":
                    int speed = int.Parse(arguments[0], Program.Invariant);
                    if (!ScanSpeeds.Contains(speed))
                        throw new ArgumentException("Scan speed " + speed + " is not available.");
                    SetRate(speed);
                    message = "Laser scan speed set to " + speed;
                    return null;
                case "SetActiveFullSpectrumDutChannelNumbers":
                case "SetStaticNetworkSettings":
                    mSettings.Set(command.Substring(3), new string[0], string.Join(" ", arguments));
                    message = "OK";
                    return null;
                case "GetPowerCalibrationInfo":
                    message = string.Format(Program.Invariant, "bias {0} gain {1}", PowerBias, PowerGain);
                    return Enumerable.Range(0, 16).SelectMany(n => BitConverter.GetBytes(PowerBias).Concat(BitConverter.GetBytes(PowerGain))).ToArray();
                case "GetSensorNames":
                    lock (mSensors)
                        message = string.Join(" ", mSensors.Select(s => s[0]));
                    return Encoding.ASCII.GetBytes(message);
                case "AddSensor":
                    if (arguments.Length < 7)
                        throw new ArgumentException("AddSensor needs name, model, channel, distance, wavelength, calibration factor and orientation.");
                    lock (mSensors)
                    {
                        mSensors.RemoveAll(s => s[0] == arguments[0]);
                        mSensors.Add(arguments);
                    }
                    message = "Sensor " + arguments[0] + " added";
                    return null;
                case "RemoveSensor":
                    lock (mSensors)
                    {
                        if (mSensors.RemoveAll(s => arguments.Length > 0 && s[0] == arguments[0]) == 0)
                            throw new ArgumentException("No sensor named " + string.Join(" ", arguments));
                    }
                    message = "Sensor " + arguments[0] + " removed";
                    return null;
                case "GetAvailableDetectionSettings":
                    message = string.Join(", ", DetectionSettingIds.Select((n, i) => n + " " + DetectionSettingNames[i]));
                    return DetectionSettings();
                case "SetChannelDetectionSettingId":
                    int id = int.Parse(arguments[1], Program.Invariant);
                    if (!DetectionSettingIds.Contains(id))
                        throw new ArgumentException("Detection setting " + id + " does not exist.");
                    mSettings.SetFromArguments("ChannelDetectionSettingId", arguments);
                    message = "OK";
                    return null;
                case "GetPeaks":
                    message = "Peaks";
                    return PeakFrame(Serial(t));
                case "GetActiveNetworkSettings":
                    string network = mSettings.Get("StaticIpMode") == "1" ? mSettings.Get("StaticNetworkSettings") : "127.0.0.1 255.0.0.0 0.0.0.0";
                    string[] addresses = (network + " 255.0.0.0 0.0.0.0").Split(' ');
                    message = string.Join(" ", addresses.Take(3));
                    return addresses.Take(3).SelectMany(a => IPAddress.Parse(a).GetAddressBytes()).ToArray();
                case "REBOOT":
                    // The streams start disabled again after the restart.
                    mSettings.Set("PeakDataStreaming", new string[0], "0");
                    mSettings.Set("FullSpectrumDataStreaming", new string[0], "0");
                    message = "Rebooting";
                    return null;
                case "UpdateSystem":
                    File.WriteAllBytes(Program.StorePath(Device, "UpdateSystem.bin"), argumentBytes);
                    message = "System update received, " + argumentBytes.Length + " bytes";
                    return null;
                case "WriteToFirmwareUpgradeFile":
                    // byte 0: 0 = new file, 1 = append; byte 1: name length; name; data
                    string file = Path.GetFileName(Encoding.ASCII.GetString(argumentBytes, 2, argumentBytes[1]));
                    using (FileStream stream = new FileStream(Program.StorePath(Device, file), argumentBytes[0] == 0 ? FileMode.Create : FileMode.Append))
                        stream.Write(argumentBytes, 2 + argumentBytes[1], argumentBytes.Length - 2 - argumentBytes[1]);
                    message = "Written to " + file;
                    return null;
                case "ApplyFirmwareUpgradeFile":
                    string upgrade = Path.GetFileName(string.Join(" ", arguments).Trim('\''));
                    if (!File.Exists(Program.StorePath(Device, upgrade)))
                        throw new FileNotFoundException("No firmware upgrade file " + upgrade);
                    message = "Firmware upgrade file " + upgrade + " applied";
                    return null;
            }

            // Generic: SetX a v stores v under "X a"; EnableX / DisableX set "X" to 1 / 0; GetX a
            // answers the stored text.
            if (command.StartsWith("Set", StringComparison.Ordinal) && arguments.Length > 0)
            {
                mSettings.SetFromArguments(command.Substring(3), arguments);
                message = "OK";
                return null;
            }
            if (command.StartsWith("Enable", StringComparison.Ordinal) || command.StartsWith("Disable", StringComparison.Ordinal))
            {
                bool enable = command.StartsWith("Enable", StringComparison.Ordinal);
                mSettings.Set(command.Substring(enable ? 6 : 7), new string[0], enable ? "1" : "0");
                message = "OK";
                return null;
            }
            string value = command.StartsWith("Get", StringComparison.Ordinal) ? mSettings.Get(command.Substring(3), arguments) : null;
            if (value == null)
                throw new ArgumentException("Unknown command " + command);
            message = value;
            return Encoding.ASCII.GetBytes(value);
        }
    }
}
