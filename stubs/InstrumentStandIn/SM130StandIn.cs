// Stand-in for the SM130 interrogator (device), part of the instrument stand-in program: the text
// protocol as SM130Module reads it. Replies are the bare value (no terminator) inside the 10-digit
// length framing. Data replies and stream frames carry an 88-byte status header. The same port
// serves the command, peak-streaming and spectrum connections. Firmware comes as an HTTP upload
// (multipart POST to the module's web server), kept under the store directory (SM130/<file>).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace InstrumentStandIn
{
    /// <summary>
    /// Answers as an SM130 with 4 DUT channels and a 1:1, 1:2 or 1:4 optical switch.
    /// </summary>
    internal sealed class SM130StandIn
    {
        private const string Device = "SM130";
        private const int HeaderSize = 88;
        private const uint Granularity = 10000;            // peak counts per nm
        private const double WavelengthMinimum = 1510.0;
        private const double WavelengthMaximum = 1590.0;
        private const int SpectrumPoints = 32768;
        private const double BaselineLevel = 50.0;          // AU
        private const double PeakLevel = 2500.0;            // AU at 0 dB gain
        private const double SpeedOfLight = 299792458.0;

        private readonly DeviceConnections mConnections = new DeviceConnections();
        private readonly Settings mSettings = new Settings(
            "DORTEVIK_IDN", "SM130-700", "SN", "130-0001", "FIRMWARE_VER", "2.0h", "NUM_DUT_CHANNELS", "4",
            "2KHZ_MODE", "0", "HWCLK_DIVIDER", "1", "MIN_DATA_RATE_DIVIDER", "10", "CAPABILITIES", "1",
            "LOWER_WVL_LIMIT", "1510.0000", "UPPER_WVL_LIMIT", "1590.0000",
            "MUX_LEVEL", "1", "DATA_INTERLEAVE", "1", "CH_GAIN_DB", "0", "CH_NOISE_THRESH", "200", "INDEX_OF_REFRACTION", "1.4682",
            "SENSOR_BIN_WIDTH", "410", "ENABLE_SENSOR_BINS", "0", "USE_REFERENCES", "0", "NUM_AVERAGES", "0", "SENSOR_LOCATION", "0",
            "STREAMING_DATA", "0", "USE_STREAM_TOKENS", "1", "AMP_CH", "1", "IP_ADDRESS", "127.0.0.1", "IP_NETMASK", "255.0.0.0");

        private int mSavedSettings;

        internal void Start(int port)
        {
            Program.Listen(Device, port, mConnections, socket =>
            {
                // Per connection: the channel of the spectrum commands and the next switch slot.
                int[] state = { 1, 0, 0 };   // amp channel, GET_UNBUFFERED_DATA slot, GET_WVL_LVL_CNTS slot
                TextLink link = new TextLink(socket);
                try
                {
                    link.Run((l, name, arguments) => Handle(l, name, arguments, state));
                }
                finally
                {
                    link.Streaming = false;
                }
            });
        }

        /// <summary>
        /// The module's web server: takes the firmware file the client uploads with a multipart
        /// POST and stores it under the store directory (SM130/&lt;file&gt;).
        /// </summary>
        internal void StartWebServer(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format(Program.Invariant, "http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        string answer = ReceiveUpload(context.Request);
                        byte[] text = Encoding.ASCII.GetBytes(answer);
                        context.Response.StatusCode = answer.StartsWith("OK", StringComparison.Ordinal) ? 200 : 400;
                        context.Response.OutputStream.Write(text, 0, text.Length);
                        context.Response.Close();
                    }
                    catch (Exception exception)
                    {
                        Program.Log(Device, "firmware upload failed: " + exception.Message);
                    }
                }
            }) { IsBackground = true, Name = "SM130 web server" }.Start();
        }

        private string ReceiveUpload(HttpListenerRequest request)
        {
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = stream.ToArray();
            }
            string fileName = "firmware.bin";
            int start = 0, length = body.Length;
            Match boundary = Regex.Match(request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)");
            if (boundary.Success)
            {
                // One part: its headers end in an empty line, its data in CRLF and the boundary.
                string text = Encoding.GetEncoding("iso-8859-1").GetString(body);
                int headerEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int dataEnd = text.IndexOf("\r\n--" + boundary.Groups[1].Value, headerEnd + 4, StringComparison.Ordinal);
                if (headerEnd < 0 || dataEnd < 0)
                    return "ERROR malformed upload";
                Match name = Regex.Match(text.Substring(0, headerEnd), "filename=\"([^\"]*)\"");
                if (name.Success && Path.GetFileName(name.Groups[1].Value).Length > 0)
                    fileName = Path.GetFileName(name.Groups[1].Value);
                start = headerEnd + 4;
                length = dataEnd - start;
            }
            using (FileStream file = File.Create(Program.StorePath(Device, fileName)))
                file.Write(body, start, length);
            Program.Log(Device, string.Format(Program.Invariant, "firmware {0} received over HTTP, {1} bytes", fileName, length));
            return "OK";
        }

        #region Model

        /// <summary>Switch positions from SET_MUX_LEVEL (1, 2 or 4).</summary>
        private int Positions
        {
            get
            {
                int level = mSettings.GetInt("MUX_LEVEL", 1);
                return level >= 3 ? 4 : level == 2 ? 2 : 1;
            }
        }

        /// <summary>The order in which the switch positions are scanned (the module syncs on it).</summary>
        private int[] Order
        {
            get
            {
                switch (Positions)
                {
                    case 4: return new[] { 0, 1, 2, 3 };
                    case 2: return new[] { 0, 1 };
                    default: return new[] { 0 };
                }
            }
        }

        /// <summary>Hardware rate: (2000 in 2 kHz mode, else 1000) / clock divider / rate divider.</summary>
        private double HardwareRateInHz
        {
            get
            {
                return (mSettings.Get("2KHZ_MODE") == "1" ? 2000.0 : 1000.0)
                    / Math.Max(1, mSettings.GetInt("HWCLK_DIVIDER", 1)) / Math.Max(1, mSettings.GetInt("MIN_DATA_RATE_DIVIDER", 1));
            }
        }

        /// <summary>Level of peak k of a channel in AU, after the channel gain.</summary>
        private double Amplitude(int channel, int peak)
        {
            double gain = mSettings.GetDouble("CH_GAIN_DB", 0, (channel + 1).ToString(Program.Invariant));
            return Math.Min(30000.0, PeakLevel * Math.Pow(10, gain / 20.0) * FbgModel.Height(peak));
        }

        /// <summary>The peaks of a channel and position whose level lies above the channel's noise threshold.</summary>
        private int[] DetectedPeaks(int channel, int position)
        {
            double threshold = mSettings.GetDouble("CH_NOISE_THRESH", 200, (channel + 1).ToString(Program.Invariant));
            return Enumerable.Range(0, FbgModel.PeakCount(channel, position)).Where(k => Amplitude(channel, k) > threshold).ToArray();
        }

        /// <summary>
        /// The 88-byte status header: switch position at byte 6, peak count per channel at 16+2k,
        /// tracking fault bits per channel at 27, time in µs/s at 32/36, error 9 at 47 when there
        /// are no peaks, buffer % at 48, granularity at 72, wavelength limits (pm) at 80/84.
        /// </summary>
        private byte[] Header(int bodySize, int position, double t, int[] counts, int faults)
        {
            byte[] data = new byte[HeaderSize + bodySize];
            data[6] = (byte)(position & 0x03);
            for (int k = 0; k < counts.Length; k++)
                BitConverter.GetBytes((short)counts[k]).CopyTo(data, 16 + 2 * k);
            data[27] = (byte)(faults & 0x0F);
            BitConverter.GetBytes((uint)((t - Math.Floor(t)) * 1e6)).CopyTo(data, 32);
            BitConverter.GetBytes((uint)Math.Floor(t)).CopyTo(data, 36);
            data[47] = (byte)(counts.Sum() == 0 ? 9 : 0);
            data[48] = 100;
            BitConverter.GetBytes(Granularity).CopyTo(data, 72);
            BitConverter.GetBytes((uint)(WavelengthMinimum * 1000)).CopyTo(data, 80);
            BitConverter.GetBytes((uint)(WavelengthMaximum * 1000)).CopyTo(data, 84);
            return data;
        }

        /// <summary>
        /// The peaks a frame reports for a channel: the detected ones, or with sensor bins enabled
        /// (SET_ENABLE_SENSOR_BINS 1) every bin, a lost peak as 0 and a tracking fault.
        /// </summary>
        private int[] ReportedPeaks(int channel, int position, out bool fault)
        {
            int[] detected = DetectedPeaks(channel, position);
            int count = FbgModel.PeakCount(channel, position);
            bool bins = mSettings.Get("ENABLE_SENSOR_BINS") == "1";
            fault = bins && detected.Length < count;
            return bins ? Enumerable.Range(0, count).Select(k => detected.Contains(k) ? k : -1).ToArray() : detected;
        }

        private int PeakCounts(int k, int channel, int position, double t)
        {
            return k < 0 ? 0 : (int)Math.Round(FbgModel.Wavelength(channel, position, k, t) * Granularity);
        }

        /// <summary>
        /// Peak frame of one switch position (GET_UNBUFFERED_DATA and the stream): the header, then
        /// i32 peaks (nm x granularity) channel after channel.
        /// </summary>
        private byte[] PeakFrame(int position, double t)
        {
            int channels = Math.Min(4, mSettings.GetInt("NUM_DUT_CHANNELS", 4));
            int faults = 0;
            int[][] peaks = new int[4][];
            for (int c = 0; c < 4; c++)
            {
                bool fault = false;
                peaks[c] = c < channels ? ReportedPeaks(c, position, out fault) : new int[0];
                faults |= fault ? 1 << c : 0;
            }
            byte[] data = Header(4 * peaks.Sum(p => p.Length), position, t, peaks.Select(p => p.Length).ToArray(), faults);
            int offset = HeaderSize;
            for (int channel = 0; channel < 4; channel++)
            {
                foreach (int k in peaks[channel])
                {
                    BitConverter.GetBytes(PeakCounts(k, channel, position, t)).CopyTo(data, offset);
                    offset += 4;
                }
            }
            return data;
        }

        /// <summary>
        /// GET_WVL_LVL_CNTS: the header, then i32 peaks of all channels, i16 levels of all channels,
        /// then i32 bin numbers (1-based) of all channels.
        /// </summary>
        private byte[] WavelengthLevelCounts(int position, double t)
        {
            bool fault;
            int[][] peaks = Enumerable.Range(0, 4).Select(c => ReportedPeaks(c, position, out fault)).ToArray();
            int total = peaks.Sum(p => p.Length);
            byte[] data = Header(10 * total, position, t, peaks.Select(p => p.Length).ToArray(), 0);
            int wavelengthOffset = HeaderSize, levelOffset = HeaderSize + 4 * total, binOffset = HeaderSize + 6 * total;
            for (int channel = 0; channel < 4; channel++)
            {
                for (int bin = 0; bin < peaks[channel].Length; bin++)
                {
                    int k = peaks[channel][bin];
                    BitConverter.GetBytes(PeakCounts(k, channel, position, t)).CopyTo(data, wavelengthOffset);
                    BitConverter.GetBytes((short)(k < 0 ? 0 : Math.Round(BaselineLevel + Amplitude(channel, k)))).CopyTo(data, levelOffset);
                    BitConverter.GetBytes(bin + 1).CopyTo(data, binOffset);
                    wavelengthOffset += 4;
                    levelOffset += 2;
                    binOffset += 4;
                }
            }
            return data;
        }

        /// <summary>
        /// GET_RAW_SPECTRUM of the channel set by SET_AMP_CH: the header, then 32768 i16 levels (AU)
        /// split evenly over the switch positions; point j of a position lies at module count
        /// j x 65536 / points, i.e. at 1510 + count / 65535 x 80 nm.
        /// </summary>
        private byte[] RawSpectrum(int channel, double t)
        {
            int positions = Positions;
            int pointsPerPosition = SpectrumPoints / positions;
            byte[] data = Header(2 * SpectrumPoints, 0, t, new int[4], 0);
            for (int position = 0; position < positions; position++)
            {
                double[] peaks = FbgModel.Wavelengths(channel, position, t);
                double amplitude = Amplitude(channel, 0);
                for (int j = 0; j < pointsPerPosition; j++)
                {
                    double count = j * 65536.0 / pointsPerPosition;
                    double wavelength = WavelengthMinimum + count / 65535.0 * (WavelengthMaximum - WavelengthMinimum);
                    short level = (short)Math.Round(BaselineLevel + amplitude * FbgModel.Line(peaks, wavelength));
                    BitConverter.GetBytes(level).CopyTo(data, HeaderSize + 2 * (position * pointsPerPosition + j));
                }
            }
            return data;
        }

        /// <summary>
        /// Wavelength shift of a sensor at a distance: the sweep moves (range x rate) nm per second
        /// during the light's round trip 2 d n / c.
        /// </summary>
        private double DistanceOffset(double distance, double indexOfRefraction)
        {
            return (WavelengthMaximum - WavelengthMinimum) * HardwareRateInHz * 2 * distance * indexOfRefraction / SpeedOfLight;
        }

        #endregion

        private void Handle(TextLink link, string name, string[] arguments, int[] state)
        {
            double t = FbgModel.Now;
            switch (name)
            {
                case "GET_UNBUFFERED_DATA":
                    link.Send(PeakFrame(Order[state[1]++ % Order.Length], t));
                    return;
                case "GET_WVL_LVL_CNTS":
                    link.Send(WavelengthLevelCounts(Order[state[2]++ % Order.Length], t));
                    return;
                case "GET_RAW_SPECTRUM":
                    link.Send(RawSpectrum(Math.Max(0, Math.Min(3, state[0] - 1)), t));
                    return;
            }

            if (name != "SET_AMP_CH" && name != "READY?")
                Program.Log(Device, name + (arguments.Length > 0 ? " " + string.Join(" ", arguments) : string.Empty));
            if (link.Streaming && name != "SET_STREAMING_DATA")
            {
                // While streaming, commands on the peak connection are applied without a reply.
                if (name.StartsWith("SET_", StringComparison.Ordinal))
                    mSettings.SetFromArguments(name.Substring(4), arguments);
                return;
            }

            switch (name)
            {
                case "READY?":
                    link.Send("1");
                    return;
                case "REBOOT":
                    mConnections.Reboot(Device);   // sent without waiting for a reply
                    return;
                case "SAVE_SETTINGS":
                    link.Send("OK");
                    Program.Log(Device, "settings saved (" + ++mSavedSettings + ")");
                    return;
                case "SET_AMP_CH":
                    state[0] = arguments.Length > 0 ? int.Parse(arguments[0], Program.Invariant) : 1;
                    break;
                case "WVL2COUNTS":
                    link.Send(((int)Math.Round((double.Parse(arguments[0], Program.Invariant) - WavelengthMinimum) / (WavelengthMaximum - WavelengthMinimum) * 65535)).ToString(Program.Invariant));
                    return;
                case "GET_LAST_BIN_FAULT_CNT":
                    // The bins of the port's switch position that lost their peak, over all channels.
                    int port = int.Parse(arguments[0], Program.Invariant) - 1;
                    link.Send(mSettings.Get("ENABLE_SENSOR_BINS") != "1" || port >= Positions ? "0"
                        : Enumerable.Range(0, 4).Sum(c => FbgModel.PeakCount(c, port) - DetectedPeaks(c, port).Length).ToString(Program.Invariant));
                    return;
                case "GET_DIST_COMP_WVL":
                case "GET_DIST_UCOMP_WVL":
                    double wavelength = double.Parse(arguments[0], Program.Invariant);
                    double offset = DistanceOffset(double.Parse(arguments[1], Program.Invariant), double.Parse(arguments[2], Program.Invariant));
                    link.Send((name == "GET_DIST_COMP_WVL" ? wavelength - offset : wavelength + offset).ToString("0.000000", Program.Invariant));
                    return;
                case "SET_STREAMING_DATA":
                    mSettings.SetFromArguments("STREAMING_DATA", arguments);
                    if (arguments.Length > 0 && arguments[0] == "0")
                    {
                        lock (link)
                        {
                            link.Streaming = false;
                            link.Send("ZZZZZZZZ");   // the end-of-stream token the module drains to
                        }
                    }
                    else if (!link.Streaming)
                    {
                        link.Send("OK");
                        link.Streaming = true;
                        new Thread(() => Stream(link)) { IsBackground = true, Name = "SM130 stream" }.Start();
                    }
                    return;
            }

            if (name.StartsWith("SET_", StringComparison.Ordinal) || name == "CLEAR_REFERENCE")
            {
                mSettings.SetFromArguments(name.StartsWith("SET_", StringComparison.Ordinal) ? name.Substring(4) : name, arguments);
                link.Send("OK");
            }
            else
            {
                string value = name.StartsWith("GET_", StringComparison.Ordinal) ? mSettings.Get(name.Substring(4), arguments) : null;
                link.Send(value ?? "!Invalid command or argument");
            }
        }

        /// <summary>
        /// Streams one peak frame per switch position, in scan order, at the hardware rate divided
        /// by the data interleave, until SET_STREAMING_DATA 0 or the connection closes.
        /// </summary>
        private void Stream(TextLink link)
        {
            double due = FbgModel.Now;
            long slot = 0;
            try
            {
                while (link.Streaming)
                {
                    due += Math.Max(1, mSettings.GetInt("DATA_INTERLEAVE", 1)) / HardwareRateInHz;
                    double wait = due - FbgModel.Now;
                    if (wait > 0)
                        Thread.Sleep((int)(wait * 1000));
                    else if (wait < -1)
                        due = FbgModel.Now;
                    int[] order = Order;
                    lock (link)
                    {
                        if (link.Streaming)
                            link.Send(PeakFrame(order[slot++ % order.Length], FbgModel.Now));
                    }
                }
            }
            catch (Exception)
            {
                link.Streaming = false;
            }
        }
    }
}
