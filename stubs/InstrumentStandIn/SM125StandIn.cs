// Stand-in for the SM125 interrogator (device), part of the instrument stand-in program: the text
// protocol as SM125Module reads it. Replies are "<COMMAND> <value>\0" inside the 10-digit length
// framing (the module keeps what lies between the first space and the last character).
// GET_DATA answers the computed spectra of all DUTs; the peaks are then found on the client side.
// LOAD_SYSTEM_IMAGE fetches the image over TFTP from the address and port set before it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace InstrumentStandIn
{
    /// <summary>
    /// Answers as an SM125 with 4 DUT channels and 1, 2 or 4 switch positions.
    /// </summary>
    internal sealed class SM125StandIn
    {
        private const string Device = "SM125";
        private const double WavelengthStart = 1510.0;
        private const double WavelengthDelta = 0.005;
        private const int Points = 16001;                 // 1510 .. 1590 nm
        private const int MainHeaderSize = 36;
        private const int SubHeaderSize = 20;
        private const int ScanSpeedInHz = 5;
        private const double FloorInMilliwatts = 1e-6;    // -60 dBm
        private const double PeakInMilliwatts = 0.1;      // -10 dBm

        private readonly int mPositions;
        private readonly DeviceConnections mConnections = new DeviceConnections();
        private readonly Settings mSettings;

        internal SM125StandIn(int positions)
        {
            mPositions = positions >= 4 ? 4 : positions >= 2 ? 2 : 1;
            mSettings = new Settings(
                "IDN?", "SM125-500", "PRODUCT_SN", "125-0001", "PRODUCT_ID", "SM125-500", "PRODUCT_REV", "B",
                "SYSTEM_IMAGE_ID", "SM125 v2, Version 2.109", "NUM_DAQ_DUTS", "4", "SCAN_SPEED", ScanSpeedInHz.ToString(Program.Invariant),
                "MIN_WVL_USER_DATA", "1510.0000", "MAX_WVL_USER_DATA", "1590.0000", "MIN_WVL", "1510.0000", "MAX_WVL", "1590.0000",
                "NUM_DATA_POINTS", Points.ToString(Program.Invariant), "NORMALIZE_DUTS", "0",
                "DUT1_STATE", "1", "DUT2_STATE", "1", "DUT3_STATE", "1", "DUT4_STATE", "1",
                "IP_ADDRESS", "127.0.0.1", "IP_NETMASK", "255.0.0.0", "WLAN_IP_ADDRESS", "0.0.0.0", "WLAN_IP_NETMASK", "0.0.0.0",
                "SPEED_OF_LIGHT", "299792458", "PEAK_2_USE", "1", "FFPI_FSR_GHZ", "100.0000", "FFPI_REF_PEAK_THZ", "193.4000",
                "MONITORED_FBG", "1", "CAL_FBG_WVL_NM", "1550.0000", "CAL_THERM_TEMP", "25.00", "USE_GAS_CELL", "0",
                "GAS_CELL_AVERAGES", "10", "GAS_CELL_PEAK_WIDTH", "0.0500", "TARGET_REF_PEAK_LOC", "1000",
                "DAQ_REF_ENABLED", "0", "DAQ_GAS_CELL_ENABLED", "0", "SOA_DRIVE", "120", "SOA_ILIM", "200", "BIAS", "2048", "SCANAMP", "1024",
                "SERVER_IP_PORT", "69");
        }

        internal void Start(int port)
        {
            Program.Listen(Device, port, mConnections, socket =>
            {
                long[] lastScan = { -1 };
                new TextLink(socket).Run((link, name, arguments) => Handle(link, name, arguments, lastScan));
            });
        }

        private void Reply(TextLink link, string name, string value)
        {
            link.Send(name + " " + value + "\0");
        }

        private void Handle(TextLink link, string name, string[] arguments, long[] lastScan)
        {
            if (name == "GET_DATA")
            {
                link.Send(GetData(lastScan));
                return;
            }

            Program.Log(Device, name + (arguments.Length > 0 ? " " + string.Join(" ", arguments) : string.Empty));
            double t = FbgModel.Now;
            switch (name)
            {
                case "HELP":
                    Reply(link, name, "NOT IMPLEMENTED");
                    return;
                case "REBOOT_SYSTEM":
                    Reply(link, name, "OK");
                    mConnections.Reboot(Device);
                    return;
                case "LOAD_SYSTEM_IMAGE":
                    Reply(link, name, LoadSystemImage(arguments.Length > 0 ? arguments[0] : string.Empty));
                    return;
                case "GET_THERM_TEMP":
                case "GET_RX_TEMP":
                case "GET_TX_TEMP":
                case "GET_SOA_TEMP":
                    // The four temperatures are computed from the clock and the command name's
                    // length (25 plus name.Length % 4 plus a sine of amplitude 0.3 with a period
                    // of about 377 s), not read from sensors as on the instrument; e.g.
                    // GET_RX_TEMP has 11 characters, 11 % 4 = 3, so it swings around 28.00, while
                    // GET_SOA_TEMP (12 characters) swings around 25.00.
                    Reply(link, name, (25.0 + name.Length % 4 + 0.3 * Math.Sin(t / 60.0)).ToString("0.00", Program.Invariant));
                    return;
                case "GET_CALCULATED_FBG_WVL":
                case "GET_MONITORED_FBG_WVL":
                    Reply(link, name, Program.Format(FbgModel.Wavelength(0, 0, 2, t)));
                    return;
                case "GET_FBG_FFPI_WVL_COR":
                case "GET_GAS_CELL_PEAK_ERROR":
                    Reply(link, name, Program.Format(FbgModel.DriftInNanometers * Math.Sin(t / 30.0) / 100.0));
                    return;
                case "GET_GAS_CELL_PEAK_VALUE":
                    Reply(link, name, Program.Format(1530.3710 + FbgModel.DriftInNanometers * Math.Sin(t / 30.0) / 100.0));
                    return;
                case "GET_RAW_DATA":
                    // The current peak wavelengths of every DUT, channel by channel.
                    Reply(link, name, string.Join(";", Enumerable.Range(0, 4 * mPositions).Select(d =>
                        string.Join(",", FbgModel.Wavelengths(d % 4, d / 4, t).Select(Program.Format)))));
                    return;
            }

            if (name.StartsWith("SET_", StringComparison.Ordinal))
            {
                mSettings.SetFromArguments(name.Substring(4), arguments);
                Reply(link, name, "OK");
            }
            else
            {
                string value = name.StartsWith("GET_", StringComparison.Ordinal) ? mSettings.Get(name.Substring(4), arguments) : mSettings.Get(name, arguments);
                Reply(link, name, value ?? "ERROR Unknown command or argument");
            }
        }

        /// <summary>
        /// One acquisition: the main header, then one block per DUT (4 per switch position), each a
        /// 20-byte sub header (DUT number at +16) and the spectrum as i16 dBm x 100. Waits for the
        /// next scan (ScanSpeedInHz), so consecutive calls step through the switch positions.
        /// </summary>
        private byte[] GetData(long[] lastScan)
        {
            long scan = (long)(FbgModel.Now * ScanSpeedInHz);
            if (scan <= lastScan[0])
            {
                scan = lastScan[0] + 1;
                int wait = (int)((scan / (double)ScanSpeedInHz - FbgModel.Now) * 1000) + 1;
                if (wait > 0)
                    System.Threading.Thread.Sleep(wait);
            }
            lastScan[0] = scan;

            double t = scan / (double)ScanSpeedInHz;
            int position = (int)(scan % mPositions);
            int dutCount = 4 * mPositions;
            int blockSize = SubHeaderSize + 2 * Points;
            byte[] data = new byte[MainHeaderSize + dutCount * blockSize];
            Put(data, 0, MainHeaderSize);
            Put(data, 4, (uint)data.Length);
            Put(data, 8, (uint)dutCount);
            Put(data, 12, 0xFu << (4 * position));
            Put(data, 16, (uint)scan);
            Put(data, 20, SubHeaderSize);
            Put(data, 24, (uint)Math.Round(WavelengthStart * 10000));
            Put(data, 28, (uint)Math.Round(WavelengthDelta * 10000));
            Put(data, 32, Points);

            Random noise = new Random((int)scan);
            for (int dut = 0; dut < dutCount; dut++)
            {
                int channel = dut % 4, dutPosition = dut / 4;
                int offset = MainHeaderSize + dut * blockSize;
                Put(data, offset, SubHeaderSize);
                Put(data, offset + 4, Points);
                Put(data, offset + 8, (uint)dutPosition);
                Put(data, offset + 12, (uint)channel);
                Put(data, offset + 16, (uint)(dut + 1));

                bool enabled = mSettings.Get("DUT" + (dut + 1) + "_STATE") != "0";   // DUT n = block n (channel + 4 x position + 1)
                double[] peaks = enabled ? FbgModel.Wavelengths(channel, dutPosition, t) : new double[0];
                for (int i = 0; i < Points; i++)
                {
                    double milliwatts = FloorInMilliwatts * (1 + 0.02 * noise.NextDouble()) + PeakInMilliwatts * FbgModel.Line(peaks, WavelengthStart + i * WavelengthDelta);
                    short level = (short)Math.Round(1000.0 * Math.Log10(milliwatts));   // dBm x 100
                    data[offset + 20 + 2 * i] = (byte)level;
                    data[offset + 21 + 2 * i] = (byte)(level >> 8);
                }
            }
            return data;
        }

        private static void Put(byte[] data, int offset, uint value)
        {
            BitConverter.GetBytes(value).CopyTo(data, offset);
        }

        /// <summary>
        /// Reads the system image from the TFTP server set by SET_SERVER_IP_ADDRESS and
        /// SET_SERVER_IP_PORT and stores it under the store directory (SM125/&lt;file&gt;).
        /// </summary>
        private string LoadSystemImage(string fileName)
        {
            try
            {
                IPAddress server = IPAddress.Parse(mSettings.Get("SERVER_IP_ADDRESS") ?? "127.0.0.1");
                int port = mSettings.GetInt("SERVER_IP_PORT", 69);
                byte[] image = TftpRead(new IPEndPoint(server, port), fileName);
                File.WriteAllBytes(Program.StorePath(Device, Path.GetFileName(fileName)), image);
                Program.Log(Device, string.Format(Program.Invariant, "system image {0} loaded over TFTP from {1}:{2}, {3} bytes", fileName, server, port, image.Length));
                return "OK " + image.Length.ToString(Program.Invariant);
            }
            catch (Exception exception)
            {
                Program.Log(Device, "system image load failed: " + exception.Message);
                return "ERROR " + exception.Message;
            }
        }

        /// <summary>
        /// A TFTP read request (octet mode): DATA blocks of 512 bytes are acknowledged to the port
        /// they came from until a shorter one ends the file. A lost packet is asked for again up to
        /// five times.
        /// </summary>
        private static byte[] TftpRead(IPEndPoint server, string fileName)
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            using (MemoryStream file = new MemoryStream())
            {
                udp.Client.ReceiveTimeout = 3000;
                byte[] request = new byte[] { 0, 1 }.Concat(Encoding.ASCII.GetBytes(fileName)).Concat(new byte[] { 0 })
                    .Concat(Encoding.ASCII.GetBytes("octet")).Concat(new byte[] { 0 }).ToArray();
                byte[] last = request;
                IPEndPoint lastTarget = server;
                udp.Send(request, request.Length, server);
                ushort expected = 1;
                int retries = 0;
                while (true)
                {
                    byte[] packet;
                    IPEndPoint from = null;
                    try
                    {
                        packet = udp.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        if (++retries > 5)
                            throw new IOException("TFTP server does not answer.");
                        udp.Send(last, last.Length, lastTarget);
                        continue;
                    }
                    int opcode = packet.Length >= 4 ? packet[0] << 8 | packet[1] : 0;
                    if (opcode == 5)
                        throw new IOException("TFTP error " + (packet[2] << 8 | packet[3]) + ": " + Encoding.ASCII.GetString(packet, 4, packet.Length - 4).TrimEnd('\0'));
                    if (opcode != 3)
                        continue;
                    retries = 0;
                    ushort block = (ushort)(packet[2] << 8 | packet[3]);
                    last = new byte[] { 0, 4, packet[2], packet[3] };
                    lastTarget = from;
                    udp.Send(last, last.Length, from);
                    if (block == expected)
                    {
                        file.Write(packet, 4, packet.Length - 4);
                        expected++;
                        if (packet.Length - 4 < 512)
                            return file.ToArray();
                    }
                }
            }
        }
    }
}
