/*
 * Tests the program's main window against an in-process monitoring server, and its HTTP sender
 * against ScriptedServer replies. xUnit builds a fresh ServerTests instance for each test and
 * disposes it afterwards, so every UI test starts with no saved profiles, a running server and a
 * shown window whose first profile uses the server's port. UI tests drive menus through Ui.Run,
 * which answers dialogs and returns their log. ConnectionTests skip the window and wrap each
 * request in Within, so a hung read fails the test instead of stalling the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using OrionMobileWinMobile;
using OrionMobileWinMobile.DataSender;
using OrionMobileWinMobile.Profiles;
using Xunit;

namespace Tests
{
    // Runs the stand-in monitoring server on a free port and a main window whose default profile
    // points at it.
    public abstract class ServerTests : IDisposable
    {
        protected readonly MonitoringServer.Server Server = new MonitoringServer.Server(0, "login", "password");
        protected readonly FormMain Main;
        protected readonly Profile Profile;

        protected ServerTests()
        {
            // File.Delete does nothing when the file is absent, so the window always starts from
            // its default profiles.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "Profiles.xml"));
            Server.Start();
            Main = new FormMain();
            Profile = Ui.Get<ProfilesContainer>(Main, "pc").GetProfile(0);
            // Set before Show, so the first menu command already connects to this server.
            Profile.Port = Server.Port;
            Main.Show();
            // The result is not checked; after 10 s the constructor carries on even if the list
            // box never appeared.
            Ui.WaitFor(() => Ui.Get(Main, "thingsListBox") != null);
        }

        public virtual void Dispose()
        {
            Main.Dispose();
            Server.Stop();
        }

        protected ListBox Things
        {
            get { return Ui.Get<ListBox>(Main, "thingsListBox"); }
        }

        protected int RequestCount
        {
            // Reads the count under a lock on the list itself.
            get { lock (Server.Requests) return Server.Requests.Count; }
        }

        // Menu > name with the first profile picked; returns the dialogs answered.
        protected System.Collections.Generic.List<string> MainMenu(string name, params Tuple<string, Action<Form>>[] more)
        {
            // PickProfile comes first, so the profile picker gets answered with profile 0, the one
            // pointed at the server.
            return Ui.Run(() => Ui.Click(Main.Menu.MenuItems[0], name), new[] { Ui.PickProfile }.Concat(more).ToArray());
        }
    }

    public class CameraAndScriptTests : ServerTests
    {
        [Fact]
        public void VideoListsCamerasWithPlayAndArchive()
        {
            // A log holding only the picker shows that no error box opened.
            Assert.Equal(new[] { "ProfilesLoader" }, MainMenu("Video"));
            Assert.Equal(MonitoringServer.Server.Cameras, Things.Items.Cast<string>());
            Assert.Equal(new[] { "Play", "Archive" }, Main.Menu.MenuItems[1].MenuItems.Cast<MenuItem>().Select(m => m.Text));
            Assert.Contains(Server.Requests, r => r.StartsWith("GET /connect "));
        }

        [Fact]
        public void ScriptsListAndExecuteSelected()
        {
            MainMenu("Scripts");
            Assert.Equal(MonitoringServer.Server.Scripts, Things.Items.Cast<string>());
            int before = RequestCount;
            // With nothing selected, Execute opens no dialog and sends no request, as the
            // unchanged count confirms.
            Assert.Empty(Ui.Run(() => Ui.Click(Main.Menu.MenuItems[1], "Execute")));
            Assert.Equal(before, RequestCount);

            // Index 2 is the script the server records as "Open gate".
            Things.SelectedIndex = 2;
            var log = Ui.Run(() => Ui.Click(Main.Menu.MenuItems[1], "Execute"));
            Assert.Equal(new[] { "Server response: Script \"Open gate\" has run." }, log);
            Assert.Equal(new[] { "Open gate" }, Server.ScriptsRun);
        }

        [Fact]
        public void WrongPasswordAndNoServerShowErrors()
        {
            Profile.Password = Profile.EncodePassword("login", "wrong");
            Assert.Equal(new[] { "ProfilesLoader", "Error: Authorization error: check the login and password of the profile." },
                         MainMenu("Video"));
            Assert.Empty(Things.Items);

            // Stopped mid-test to get the socket error; Dispose stops it again.
            Server.Stop();
            var log = MainMenu("Scripts");
            // Two entries: the picker and the error box.
            Assert.Equal(2, log.Count);
            Assert.StartsWith("Error: Socket error: ", log[1]);
            Assert.Empty(Things.Items);
            Assert.True(Main.Visible);
        }
    }

    // Answers as a server's network hands them over, read by HttpDataSender on its own connection.
    public class ConnectionTests
    {
        static T Within<T>(Func<T> request)
        {
            Task<T> task = Task.Run(request);
            // 20 s limit; if the request threw, Result rethrows it inside an AggregateException.
            Assert.True(task.Wait(20000), "the request ends");
            return task.Result;
        }

        static HttpDataSender Connected(ScriptedServer server)
        {
            var sender = new HttpDataSender("127.0.0.1", server.Port, 1024);
            Assert.True(sender.Connect());
            return sender;
        }

        [Fact]
        public void AnswerInPiecesWithHeadersAfterItsLengthIsReadWhole()
        {
            // Heads without "Authorization:" get a 401 with a challenge; others get a 200 whose
            // 13-byte body comes in two parts, "Hall\r\n" (6) and "Parking" (7), with a 200 ms
            // pause between them.
            using (var server = new ScriptedServer(head => head.Contains("Authorization:")
                ? new[] { "HTTP/1.1 200 OK\r\nContent-Length: 13\r\nContent-Type: text/plain\r\n\r\n", "Hall\r\n", "Parking" }
                : new[] { "HTTP/1.1 401 Unauthorized\r\nContent-Length: 0\r\nWWW-Authenticate: Digest nonce=\"1\"\r\n\r\n" }))
            {
                var sender = Connected(server);
                int code = 0;
                // The value of the named header is returned, and code is the status.
                Assert.Equal("Digest nonce=\"1\"", Within(() => sender.SendRequestStringResponse("/getcameras", "", "WWW-Authenticate", out code)));
                Assert.Equal(401, code);
                Assert.Equal(new[] { "Hall", "Parking" }, Within(() => sender.SendRequestArrayListResponse("/getcameras", "Digest", "WWW-Authenticate", out code)).Cast<string>());
                Assert.Equal(200, code);
            }
        }

        [Fact]
        public void ClosedConnectionOrNoServerEndsTheRequest()
        {
            // The head claims 100 bytes, but only 4 arrive before the server closes; the request
            // must still end and report 200.
            using (var server = new ScriptedServer(head => new[] { "HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\n", "Hall", null }))
            {
                var sender = Connected(server);
                int code = 0;
                Within(() => sender.SendRequestArrayListResponse("/getcameras", "", "WWW-Authenticate", out code));
                Assert.Equal(200, code);
            }
            // Starting and then stopping a listener yields a port on which nothing listens, so the
            // request below fails to connect and returns null.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            Assert.Null(HttpDataSender.HTTPSendRequestImageResponse("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/connect", "", "WWW-Authenticate"));
        }

        // As the partitions' drawing thread and the menu's commands share their connection.
        [Fact]
        public void TwoThreadsOnOneConnectionEachGetTheirOwnAnswer()
        {
            using (var server = new ScriptedServer(head =>
            {
                // Echoes the request path, e.g. "/executescript7" from "GET /executescript7
                // HTTP/1.1", so each reply shows which request it answers.
                string path = head.Split(' ')[1];
                return new[] { "HTTP/1.1 200 OK\r\nContent-Length: " + path.Length + "\r\n\r\n" + path };
            }))
            {
                var sender = Connected(server);
                // 50 requests per thread; All stops at the first reply that belongs to another
                // request.
                Func<string, Task<bool>> run = name => Task.Run(() => Enumerable.Range(0, 50).All(i =>
                {
                    int code;
                    return sender.SendRequestStringResponse("/" + name + i, "", "WWW-Authenticate", out code) == "/" + name + i;
                }));
                Task<bool> drawing = run("getpartitionstate"), command = run("executescript");
                Assert.True(Task.WaitAll(new Task[] { drawing, command }, 20000), "both threads get through");
                Assert.True(drawing.Result && command.Result);
            }
        }
    }
}
