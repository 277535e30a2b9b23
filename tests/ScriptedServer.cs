/*
 * Serves scripted replies from a loopback port so client code can be tested against answers that
 * arrive in pieces or stop early. The constructor starts listening and runs a background accept
 * loop that gives each connection its own background thread running Serve. Dispose stops the
 * listener, which ends that loop through the exceptions it catches.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    // A server on loopback that answers each request head with the parts that reply gives for it,
    // written one at a time with a pause between them, as a slow network hands them over; a null
    // part closes the connection there.
    sealed class ScriptedServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which Port then reports.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public ScriptedServer(Func<string, string[]> reply)
        {
            // Started before the accept thread, so Port and client connects work as soon as the
            // constructor returns.
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = _listener.AcceptTcpClient();
                        // Own thread per connection, so a slow script never delays the next
                        // accept.
                        new Thread(() => Serve(client, reply)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        static void Serve(TcpClient client, Func<string, string[]> reply)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StringBuilder head = new StringBuilder();
                int b;
                try
                {
                    // Reads byte by byte until the blank line that ends a head, so any body bytes
                    // the client sends become the start of the next head.
                    while ((b = stream.ReadByte()) != -1)
                    {
                        head.Append((char)b);
                        if (!head.ToString().EndsWith("\r\n\r\n"))
                            continue;
                        string[] parts = reply(head.ToString());
                        // Cleared so a further request on the same connection builds a fresh head.
                        head.Clear();
                        for (int i = 0; i < parts.Length; i++)
                        {
                            // Returning leaves the using block and closes the connection, so parts
                            // after a null are never sent.
                            if (parts[i] == null)
                                return;
                            // Pauses only between parts, so the first part goes out at once.
                            if (i > 0)
                                Thread.Sleep(200);
                            byte[] bytes = Encoding.ASCII.GetBytes(parts[i]);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                catch (IOException) { }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
