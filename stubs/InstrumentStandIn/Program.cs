// Stand-in for the SM125, SM130 and Hyperion interrogators (devices). No instrument is on this
// machine, so this program listens on loopback (127.0.0.1) and answers each module class of
// LanraTix.Instrumentation the way it reads its instrument: the SM125 and SM130 text commands with their 10-digit
// length framing, and the Hyperion binary commands and streams. Peaks and spectra are computed
// from a simple model (a few FBG peaks per port drifting slowly with time), never canned.
// Settings sent to it are kept, so the GET form of a command answers the value that was set.
//
// Usage: InstrumentStandIn.exe [--offset N] [--sm125-port P] [--sm130-port P] [--hyperion-port P]
//        [--http-port P] [--sm125-positions 1|2|4] [--hyperion-channels 1..16] [--store DIR]
// Defaults: SM125 50000, SM130 1852, Hyperion 51971 (commands), 51972 (peaks), 51973 (full
// spectrum), 51974 (native sensors); --offset is added to every port. The SM130's web server,
// which takes its firmware upload, runs only when --http-port is given (the module posts to
// port 80, which the suite's own web interface also uses). Files the instruments
// receive (firmware images) are written under --store (default: <temp>/InstrumentStandIn).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentStandIn
{
    /// <summary>
    /// Starts the three instrument stand-ins and keeps the process alive.
    /// </summary>
    static class Program
    {
        internal static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        internal static string StoreDirectory = Path.Combine(Path.GetTempPath(), "InstrumentStandIn");

        static int Main(string[] args)
        {
            int offset = 0, httpPort = 0, sm125Port = 50000, sm130Port = 1852, hyperionPort = 51971, sm125Positions = 1, hyperionChannels = 4;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string value = i + 1 < args.Length ? args[i + 1] : null;
                    switch (args[i])
                    {
                        case "--offset": offset = int.Parse(value, Invariant); i++; break;
                        case "--sm125-port": sm125Port = int.Parse(value, Invariant); i++; break;
                        case "--sm130-port": sm130Port = int.Parse(value, Invariant); i++; break;
                        case "--hyperion-port": hyperionPort = int.Parse(value, Invariant); i++; break;
                        case "--http-port": httpPort = int.Parse(value, Invariant); i++; break;
                        case "--sm125-positions": sm125Positions = int.Parse(value, Invariant); i++; break;
                        case "--hyperion-channels": hyperionChannels = Math.Max(1, Math.Min(16, int.Parse(value, Invariant))); i++; break;
                        case "--store": StoreDirectory = value; i++; break;
                        default: throw new ArgumentException("Unknown argument " + args[i]);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.Message);
                Console.Error.WriteLine("Usage: InstrumentStandIn.exe [--offset N] [--sm125-port P] [--sm130-port P] [--hyperion-port P] [--http-port P] [--sm125-positions 1|2|4] [--hyperion-channels 1..16] [--store DIR]");
                return 2;
            }

            try
            {
                Directory.CreateDirectory(StoreDirectory);
                new SM125StandIn(sm125Positions).Start(sm125Port + offset);
                SM130StandIn sm130 = new SM130StandIn();
                sm130.Start(sm130Port + offset);
                if (httpPort > 0)
                    sm130.StartWebServer(httpPort + offset);
                new HyperionStandIn(hyperionChannels).Start(hyperionPort + offset);
            }
            catch (Exception exception)
            {
                // Most often a port another program (or another stand-in) already listens on.
                Console.Error.WriteLine("InstrumentStandIn cannot start: " + exception.Message);
                return 1;
            }

            Log("StandIn", string.Format(Invariant, "ready on 127.0.0.1: SM125 {0}, SM130 {1} (firmware over HTTP {7}), Hyperion {2} (peaks {3}, full spectrum {4}, native sensors {5}); store {6}",
                sm125Port + offset, sm130Port + offset, hyperionPort + offset, hyperionPort + offset + 1, hyperionPort + offset + 2, hyperionPort + offset + 3, StoreDirectory, httpPort > 0 ? (httpPort + offset).ToString(Invariant) : "off"));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Writes one line to standard output, so a run can follow what the instruments received.
        /// </summary>
        internal static void Log(string device, string text)
        {
            lock (Console.Out)
            {
                Console.WriteLine("{0:HH:mm:ss.fff} {1}: {2}", DateTime.Now, device, text);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// Listens on 127.0.0.1:port and serves every accepted connection on its own thread.
        /// </summary>
        internal static void Listen(string device, int port, DeviceConnections connections, Action<Socket> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    Socket socket = listener.AcceptSocket();
                    socket.NoDelay = true;
                    Thread client = new Thread(() =>
                    {
                        connections.Add(socket);
                        try { serve(socket); }
                        catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException || exception is IOException) { }
                        catch (Exception exception) { Log(device, "connection failed: " + exception.Message); }
                        finally { connections.Remove(socket); try { socket.Close(); } catch { } }
                    });
                    client.IsBackground = true;
                    client.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The path of a file the device keeps under the store directory (&lt;device&gt;/&lt;file&gt;); the
        /// device's folder is created when absent.
        /// </summary>
        internal static string StorePath(string device, string fileName)
        {
            string directory = Path.Combine(StoreDirectory, device);
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, fileName);
        }

        internal static string Format(double value)
        {
            return value.ToString("0.0000", Invariant);
        }
    }

    /// <summary>
    /// The open connections of one instrument, so a reboot can drop them all as the device would.
    /// </summary>
    internal sealed class DeviceConnections
    {
        private readonly List<Socket> mSockets = new List<Socket>();
        internal int RebootCount;

        internal void Add(Socket socket) { lock (mSockets) mSockets.Add(socket); }
        internal void Remove(Socket socket) { lock (mSockets) mSockets.Remove(socket); }

        /// <summary>
        /// Counts the reboot and closes every connection shortly after, once the reply is out.
        /// </summary>
        internal void Reboot(string device)
        {
            int count = Interlocked.Increment(ref RebootCount);
            Program.Log(device, "reboot #" + count + ": connections closed");
            new Thread(() =>
            {
                Thread.Sleep(200);
                Socket[] sockets;
                lock (mSockets) sockets = mSockets.ToArray();
                foreach (Socket socket in sockets)
                {
                    try { socket.Shutdown(SocketShutdown.Both); } catch { }
                    try { socket.Close(); } catch { }
                }
            }) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// Settings kept by an instrument. "SET_X a b v" stores v under "X a b"; "GET_X a b" looks up
    /// "X a b", then "X a", then "X", so a setting given for all (e.g. SET_NUM_AVERAGES 0) answers
    /// for each one that was not set since.
    /// </summary>
    internal sealed class Settings
    {
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal Settings(params string[] defaults)
        {
            for (int i = 0; i + 1 < defaults.Length; i += 2)
                mValues[defaults[i]] = defaults[i + 1];
        }

        internal void Set(string name, string[] keys, string value)
        {
            lock (mValues)
            {
                if (keys.Length == 0)
                {
                    foreach (string key in mValues.Keys.Where(k => k.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase)).ToList())
                        mValues.Remove(key);
                }
                mValues[Key(name, keys, keys.Length)] = value;
            }
        }

        /// <summary>
        /// Stores a SET command's arguments: the last one is the value, the others are its keys.
        /// </summary>
        internal void SetFromArguments(string name, string[] arguments)
        {
            if (arguments.Length == 0)
                Set(name, arguments, "1");
            else
                Set(name, arguments.Take(arguments.Length - 1).ToArray(), arguments[arguments.Length - 1]);
        }

        internal string Get(string name, params string[] keys)
        {
            lock (mValues)
            {
                for (int n = keys.Length; n >= 0; n--)
                {
                    string value;
                    if (mValues.TryGetValue(Key(name, keys, n), out value))
                        return value;
                }
            }
            return null;
        }

        internal double GetDouble(string name, double fallback, params string[] keys)
        {
            double value;
            return double.TryParse(Get(name, keys), NumberStyles.Float, Program.Invariant, out value) ? value : fallback;
        }

        internal int GetInt(string name, int fallback, params string[] keys)
        {
            double value = GetDouble(name, fallback, keys);
            return (int)value;
        }

        private static string Key(string name, string[] keys, int count)
        {
            return count == 0 ? name : name + " " + string.Join(" ", keys.Take(count));
        }
    }

    /// <summary>
    /// The optical model all three instruments measure: on each channel and switch position a few
    /// FBG peaks whose wavelengths drift sinusoidally with time, seen as Gaussian lines.
    /// </summary>
    internal static class FbgModel
    {
        private static readonly Stopwatch mClock = Stopwatch.StartNew();
        internal const double LineWidthInNanometers = 0.2;   // full width at half maximum
        internal const double DriftInNanometers = 0.05;      // amplitude of the slow drift

        /// <summary>Seconds since the stand-in started.</summary>
        internal static double Now { get { return mClock.Elapsed.TotalSeconds; } }

        /// <summary>3 or 4 peaks, alternating over channels and switch positions.</summary>
        internal static int PeakCount(int channel, int position)
        {
            return 3 + (channel + position) % 2;
        }

        /// <summary>Rest wavelength of a peak: 15 nm apart, offset by channel and position.</summary>
        internal static double BaseWavelength(int channel, int position, int peak)
        {
            return 1515.0 + 15.0 * peak + 2.5 * (channel % 4) + 0.6 * (position % 4);
        }

        /// <summary>Peak wavelength at time t: the rest wavelength plus a slow sine (periods 20 to 35 s).</summary>
        internal static double Wavelength(int channel, int position, int peak, double t)
        {
            return BaseWavelength(channel, position, peak)
                + DriftInNanometers * Math.Sin(2 * Math.PI * t / (20.0 + 5.0 * peak) + channel + position + peak);
        }

        internal static double[] Wavelengths(int channel, int position, double t)
        {
            double[] wavelengths = new double[PeakCount(channel, position)];
            for (int k = 0; k < wavelengths.Length; k++)
                wavelengths[k] = Wavelength(channel, position, k, t);
            return wavelengths;
        }

        /// <summary>Relative height of peak k: 1, 0.85, 0.7, 0.55.</summary>
        internal static double Height(int peak)
        {
            return 1.0 - 0.15 * peak;
        }

        /// <summary>
        /// The line shape at wavelength: the sum of a Gaussian (height Height(k)) at each peak.
        /// </summary>
        internal static double Line(double[] peaks, double wavelength)
        {
            double sigma = LineWidthInNanometers / 2.3548;
            double sum = 0;
            for (int k = 0; k < peaks.Length; k++)
            {
                double d = wavelength - peaks[k];
                if (Math.Abs(d) < 10 * sigma)
                    sum += Height(k) * Math.Exp(-d * d / (2 * sigma * sigma));
            }
            return sum;
        }
    }
    /// <summary>
    /// One connection in the SM125/SM130 text protocol: commands come in as "#NAME a1 a2" ending
    /// in a newline (or in nothing, when nothing follows for 150 ms: LOAD_SYSTEM_IMAGE and its
    /// companions are sent without one); every reply goes out as 10 ASCII digits giving its
    /// length N, then N bytes.
    /// </summary>
    internal sealed class TextLink
    {
        internal readonly Socket Socket;
        private readonly object mWriteLock = new object();

        /// <summary>Set while the connection streams frames (SM130 peak connection).</summary>
        internal volatile bool Streaming;

        internal TextLink(Socket socket)
        {
            Socket = socket;
        }

        /// <summary>
        /// Reads commands until the peer closes and hands each to handle(link, name, arguments).
        /// </summary>
        internal void Run(Action<TextLink, string, string[]> handle)
        {
            byte[] buffer = new byte[65536];
            StringBuilder pending = new StringBuilder();
            while (true)
            {
                int count = Socket.Receive(buffer);
                if (count == 0)
                    return;
                pending.Append(Encoding.ASCII.GetString(buffer, 0, count));
                while (pending.Length > 0)
                {
                    string text = pending.ToString();
                    int end = text.IndexOf('\n');
                    if (end < 0)
                    {
                        if (Socket.Poll(150000, SelectMode.SelectRead))
                            break;
                        end = text.Length;
                    }
                    pending.Remove(0, Math.Min(end + 1, pending.Length));
                    string[] parts = text.Substring(0, end).Trim('\r', ' ', '\0').TrimStart('#').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 0)
                        handle(this, parts[0].ToUpperInvariant(), parts.Skip(1).ToArray());
                }
            }
        }

        internal void Send(string text)
        {
            Send(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>Sends one framed message: 10-digit length, then the bytes.</summary>
        internal void Send(byte[] body)
        {
            byte[] message = new byte[10 + body.Length];
            Encoding.ASCII.GetBytes(body.Length.ToString("D10", Program.Invariant)).CopyTo(message, 0);
            body.CopyTo(message, 10);
            lock (mWriteLock)
                Socket.Send(message);
        }
    }
}
