/*
 * Main window that lets the user choose a server profile and then browse its cameras, partitions,
 * scripts or events. Profiles live in one shared container, read at construction and written back
 * from the Exit menu. Each server action first runs LoadProfile, which records the chosen index in
 * the container. Camera and script lists come from a two-request HTTP exchange: an unauthenticated
 * request, then one carrying an authorization built from the first reply. The results fill a list
 * created at Load, and the Action submenu is rebuilt so its items call the same handlers as the
 * list's context menu.
 */
namespace OrionMobileWinMobile
{
  using System;
  using System.Drawing;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Resources;
  using System.Globalization;

  using OrionMobileWinMobile.Tools;
  using OrionMobileWinMobile.DataSender;
  using OrionMobileWinMobile.Profiles;

  public class FormMain : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MainMenu StartMainMenu;
    private System.Windows.Forms.MenuItem MenuMenuItem;
    private System.Windows.Forms.MenuItem VideoMenuItem;
    private System.Windows.Forms.MenuItem PartitonsMenuItem;
    private System.Windows.Forms.MenuItem ScriptsMenuItem;
    private System.Windows.Forms.MenuItem SettingsMenuItem;
    private System.Windows.Forms.MenuItem HelpMenuItem;
    private System.Windows.Forms.MenuItem ActionMenuItem;
    private System.Windows.Forms.ContextMenu CamerasContextMenu;
    private System.Windows.Forms.MenuItem PlayMenuItem;
    private System.Windows.Forms.MenuItem ExitMenuItem;
    private System.Windows.Forms.MenuItem ArchiveVideoMenuItem;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuItem2;

    private System.Windows.Forms.ContextMenu ScriptsContextMenu;
    private System.Windows.Forms.MenuItem ExecuteMenuItem;
    private System.Windows.Forms.PictureBox LogoPictureBox;

    private System.Windows.Forms.MenuItem EventsMenuItem;
    private System.Windows.Forms.ListBox  thingsListBox;

    /// <summary>
    /// Shared with every dialog opened from here. SelectedIndex is set by LoadProfile and read by
    /// the Play, Archive and Execute handlers.
    /// </summary>
    ProfilesContainer pc;

