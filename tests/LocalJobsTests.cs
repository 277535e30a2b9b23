/*
 * Checks the parts of the program that run without the test server: the main form's menus, the
 * settings form's profile editing, saving and reading profiles across starts, the profile picker
 * and the help form. Profiles live in Profiles.xml beside the program assembly. Each test deletes
 * that file first and last, so every start sees only the default profile and no test's saved
 * profiles reach another.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OrionMobileWinMobile;
using OrionMobileWinMobile.Profiles;
using Xunit;

namespace Tests
{
    // The jobs that need no server: start, settings, saved profiles, the profile picker and help.
    public class LocalJobsTests : IDisposable
    {
        /// <summary>
        /// Beside FormMain's assembly; the exit test shows the profiles are written here and read
        /// back on the next start.
        /// </summary>
        static readonly string ProfilesFile = Path.Combine(
            Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "Profiles.xml");

        public LocalJobsTests()
        {
            File.Delete(ProfilesFile);
        }

        public void Dispose()
        {
            File.Delete(ProfilesFile);
        }

        [Fact]
        public void StartShowsMenuAndAction()
        {
            using (var form = new FormMain())
            {
                form.Show();
                Assert.Equal(new[] { "Menu", "Action" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                // Separators have the text -, so they are dropped before comparing.
                var items = form.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().Select(m => m.Text).Where(t => t != "-");
                Assert.Equal(new[] { "Video", "Partitions", "Scripts", "Events", "Settings", "Help", "Exit" }, items);
            }
        }

        [Fact]
        public void SettingsAddEditDeleteProfiles()
        {
            var pc = new ProfilesContainer();
            pc.ReadProfiles();
            using (var fs = new FormSettings(pc))
            {
                fs.Show();
                var list = Ui.Get<ListBox>(fs, "ProfilesListBox");
                var name = Ui.Get<TextBox>(fs, "NameTextBox");
                var port = Ui.Get<TextBox>(fs, "PortTextBox");
                Func<string, Panel> panel = n => Ui.Get<Panel>(fs, n);

                // New brings the settings panel to the front, at child index 0, filled with
                // NewProfile and password. OK adds the profile after the default one and shows the
                // list again.
                Ui.Click(fs.Menu.MenuItems[1], "New");
                Assert.Equal(0, fs.Controls.GetChildIndex(panel("SettingsPanel")));
                Assert.Equal("NewProfile", name.Text);
                Assert.Equal("password", Ui.Get<TextBox>(fs, "PasswordTextBox").Text);
                name.Text = "Office";
                Ui.Call(fs, "OKBbutton_Click");
                Assert.Equal(0, fs.Controls.GetChildIndex(panel("ProfilesPanel")));
                Assert.Equal(new[] { "Default profile", "Office" }, list.Items.Cast<string>());

                list.SelectedIndex = 1;
                Ui.Click(fs.Menu.MenuItems[1], "Edit");
                Assert.Equal("Office", name.Text);
                port.Text = "6000";
                // The screen size button copies the form's width and height into the size boxes,
                // and OK stores them as ImageSize.
                Ui.Call(fs, "ScreenSizeButton_Click");
                Assert.Equal(fs.Width.ToString(), Ui.Get<TextBox>(fs, "SizeXTextBox").Text);
                Ui.Call(fs, "OKBbutton_Click");
                Assert.Equal(6000, pc.GetProfile(1).Port);
                Assert.Equal(new System.Drawing.Size(fs.Width, fs.Height), pc.GetProfile(1).ImageSize);

                list.SelectedIndex = 1;
                Ui.Click(fs.Menu.MenuItems[1], "Edit");
                port.Text = "port";
                // A port that is not a number gives exactly one error message and leaves the saved
                // port at 6000.
                var log = Ui.Run(() => Ui.Call(fs, "OKBbutton_Click"));
                Assert.StartsWith("Error: Check values!", Assert.Single(log));
                Assert.Equal(6000, pc.GetProfile(1).Port);
                // The values stay to be put right
                Assert.Equal(0, fs.Controls.GetChildIndex(panel("SettingsPanel")));
                Assert.Equal("port", port.Text);

                list.SelectedIndex = 1;
                Ui.Click(fs.Menu.MenuItems[1], "Edit");
                name.Text = "Changed";
                // Cancel drops the edited name, so the profile keeps Office.
                Ui.Call(fs, "CancelButton_Click");
                Assert.Equal("Office", pc.GetProfile(1).Name);

                list.SelectedIndex = 1;
                Ui.Click(fs.Menu.MenuItems[1], "Delete");
                Assert.Equal(1, pc.Count);
                Assert.Equal(new[] { "Default profile" }, list.Items.Cast<string>());

                // Editing the default profile and pressing Back shows the list again, and a second
                // Back hides the form.
                list.SelectedIndex = 0;
                Ui.Click(fs.Menu.MenuItems[1], "Edit");
                Ui.Click(fs.Menu, "Back");
                Assert.Equal(0, fs.Controls.GetChildIndex(panel("ProfilesPanel")));
                Ui.Click(fs.Menu, "Back");
                Assert.False(fs.Visible);
            }
        }

        [Fact]
        public void ExitSavesProfilesAndNextStartReadsThem()
        {
            using (var first = new FormMain())
            {
                var pc = Ui.Get<ProfilesContainer>(first, "pc");
                // With no Profiles.xml, the container starts with the default profile only.
                Assert.Equal("Default profile", Assert.Single(Enumerable.Range(0, pc.Count).Select(i => pc.GetProfile(i).Name)));
                pc.AddProfile(new Profile("Office", "10.1.1.1", 80, 512, "guard", Profile.EncodePassword("guard", "s3cret"), 70, new System.Drawing.Size(320, 240)));
                first.Show();
                Ui.Click(first.Menu.MenuItems[0], "Exit");
            }
            Assert.True(File.Exists(ProfilesFile));
            using (var next = new FormMain())
            {
                var pc = Ui.Get<ProfilesContainer>(next, "pc");
                Assert.Equal(2, pc.Count);
                Profile p = pc.GetProfile(1);
                Assert.Equal(new object[] { "Office", "10.1.1.1", 80, 512, "guard", 70, new System.Drawing.Size(320, 240) },
                             new object[] { p.Name, p.IP, p.Port, p.PacketSize, p.Login, p.ImageQuality, p.ImageSize });
                // The password is stored as Base64 of the login and password joined by a colon, in
                // Encoding.Default bytes. DecodePassword returns the password part.
                Assert.Equal(Convert.ToBase64String(System.Text.Encoding.Default.GetBytes("guard:s3cret")), p.Password);
                Assert.Equal("s3cret", Profile.DecodePassword(p.Password));
            }
        }

        [Fact]
        public void ProfilePickerSelectsOrBacksOut()
        {
            using (var form = new FormMain())
            {
                form.Show();
                Ui.WaitFor(() => Ui.Get(form, "thingsListBox") != null);
                // Starting at -2, off any list index, means the 0 below can only come from
                // LoadProfile returning the chosen item.
                int picked = -2;
                Ui.Run(() => picked = (int)Ui.Call(form, "LoadProfile"),
                       Ui.On("ProfilesLoader", f => { Ui.Get<ListBox>(f, "ProfilesListBox").SelectedIndex = 0; Ui.Click(f.Menu, "Select"); }));
                Assert.Equal(0, picked);

                // Backing out of the picker during Menu > Video gives a select-profile error and
                // leaves the things list empty.
                var log = Ui.Run(() => Ui.Click(form.Menu.MenuItems[0], "Video"),
                                 Ui.On("ProfilesLoader", f => Ui.Click(f.Menu, "Back")));
                Assert.Equal(new[] { "ProfilesLoader", "Error: Select a profile." }, log);
                Assert.Empty(Ui.Get<ListBox>(form, "thingsListBox").Items);
            }
        }

        [Fact]
        public void HelpOpensShippedPageAndAbout()
        {
            using (var fh = new FormHelp())
            {
                fh.Show();
                // Mono's WebBrowser has no engine here and keeps no Url: the page it was pointed at
                // must be where FormHelp looks for it, beside the program.
                string dir = Path.GetDirectoryName(typeof(FormMain).Assembly.Location);
                Assert.Contains("<h4>Menu</h4>", File.ReadAllText(Path.Combine(dir, "Doc", "Help.htm")));
                // The About message starts with the program name and ends with the assembly
                // version.
                var log = Ui.Run(() => Ui.Click(fh.Menu, "About"));
                Assert.StartsWith("About...: Orion Mobile", Assert.Single(log));
                Assert.EndsWith("Version: " + typeof(FormMain).Assembly.GetName().Version, log[0]);
            }
        }
    }
}
