// Stand-in for the monitoring server that the program talks to (it commands cameras and alarm
// panels, so it is not rebuilt here). It speaks the HTTP that DataSender/HttpDataSender sends and
// reads: HTTP/1.1, HTTP Digest with the request's path as its uri, many requests on one
// connection, one write a response with Content-Length as the last header.
// Start: mono MonitoringServer.exe [port] [login] [password].
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace MonitoringServer
{
    public class Response
    {
        public int Code = 200;
        public byte[] Body = new byte[0];

        public static Response Text(params string[] lines)
        {
            return new Response { Body = Encoding.Default.GetBytes(string.Join("\r\n", lines)) };
        }

        public static Response Status(int code)
        {
            return new Response { Code = code };
        }
    }

    public partial class Server
    {
        const string Realm = "monitoring";
        readonly TcpListener _listener;
        readonly string _login;
        readonly string _password;
        readonly HashSet<string> _nonces = new HashSet<string>();
        readonly Random _random = new Random();

        // Every request line received, in order.
        public readonly List<string> Requests = new List<string>();

        public Server(int port, string login, string password)
        {
            _login = login;
            _password = password;
            _listener = new TcpListener(IPAddress.Loopback, port);
            FillLog();
            FillPartitions();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5003,
                                       args.Length > 1 ? args[1] : "login",
                                       args.Length > 2 ? args[2] : "password");
            server.Start();
            Console.WriteLine("Monitoring server stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    string head;
                    while ((head = ReadHead(stream)) != null)
                    {
                        string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                        lock (Requests) Requests.Add(lines[0]);
                        Console.WriteLine(lines[0]);
                        string authorization = null;
                        foreach (string line in lines)
                            if (line.StartsWith("Authorization:", StringComparison.OrdinalIgnoreCase))
                                authorization = line.Substring(14).Trim();
                        string target = lines[0].Split(' ')[1];
                        string path = target.Split('?')[0];
                        Dictionary<string, string> query = ParseQuery(target);
                        Response response = Handle(path, query, authorization);
                        Write(stream, response);
                    }
                }
                catch (IOException) { }
            }
        }

        Response Handle(string path, Dictionary<string, string> query, string authorization)
        {
            switch (path)
            {
                case "/connect":
                    return Response.Text("connected");
                case "/stopgetvideofromcamera":
                    return StopLive(query);
                case "/stopplayvideo":
                    return StopPlay(query);
            }
            if (!Authorized(path, authorization))
                return Response.Status(401);
            switch (path)
            {
                case "/getcameras":
                    return Response.Text(Cameras);
                case "/getscriptlist":
                    return Response.Text(Scripts);
                case "/executescript":
                    return ExecuteScript(query);
                case "/getvideofromcamera":
                    return LiveVideo(query);
                case "/getvideolist":
                    return VideoList(query);
                case "/play":
                    return Play(query);
                case "/geteventslist":
                    return EventsList(query);
                case "/geteventinfo":
                    return EventInfo(query);
                case "/getpartitionlist":
                    return PartitionList(query, true);
                case "/getpartitionindexes":
                    return PartitionList(query, false);
                case "/getpartitionstate":
                    return PartitionState(query);
            }
            return Response.Status(404);
        }

        static string ReadHead(Stream stream)
        {
            StringBuilder head = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
                    return head.ToString(0, head.Length - 4);
            }
            return null;
        }

        static Dictionary<string, string> ParseQuery(string target)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            int q = target.IndexOf('?');
            if (q < 0)
                return query;
            foreach (string pair in target.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return query;
        }

        void Write(Stream stream, Response response)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 " + response.Code + " " + Reason(response.Code) + "\r\n");
            if (response.Code == 401)
            {
                string nonce;
                lock (_nonces)
                {
                    nonce = _random.Next().ToString("x8") + _random.Next().ToString("x8");
                    _nonces.Add(nonce);
                }
                head.Append("WWW-Authenticate: Digest realm=\"" + Realm + "\", domain=\"/\", qop=\"auth,auth-int\", nonce=\"" +
                            nonce + "\", opaque=\"" + Hex(Realm) + "\"\r\n");
            }
            head.Append("Content-Length: " + response.Body.Length + "\r\n\r\n");
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            byte[] all = new byte[headBytes.Length + response.Body.Length];
            headBytes.CopyTo(all, 0);
            response.Body.CopyTo(all, headBytes.Length);
            stream.Write(all, 0, all.Length);
        }

        static string Reason(int code)
        {
            switch (code)
            {
                case 200: return "OK";
                case 401: return "Unauthorized";
                default: return "Not Found";
            }
        }

        // The digest of Tools/Authorizer: MD5(MD5(user:realm:password):nonce:nc:cnonce:qop:MD5("GET:" + path)).
        bool Authorized(string path, string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Digest "))
                return false;
            Dictionary<string, string> p = new Dictionary<string, string>();
            foreach (string part in authorization.Substring(7).Split(','))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    p[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().Trim('"');
            }
            string nonce, user, nc, cnonce, qop, given;
            if (!p.TryGetValue("nonce", out nonce) || !p.TryGetValue("username", out user) ||
                !p.TryGetValue("nc", out nc) || !p.TryGetValue("cnonce", out cnonce) ||
                !p.TryGetValue("qop", out qop) || !p.TryGetValue("response", out given))
                return false;
            lock (_nonces)
                if (!_nonces.Contains(nonce))
                    return false;
            string ha1 = Hex(user + ":" + Realm + ":" + _password);
            string ha2 = Hex("GET:" + path);
            return user == _login && given == Hex(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2);
        }

        static string Hex(string text)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte b in md5.ComputeHash(Encoding.Default.GetBytes(text)))
                    sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        static int Int(Dictionary<string, string> query, string name, int otherwise)
        {
            string value;
            int result;
            return query.TryGetValue(name, out value) && int.TryParse(value, out result) ? result : otherwise;
        }
    }
}