    protected override void Dispose( bool disposing )
    {
            if( disposing )
            {
                    if (components != null) 
                    {
                      components.Dispose();
                    }
            }
            base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrionMobileWinMobile.FormMain));
      this.StartMainMenu = new System.Windows.Forms.MainMenu();
      this.MenuMenuItem = new System.Windows.Forms.MenuItem();
      this.VideoMenuItem = new System.Windows.Forms.MenuItem();
      this.PartitonsMenuItem = new System.Windows.Forms.MenuItem();
      this.ScriptsMenuItem = new System.Windows.Forms.MenuItem();
      this.EventsMenuItem = new System.Windows.Forms.MenuItem();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.SettingsMenuItem = new System.Windows.Forms.MenuItem();
      this.HelpMenuItem = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.ExitMenuItem = new System.Windows.Forms.MenuItem();
      this.ActionMenuItem = new System.Windows.Forms.MenuItem();
      this.CamerasContextMenu = new System.Windows.Forms.ContextMenu();
      this.PlayMenuItem = new System.Windows.Forms.MenuItem();
      this.ArchiveVideoMenuItem = new System.Windows.Forms.MenuItem();
      this.ScriptsContextMenu = new System.Windows.Forms.ContextMenu();
      this.ExecuteMenuItem = new System.Windows.Forms.MenuItem();
      this.LogoPictureBox = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // StartMainMenu
      // 
      this.StartMainMenu.MenuItems.Add(this.MenuMenuItem);
      this.StartMainMenu.MenuItems.Add(this.ActionMenuItem);
      // 
      // MenuMenuItem
      // 
      resources.ApplyResources(this.MenuMenuItem, "MenuMenuItem");
      this.MenuMenuItem.MenuItems.Add(this.VideoMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.PartitonsMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.ScriptsMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.EventsMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.menuItem1);
      this.MenuMenuItem.MenuItems.Add(this.SettingsMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.HelpMenuItem);
      this.MenuMenuItem.MenuItems.Add(this.menuItem2);
      this.MenuMenuItem.MenuItems.Add(this.ExitMenuItem);
      // 
      // VideoMenuItem
      // 
      resources.ApplyResources(this.VideoMenuItem, "VideoMenuItem");
      this.VideoMenuItem.Click += new System.EventHandler(this.VideoMenuItem_Click);
      // 
      // PartitonsMenuItem
      // 
      resources.ApplyResources(this.PartitonsMenuItem, "PartitonsMenuItem");
      this.PartitonsMenuItem.Click += new System.EventHandler(this.PartitonsMenuItem_Click);
      // 
      // ScriptsMenuItem
      // 
      resources.ApplyResources(this.ScriptsMenuItem, "ScriptsMenuItem");
      this.ScriptsMenuItem.Click += new System.EventHandler(this.ScriptsMenuItem_Click);
      // 
      // EventsMenuItem
      // 
      resources.ApplyResources(this.EventsMenuItem, "EventsMenuItem");
      this.EventsMenuItem.Click += new System.EventHandler(this.EventsMenuItem_Click);
      // 
      // menuItem1
      // 
      resources.ApplyResources(this.menuItem1, "menuItem1");
      // 
      // SettingsMenuItem
      // 
      resources.ApplyResources(this.SettingsMenuItem, "SettingsMenuItem");
      this.SettingsMenuItem.Click += new System.EventHandler(this.SettingsMenuItem_Click);
      // 
      // HelpMenuItem
      // 
      resources.ApplyResources(this.HelpMenuItem, "HelpMenuItem");
      this.HelpMenuItem.Click += new System.EventHandler(this.HelpMenuItem_Click);
      // 
      // menuItem2
      // 
      resources.ApplyResources(this.menuItem2, "menuItem2");
      // 
      // ExitMenuItem
      // 
      resources.ApplyResources(this.ExitMenuItem, "ExitMenuItem");
      this.ExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
      // 
      // ActionMenuItem
      // 
      resources.ApplyResources(this.ActionMenuItem, "ActionMenuItem");
      this.ActionMenuItem.Click += new System.EventHandler(this.ActionMenuItem_Click);
      // 
      // CamerasContextMenu
      // 
      this.CamerasContextMenu.MenuItems.Add(this.PlayMenuItem);
      this.CamerasContextMenu.MenuItems.Add(this.ArchiveVideoMenuItem);
      // 
      // PlayMenuItem
      // 
      resources.ApplyResources(this.PlayMenuItem, "PlayMenuItem");
      this.PlayMenuItem.Click += new System.EventHandler(this.PlayMenuItem_Click);
      // 
      // ArchiveVideoMenuItem
      // 
      resources.ApplyResources(this.ArchiveVideoMenuItem, "ArchiveVideoMenuItem");
      this.ArchiveVideoMenuItem.Click += new System.EventHandler(this.ArchiveVideoMenuItem_Click);
      // 
      // ScriptsContextMenu
      // 
      this.ScriptsContextMenu.MenuItems.Add(this.ExecuteMenuItem);
      // 
      // ExecuteMenuItem
      // 
      resources.ApplyResources(this.ExecuteMenuItem, "ExecuteMenuItem");
      this.ExecuteMenuItem.Click += new System.EventHandler(this.ExecuteMenuItem_Click);
      // 
      // LogoPictureBox
      // 
      resources.ApplyResources(this.LogoPictureBox, "LogoPictureBox");
      this.LogoPictureBox.Name = "LogoPictureBox";
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.LogoPictureBox);
      this.KeyPreview = true;
      this.Menu = this.StartMainMenu;
      this.Name = "FormMain";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
      this.Load += new System.EventHandler(this.FormMain_Load);
      this.ResumeLayout(false);
    }
    #endregion
    public FormMain()
    {
      // Profiles are read before the controls are built; only the Exit menu handler writes them
      // back.
      pc = new ProfilesContainer();
      pc.ReadProfiles();

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      LoadInterface();
    }

    private void CamerasMenuItem_Click(object sender, System.EventArgs e)
    {
    	
    }

    private void ExitMenuItem_Click(object sender, System.EventArgs e)
    {
      // Saving happens here and not in FormMain_Closing, so closing the form any other way leaves
      // profile changes unsaved.
      pc.WriteProfiles();
       
        Close();
    }

    private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }


    private void PlayMenuItem_Click(object sender, System.EventArgs e)
    {
      // The list position and the profile chosen by the last LoadProfile call pick the camera.
      // SelectedIndex is -1 when nothing in the list is selected, and it is passed on unchanged.
      int camChoice = this.thingsListBox.SelectedIndex;
      Profile profile = this.pc.GetProfile(this.pc.SelectedIndex);
      FormVideo fv = new FormVideo(camChoice, profile);
      fv.ShowDialog();
      fv.Dispose();
    }

    private void FormMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      switch( e.KeyCode )
      {
        case Keys.Up:
          {
            break;
          }
        case Keys.Down:
          {
            break;
          }
        case Keys.Left:
          {
            break;
          }
        case Keys.Right:
          {
            break;
          }
        case Keys.Enter:
          {
            break;
          }
      }
    }

    private void ActionMenuItem_Click(object sender, System.EventArgs e)
    {
    }

    private void FormMain_Load(object sender, System.EventArgs e)
    {
      // The list is built here rather than in InitializeComponent, so it exists only after Load.
      // It is sized to the form as it is at this moment and starts with the camera context menu.
      this.thingsListBox = new System.Windows.Forms.ListBox();
      this.thingsListBox.Width = this.Width;
      this.thingsListBox.Height = this.Height;
      this.thingsListBox.ContextMenu = this.CamerasContextMenu;
      this.Controls.Add(thingsListBox);
    }

    private void AlarmRecordButton_Click(object sender, System.EventArgs e)
    {
    }


    private void PartitonsMenuItem_Click(object sender, System.EventArgs e)
    {
      // LoadProfile returns -1 when the profile dialog closed without a choice.
      int loaded = this.LoadProfile();
      if(loaded == -1)
      {
        MessageBox.Show(Properties.Resources.SelectProfileString, Properties.Resources.ErrorString);
        return;
      }

      Profile profile = this.pc.GetProfile(loaded);
      FormPartitions fp = new FormPartitions(profile);
      fp.ShowDialog();
      fp.Dispose();
      // Clearing the Action submenu and moving the logo to z-order index 0 brings the logo back in
      // front, hiding entries left in the list from earlier.
      this.ActionMenuItem.MenuItems.Clear();
      this.Controls.SetChildIndex(this.LogoPictureBox, 0);
    }

    private void ArchiveVideoMenuItem_Click(object sender, System.EventArgs e)
    {
      int camChoice = this.thingsListBox.SelectedIndex;
      Profile profile = this.pc.GetProfile(this.pc.SelectedIndex);
      FormArchive fa = new FormArchive(camChoice, profile);
      fa.ShowDialog();
      fa.Dispose();
    }

    private void VideoMenuItem_Click(object sender, System.EventArgs e)
    {
      int loaded = this.LoadProfile();
      if(loaded == -1)
      {
        MessageBox.Show(Properties.Resources.SelectProfileString, Properties.Resources.ErrorString);
        return;
      }

      Profile profile = this.pc.GetProfile(loaded);
      // One connection serves both requests below.
      HttpDataSender dataSender = new HttpDataSender(profile.IP, profile.Port, profile.PacketSize);
      if(!dataSender.Connect())
      {
        return;
      }

      int responseCode;
      // The first request carries no credentials. Its response goes to Authorizer, which builds an
      // authorization for the same path from the login and the decoded password; the second
      // request sends that authorization.
      string resp = dataSender.SendRequestStringResponse("/getcameras", "", "WWW-Authenticate", out responseCode);

      Authorizer a = new Authorizer(resp);
      resp = a.GetAuthorizationRequest("/getcameras", profile.Login, Profile.DecodePassword(profile.Password));

      ArrayList al = dataSender.SendRequestArrayListResponse("/getcameras", resp, "WWW-Authenticate", out responseCode);

      // Only the second response code is checked; on anything but 200 the list keeps its old
      // contents.
      if(responseCode != 200)
      {
        MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
        return;
      }

      this.thingsListBox.Items.Clear();
      for(int i = 0; i < al.Count; i++)
      {
        this.thingsListBox.Items.Add((string)al[i]);
      }
      this.thingsListBox.ContextMenu = this.CamerasContextMenu;

      // The Action submenu gets new items that copy the context menu texts and call the same
      // handlers, so both menus act on the selected camera.
      this.ActionMenuItem.MenuItems.Clear();
      MenuItem mi = new MenuItem();
      mi.Text = this.PlayMenuItem.Text;
      mi.Click += new System.EventHandler(this.PlayMenuItem_Click);
      MenuItem mia = new MenuItem();
      mia.Text = this.ArchiveVideoMenuItem.Text;
      mia.Click += new System.EventHandler(this.ArchiveVideoMenuItem_Click);


      this.ActionMenuItem.MenuItems.Add(mi);
      this.ActionMenuItem.MenuItems.Add(mia);

      // Index 0 in the control collection is the top of the z-order, so the list covers the logo.
      this.Controls.SetChildIndex(this.thingsListBox, 0);
    }

    private void ScriptsMenuItem_Click(object sender, System.EventArgs e)
    {
      int loaded = this.LoadProfile();
      if(loaded == -1)
      {
        MessageBox.Show(Properties.Resources.SelectProfileString, Properties.Resources.ErrorString);
        return;
      }

      Profile profile = this.pc.GetProfile(loaded);
      HttpDataSender dataSender = new HttpDataSender(profile.IP, profile.Port, profile.PacketSize);
      if(!dataSender.Connect())
      {
        return;
      }

      int responseCode;
      // Same two-step exchange as for cameras, on the script list path.
      string resp = dataSender.SendRequestStringResponse("/getscriptlist", "", "WWW-Authenticate", out responseCode);

      Authorizer a = new Authorizer(resp);
      resp = a.GetAuthorizationRequest("/getscriptlist", profile.Login, Profile.DecodePassword(profile.Password));

      ArrayList al = dataSender.SendRequestArrayListResponse("/getscriptlist", resp, "WWW-Authenticate", out responseCode);

      if(responseCode != 200)
      {
        MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
        return;
      }

      this.thingsListBox.Items.Clear();
      for(int i = 0; i < al.Count; i++)
      {
        this.thingsListBox.Items.Add((string)al[i]);
      }
      // Switching the context menu makes the list offer Execute instead of the camera actions.
      this.thingsListBox.ContextMenu = this.ScriptsContextMenu;

      this.ActionMenuItem.MenuItems.Clear();
      MenuItem execMenu = new MenuItem();
      execMenu.Text = this.ExecuteMenuItem.Text;
      execMenu.Click += new System.EventHandler(this.ExecuteMenuItem_Click);
      this.ActionMenuItem.MenuItems.Add(execMenu);
      this.Controls.SetChildIndex(this.thingsListBox, 0);
    }

    private void ExecuteMenuItem_Click(object sender, System.EventArgs e)
    {
      int scriptChoice = this.thingsListBox.SelectedIndex;
      // Nothing is sent when no script is selected.
      if(scriptChoice == -1)
      {
        return;
      }

      Profile profile = this.pc.GetProfile(this.pc.SelectedIndex);
      HttpDataSender dataSender = new HttpDataSender(profile.IP, profile.Port, profile.PacketSize);
      if(!dataSender.Connect())
      {
        return;
      }

      int responseCode;
      string request = "/executescript";
      // The script's position in the list is the query value; the third entry gives
      // "/executescript?ScriptChoice=2".
      request += "?ScriptChoice=" + scriptChoice;

      string resp = dataSender.SendRequestStringResponse(request, "", "WWW-Authenticate", out responseCode);

      Authorizer a = new Authorizer(resp);
      // The authorization is built for the path without the query string, while both requests send
      // the path with it.
      resp = a.GetAuthorizationRequest("/executescript", profile.Login, Profile.DecodePassword(profile.Password));

      resp = dataSender.SendRequestStringResponse(request, resp, "WWW-Authenticate", out responseCode);

      if(responseCode != 200)
      {
        MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
        return;
      }

      // The server's text reply is shown as is.
      MessageBox.Show(resp, Properties.Resources.CommandSendString);
    }

    private void SettingsMenuItem_Click(object sender, System.EventArgs e)
    {
      // The settings dialog gets the shared container, so its changes reach the other handlers
      // without a reload.
      FormSettings fs = new FormSettings(this.pc);
      fs.ShowDialog();
      fs.Dispose();
    }

    private int LoadProfile()
    {
      // Every server action comes through this dialog, so the user picks a profile again each
      // time.
      ProfilesLoader profilesLoader = new ProfilesLoader(this.pc);
      profilesLoader.ShowDialog();
      int loaded = profilesLoader.SelectedIndex;
      profilesLoader.Dispose();
      if(loaded == -1)
      {
        return -1;
      }

      Profile profile = this.pc.GetProfile(loaded);
      // A /connect request goes to the chosen profile's address before the index is recorded; its
      // response is not used.
      HttpDataSender.HTTPSendRequestStringResponse("http://" + profile.IP + ":" + profile.Port + "/connect",
                                                   "",
                                                   "WWW-Authenticate");

      this.pc.SelectedIndex = loaded;
      return loaded;
    }

    private void HelpMenuItem_Click(object sender, System.EventArgs e)
    {
      FormHelp fh = new FormHelp();
      fh.ShowDialog();
      fh.Dispose();
    }

    private void LoadInterface()
    {
      // Reads the current culture but applies nothing from it.
      CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;

    }

    private void EventsMenuItem_Click(object sender, System.EventArgs e)
    {
      int loaded = this.LoadProfile();
      if(loaded == -1)
      {
        MessageBox.Show(Properties.Resources.SelectProfileString, Properties.Resources.ErrorString);
        return;
      }

      Profile profile = this.pc.GetProfile(loaded);
      FormEvents fe = new FormEvents(profile);
      fe.ShowDialog();
      fe.Dispose();
    }
  }
}
