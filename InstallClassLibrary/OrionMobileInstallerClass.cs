/*
 * Installs by copying files staged in a folder under the system directory into a subfolder of the
 * ActiveSync install directory, then starts the device application manager on the copied ini file.
 * After install, the staged files are deleted. Before uninstall, the subfolder's files and the
 * folder itself are removed. Install and uninstall both find that subfolder through
 * GetAppInstallDirectory, which reads the ActiveSync registry value.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace InstallClassLibrary
{
	/// <summary>
	/// RunInstaller(true) lets installer tools and setup custom actions find and run this class.
	/// </summary>
	[RunInstaller(true)]
	public class OrionMobileInstallerClass : Installer
	{
		private const string CEAPPMGR_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE";
		private const string ACTIVESYNC_INSTALL_PATH = @"SOFTWARE\Microsoft\Windows CE Services";
		private const string INSTALLED_DIR = "InstalledDir";

		private const string CEAPPMGR_EXE_FILE = "CEAPPMGR.EXE";
		private const string CEAPPMGR_INI_FILE = "OrionMobile.ini";

		private const string APP_SUBDIR = @"\OrionMobileWM";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The staged files must be here before install starts, since Directory.GetFiles throws if
		/// the folder is missing.
		/// </summary>
		private string TEMP_PATH = System.Environment.SystemDirectory + @"\TEMP\OrionMobileWM";

		public OrionMobileInstallerClass()
		{
			InitializeComponent();
			this.BeforeInstall += new InstallEventHandler(this.OrionMobile_BeforeInstall);
			this.AfterInstall += new InstallEventHandler(this.OrionMobile_AfterInstall);
			this.BeforeUninstall += new InstallEventHandler(this.OrionMobile_BeforeUnInstall);
		}

		private void OrionMobile_BeforeInstall(object sender, InstallEventArgs e)
		{
			string destDir = GetAppInstallDirectory();
			Directory.CreateDirectory(destDir);

			// Overwrite is true, so a reinstall replaces existing copies.
			string[] copyFiles = Directory.GetFiles(TEMP_PATH);
			foreach (string file in copyFiles)
				System.IO.File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), true);
			
			{
				RegistryKey cemgrKey = Registry.LocalMachine.OpenSubKey(CEAPPMGR_PATH);
				// The key's unnamed default value holds the manager's executable path.
				string appMgrPath = (string)cemgrKey.GetValue(null);
				cemgrKey.Close();

				// Formats for ceappmgr console exe:
				// http://msdn.microsoft.com/library/en-us/wcesmgr/html/wce50conFeaturesActiveSyncDevApplications.asp
				Process.Start(appMgrPath, "\"" + Path.Combine(destDir, CEAPPMGR_INI_FILE) + "\"");
			}
		}

		private void OrionMobile_AfterInstall(object sender, InstallEventArgs e)
		{
			// Only top-level files are removed, and the staging folder itself is kept.
			string[] delFiles = Directory.GetFiles(TEMP_PATH);
			foreach (string file in delFiles)
				System.IO.File.Delete(file);
		}

		private void OrionMobile_BeforeUnInstall(object sender, InstallEventArgs e)
		{
			string uninstallDir = GetAppInstallDirectory();
			string[] delFiles = Directory.GetFiles( uninstallDir );
			foreach ( string file in delFiles )
				System.IO.File.Delete( file );

			// The non-recursive Delete succeeds only once the folder is empty, so any subfolder
			// makes it throw.
			Directory.Delete( uninstallDir );
		}
		
		private string GetAppInstallDirectory()
		{
			RegistryKey asKey = Registry.LocalMachine.OpenSubKey( ACTIVESYNC_INSTALL_PATH );
			if ( asKey == null )
				throw new Exception( "ActiveSync is not installed." );

			string installDir = (string)asKey.GetValue( INSTALLED_DIR );
			// The constant starts with a backslash, so "C:\ActiveSync" becomes
			// "C:\ActiveSync\OrionMobileWM".
			string appFolder = installDir + APP_SUBDIR;

			asKey.Close();

			return appFolder;
		}
	}
}
