// A tiny HTTP proxy on this machine for the tests: it answers every request with 200 and a short
// body, so the game's internet check passes without leaving the machine. UNITY_WWW_PROXY names it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    sealed class LocalProxy : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public LocalProxy()
        {
            listener.Start();
            Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Task.Run(Serve);
        }

        async Task Serve()
        {
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
            try
            {
                while (true)
                    using (TcpClient client = await listener.AcceptTcpClientAsync())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream);
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        stream.Write(answer, 0, answer.Length);
                    }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            listener.Stop();
            Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", null);
        }
    }
}
