/*
 * Runs the installer class through the steps an install tool calls, against a registry kept in a
 * temporary folder and a sync folder set up by a shell script. Each test starts from a fresh
 * staging folder with two files and no sync folder. Register writes the registry entries, and Run
 * calls the before, main and after steps in order with one shared state table. The asserts then
 * check what was copied, moved, logged or deleted.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using InstallClassLibrary;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // Drives the installer class as an install tool does, with the sync manager's stand-in
    // registered in a registry of the tests' own.
    public class InstallerTests : IDisposable
    {
        static readonly string Sync = Path.Combine(Path.GetTempPath(), "OrionMobileTestSync");
        const string Staging = "/TEMP/OrionMobileWM";

        static InstallerTests()
        {
            // Set in the static constructor so the variable is in place before any test touches
            // Registry. Mono then keeps its registry under the temporary path.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "OrionMobileTestRegistry"));
        }

        public InstallerTests()
        {
            // Clears what an earlier test left, so App exists only after this test's own install.
            if (Directory.Exists(Sync)) Directory.Delete(Sync, true);
            if (Directory.Exists(Staging)) Directory.Delete(Staging, true);
            Directory.CreateDirectory(Staging);
            File.WriteAllText(Path.Combine(Staging, "OrionMobile.ini"), "[CEAppManager]\r\nComponent = OrionMobile\r\n");
            File.WriteAllText(Path.Combine(Staging, "OrionMobileWinMobile.exe"), "program");
        }

        public void Dispose()
        {
            Directory.Delete(Staging, true);
        }

        static void Register()
        {
            // The script sits four folders above the build output. It takes the sync folder as its
            // one argument and must exit with 0.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SyncManager/register.sh"));
            using (Process p = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" \"" + Sync + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        // As Mono's installutil drives an installer: there Install and Uninstall raise no events, so
        // the tool calls the On... methods around them.
        static void Run(bool install)
        {
            var installer = new OrionMobileInstallerClass { Context = new InstallContext() };
            var state = new Hashtable();
            // The same state table goes to all three steps, so what one step saves is seen by the
            // next.
            foreach (string step in install ? new[] { "OnBeforeInstall", "Install", "OnAfterInstall" }
                                            : new[] { "OnBeforeUninstall", "Uninstall", "OnAfterUninstall" })
                Ui.Call(installer, step, state);
        }

        static string App
        {
            get { return Path.Combine(Sync, "OrionMobileWM"); }
        }

        [Fact]
        public void InstallCopiesStagedFilesAndStartsAppManager()
        {
            Register();
            Run(true);
            Assert.Equal(new[] { "OrionMobile.ini", "OrionMobileWinMobile.exe" }, Array.ConvertAll(Directory.GetFiles(App), Path.GetFileName));
            Assert.Equal("program", File.ReadAllText(Path.Combine(App, "OrionMobileWinMobile.exe")));
            // The staged files are moved, not copied, which leaves the staging folder empty.
            Assert.Empty(Directory.GetFiles(Staging));
            string log = Path.Combine(Sync, "CEAPPMGR.log");
            // The app manager log may appear only after the install returns, so the test polls for
            // it.
            Assert.True(Ui.WaitFor(() => File.Exists(log)));
            Assert.Equal("install " + Path.Combine(App, "OrionMobile.ini") + "\n", File.ReadAllText(log));
        }

        [Fact]
        public void UninstallDeletesTheApplicationFolder()
        {
            Register();
            Run(true);
            Assert.True(Directory.Exists(App));
            Run(false);
            Assert.False(Directory.Exists(App));
        }

        [Fact]
        public void WithoutSyncManagerInstallFailsAndCopiesNothing()
        {
            // Without the key the install throws before copying anything: both staged files stay
            // and no sync folder is made.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows CE Services", false);
            Assert.Equal("ActiveSync is not installed.", Assert.ThrowsAny<Exception>(() => Run(true)).Message);
            Assert.Equal(2, Directory.GetFiles(Staging).Length);
            Assert.False(Directory.Exists(Sync));
        }
    }
}
