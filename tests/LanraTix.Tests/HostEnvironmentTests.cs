using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LanraTix.Instrumentation.HostEnvironment;
using Xunit;

namespace LanraTix.Tests
{
    /// <summary>Part 002: the host environment.</summary>
    public class HostEnvironmentTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Read(NetworkStream stream, int count)
        {
            var bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(bytes, read, count - read);
                Assert.NotEqual(0, n);
                read += n;
            }
            return Encoding.ASCII.GetString(bytes);
        }

        [Fact]
        public void PassThroughRelaysBytesBetweenClientAndModule()
        {
            // a plain loopback listener plays the module's end
            var module = new TcpListener(IPAddress.Loopback, 0);
            module.Start();
            int externalPort = FreePort();
            var passThrough = new PassThroughManager();
            passThrough.Start(IPAddress.Loopback, ((IPEndPoint)module.LocalEndpoint).Port, IPAddress.Loopback, externalPort);
            try
            {
                TcpClient client = null;
                for (int attempt = 0; client == null; attempt++)
                {
                    try { client = new TcpClient("127.0.0.1", externalPort); }
                    catch (SocketException) when (attempt < 50) { Thread.Sleep(100); }
                }
                client.ReceiveTimeout = 5000;
                using (client)
                using (var moduleSide = module.AcceptTcpClient())
                {
                    moduleSide.ReceiveTimeout = 5000;
                    client.GetStream().Write(Encoding.ASCII.GetBytes("#GET_PEAKS\n"), 0, 11);
                    Assert.Equal("#GET_PEAKS\n", Read(moduleSide.GetStream(), 11));
                    moduleSide.GetStream().Write(Encoding.ASCII.GetBytes("1530.1"), 0, 6);
                    Assert.Equal("1530.1", Read(client.GetStream(), 6));
                }
            }
            finally
            {
                passThrough.Stop();
                module.Stop();
            }
        }
    }
}
