using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OrionMobileWinMobile;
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
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "Profiles.xml"));
            Server.Start();
            Main = new FormMain();
            Profile = Ui.Get<ProfilesContainer>(Main, "pc").GetProfile(0);
            Profile.Port = Server.Port;
            Main.Show();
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
            get { lock (Server.Requests) return Server.Requests.Count; }
        }

        // Menu > name with the first profile picked; returns the dialogs answered.
        protected System.Collections.Generic.List<string> MainMenu(string name, params Tuple<string, Action<Form>>[] more)
        {
            return Ui.Run(() => Ui.Click(Main.Menu.MenuItems[0], name), new[] { Ui.PickProfile }.Concat(more).ToArray());
        }
    }

    public class CameraAndScriptTests : ServerTests
    {
        [Fact]
        public void VideoListsCamerasWithPlayAndArchive()
        {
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
            Assert.Empty(Ui.Run(() => Ui.Click(Main.Menu.MenuItems[1], "Execute")));
            Assert.Equal(before, RequestCount);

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

            Server.Stop();
            var log = MainMenu("Scripts");
            Assert.Equal(2, log.Count);
            Assert.StartsWith("Error: Socket error: ", log[1]);
            Assert.Empty(Things.Items);
            Assert.True(Main.Visible);
        }
    }
}
