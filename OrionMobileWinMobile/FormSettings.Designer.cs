using System;
using System.Drawing;
using System.Windows.Forms;

namespace OrionMobileWinMobile
{
    partial class FormSettings
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.SettingsMainMenu = new System.Windows.Forms.MainMenu();
            this.BackMenuItem = new System.Windows.Forms.MenuItem();
            this.ActionMenuItem = new System.Windows.Forms.MenuItem();
            this.NewMenuItem = new System.Windows.Forms.MenuItem();
            this.EditMenuItem = new System.Windows.Forms.MenuItem();
            this.DeleteMenuItem = new System.Windows.Forms.MenuItem();
            this.ProfilesPanel = new System.Windows.Forms.Panel();
            this.ProfilesListBox = new System.Windows.Forms.ListBox();
            this.ProfilesContextMenu = new System.Windows.Forms.ContextMenu();
            this.EditContextMenuItem = new System.Windows.Forms.MenuItem();
            this.DeleteContextMenuItem = new System.Windows.Forms.MenuItem();
            this.SettingsPanel = new System.Windows.Forms.Panel();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKBbutton = new System.Windows.Forms.Button();
            this.SettingsTabControl = new System.Windows.Forms.TabControl();
            this.CommonTabPage = new System.Windows.Forms.TabPage();
            this.PacketSizeTextBox = new System.Windows.Forms.TextBox();
            this.PacketSizeLabel = new System.Windows.Forms.Label();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.PortLabel = new System.Windows.Forms.Label();
            this.IPTextBox = new System.Windows.Forms.TextBox();
            this.IPLlabel = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.AuthorizeTabPage = new System.Windows.Forms.TabPage();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.LoginTextBox = new System.Windows.Forms.TextBox();
            this.LoginLabel = new System.Windows.Forms.Label();
            this.ImageTabPage = new System.Windows.Forms.TabPage();
            this.ScreenSizeButton = new System.Windows.Forms.Button();
            this.SizeYTextBox = new System.Windows.Forms.TextBox();
            this.SizeYLabel = new System.Windows.Forms.Label();
            this.SizeXTextBox = new System.Windows.Forms.TextBox();
            this.SizeXLabel = new System.Windows.Forms.Label();
            this.ImageSizeLabel = new System.Windows.Forms.Label();
            this.ImageQualityTextBox = new System.Windows.Forms.TextBox();
            this.ImageQualityLabel = new System.Windows.Forms.Label();
            this.ProfilesPanel.SuspendLayout();
            this.SettingsPanel.SuspendLayout();
            this.SettingsTabControl.SuspendLayout();
            this.CommonTabPage.SuspendLayout();
            this.AuthorizeTabPage.SuspendLayout();
            this.ImageTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // SettingsMainMenu
            // 
            this.SettingsMainMenu.MenuItems.Add(this.BackMenuItem);
            this.SettingsMainMenu.MenuItems.Add(this.ActionMenuItem);
            // 
            // BackMenuItem
            // 
            resources.ApplyResources(this.BackMenuItem, "BackMenuItem");
            this.BackMenuItem.Click += new System.EventHandler(this.BackMenuItem_Click);
            // 
            // ActionMenuItem
            // 
            resources.ApplyResources(this.ActionMenuItem, "ActionMenuItem");
            this.ActionMenuItem.MenuItems.Add(this.NewMenuItem);
            this.ActionMenuItem.MenuItems.Add(this.EditMenuItem);
            this.ActionMenuItem.MenuItems.Add(this.DeleteMenuItem);
            // 
            // NewMenuItem
            // 
            resources.ApplyResources(this.NewMenuItem, "NewMenuItem");
            this.NewMenuItem.Click += new System.EventHandler(this.NewMenuItem_Click);
            // 
            // EditMenuItem
            // 
            resources.ApplyResources(this.EditMenuItem, "EditMenuItem");
            this.EditMenuItem.Click += new System.EventHandler(this.EditMenuItem_Click);
            // 
            // DeleteMenuItem
            // 
            resources.ApplyResources(this.DeleteMenuItem, "DeleteMenuItem");
            this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            // 
            // ProfilesPanel
            // 
            resources.ApplyResources(this.ProfilesPanel, "ProfilesPanel");
            this.ProfilesPanel.Controls.Add(this.ProfilesListBox);
            this.ProfilesPanel.Name = "ProfilesPanel";
            // 
            // ProfilesListBox
            // 
            resources.ApplyResources(this.ProfilesListBox, "ProfilesListBox");
            this.ProfilesListBox.ContextMenu = this.ProfilesContextMenu;
            this.ProfilesListBox.Name = "ProfilesListBox";
            this.ProfilesListBox.SelectedIndexChanged += new System.EventHandler(this.ProfilesListBox_SelectedIndexChanged);
            // 
            // ProfilesContextMenu
            // 
            this.ProfilesContextMenu.MenuItems.Add(this.EditContextMenuItem);
            this.ProfilesContextMenu.MenuItems.Add(this.DeleteContextMenuItem);
            // 
            // EditContextMenuItem
            // 
            resources.ApplyResources(this.EditContextMenuItem, "EditContextMenuItem");
            this.EditContextMenuItem.Click += new System.EventHandler(this.EditContextMenuItem_Click);
            // 
            // DeleteContextMenuItem
            // 
            resources.ApplyResources(this.DeleteContextMenuItem, "DeleteContextMenuItem");
            this.DeleteContextMenuItem.Click += new System.EventHandler(this.DeleteContextMenuItem_Click);
            // 
            // SettingsPanel
            // 
            resources.ApplyResources(this.SettingsPanel, "SettingsPanel");
            this.SettingsPanel.Controls.Add(this.CancelButton);
            this.SettingsPanel.Controls.Add(this.OKBbutton);
            this.SettingsPanel.Controls.Add(this.SettingsTabControl);
            this.SettingsPanel.Name = "SettingsPanel";
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OKBbutton
            // 
            resources.ApplyResources(this.OKBbutton, "OKBbutton");
            this.OKBbutton.Name = "OKBbutton";
            this.OKBbutton.Click += new System.EventHandler(this.OKBbutton_Click);
            // 
            // SettingsTabControl
            // 
            resources.ApplyResources(this.SettingsTabControl, "SettingsTabControl");
            this.SettingsTabControl.Controls.Add(this.CommonTabPage);
            this.SettingsTabControl.Controls.Add(this.AuthorizeTabPage);
            this.SettingsTabControl.Controls.Add(this.ImageTabPage);
            this.SettingsTabControl.Name = "SettingsTabControl";
            this.SettingsTabControl.SelectedIndex = 0;
            // 
            // CommonTabPage
            // 
            resources.ApplyResources(this.CommonTabPage, "CommonTabPage");
            this.CommonTabPage.Controls.Add(this.PacketSizeTextBox);
            this.CommonTabPage.Controls.Add(this.PacketSizeLabel);
            this.CommonTabPage.Controls.Add(this.PortTextBox);
            this.CommonTabPage.Controls.Add(this.PortLabel);
            this.CommonTabPage.Controls.Add(this.IPTextBox);
            this.CommonTabPage.Controls.Add(this.IPLlabel);
            this.CommonTabPage.Controls.Add(this.NameTextBox);
            this.CommonTabPage.Controls.Add(this.NameLabel);
            this.CommonTabPage.Name = "CommonTabPage";
            // 
            // PacketSizeTextBox
            // 
            resources.ApplyResources(this.PacketSizeTextBox, "PacketSizeTextBox");
            this.PacketSizeTextBox.Name = "PacketSizeTextBox";
            // 
            // PacketSizeLabel
            // 
            resources.ApplyResources(this.PacketSizeLabel, "PacketSizeLabel");
            this.PacketSizeLabel.Name = "PacketSizeLabel";
            // 
            // PortTextBox
            // 
            resources.ApplyResources(this.PortTextBox, "PortTextBox");
            this.PortTextBox.Name = "PortTextBox";
            // 
            // PortLabel
            // 
            resources.ApplyResources(this.PortLabel, "PortLabel");
            this.PortLabel.Name = "PortLabel";
            // 
            // IPTextBox
            // 
            resources.ApplyResources(this.IPTextBox, "IPTextBox");
            this.IPTextBox.Name = "IPTextBox";
            // 
            // IPLlabel
            // 
            resources.ApplyResources(this.IPLlabel, "IPLlabel");
            this.IPLlabel.Name = "IPLlabel";
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.Name = "NameLabel";
            // 
            // AuthorizeTabPage
            // 
            resources.ApplyResources(this.AuthorizeTabPage, "AuthorizeTabPage");
            this.AuthorizeTabPage.Controls.Add(this.PasswordTextBox);
            this.AuthorizeTabPage.Controls.Add(this.PasswordLabel);
            this.AuthorizeTabPage.Controls.Add(this.LoginTextBox);
            this.AuthorizeTabPage.Controls.Add(this.LoginLabel);
            this.AuthorizeTabPage.Name = "AuthorizeTabPage";
            // 
            // PasswordTextBox
            // 
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.PasswordTextBox.Name = "PasswordTextBox";
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // LoginTextBox
            // 
            resources.ApplyResources(this.LoginTextBox, "LoginTextBox");
            this.LoginTextBox.Name = "LoginTextBox";
            // 
            // LoginLabel
            // 
            resources.ApplyResources(this.LoginLabel, "LoginLabel");
            this.LoginLabel.Name = "LoginLabel";
            // 
            // ImageTabPage
            // 
            resources.ApplyResources(this.ImageTabPage, "ImageTabPage");
            this.ImageTabPage.Controls.Add(this.ScreenSizeButton);
            this.ImageTabPage.Controls.Add(this.SizeYTextBox);
            this.ImageTabPage.Controls.Add(this.SizeYLabel);
            this.ImageTabPage.Controls.Add(this.SizeXTextBox);
            this.ImageTabPage.Controls.Add(this.SizeXLabel);
            this.ImageTabPage.Controls.Add(this.ImageSizeLabel);
            this.ImageTabPage.Controls.Add(this.ImageQualityTextBox);
            this.ImageTabPage.Controls.Add(this.ImageQualityLabel);
            this.ImageTabPage.Name = "ImageTabPage";
            // 
            // ScreenSizeButton
            // 
            resources.ApplyResources(this.ScreenSizeButton, "ScreenSizeButton");
            this.ScreenSizeButton.Name = "ScreenSizeButton";
            this.ScreenSizeButton.Click += new System.EventHandler(this.ScreenSizeButton_Click);
            // 
            // SizeYTextBox
            // 
            resources.ApplyResources(this.SizeYTextBox, "SizeYTextBox");
            this.SizeYTextBox.Name = "SizeYTextBox";
            // 
            // SizeYLabel
            // 
            resources.ApplyResources(this.SizeYLabel, "SizeYLabel");
            this.SizeYLabel.Name = "SizeYLabel";
            // 
            // SizeXTextBox
            // 
            resources.ApplyResources(this.SizeXTextBox, "SizeXTextBox");
            this.SizeXTextBox.Name = "SizeXTextBox";
            // 
            // SizeXLabel
            // 
            resources.ApplyResources(this.SizeXLabel, "SizeXLabel");
            this.SizeXLabel.Name = "SizeXLabel";
            // 
            // ImageSizeLabel
            // 
            resources.ApplyResources(this.ImageSizeLabel, "ImageSizeLabel");
            this.ImageSizeLabel.Name = "ImageSizeLabel";
            // 
            // ImageQualityTextBox
            // 
            resources.ApplyResources(this.ImageQualityTextBox, "ImageQualityTextBox");
            this.ImageQualityTextBox.Name = "ImageQualityTextBox";
            // 
            // ImageQualityLabel
            // 
            resources.ApplyResources(this.ImageQualityLabel, "ImageQualityLabel");
            this.ImageQualityLabel.Name = "ImageQualityLabel";
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.SettingsPanel);
            this.Controls.Add(this.ProfilesPanel);
            this.Menu = this.SettingsMainMenu;
            this.Name = "FormSettings";
            this.ProfilesPanel.ResumeLayout(false);
            this.SettingsPanel.ResumeLayout(false);
            this.SettingsTabControl.ResumeLayout(false);
            this.CommonTabPage.ResumeLayout(false);
            this.AuthorizeTabPage.ResumeLayout(false);
            this.ImageTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private MainMenu SettingsMainMenu;
        private MenuItem BackMenuItem;
        private MenuItem ActionMenuItem;
        private Panel ProfilesPanel;
        private ListBox ProfilesListBox;
        private MenuItem NewMenuItem;
        private MenuItem EditMenuItem;
        private MenuItem DeleteMenuItem;
        private Panel SettingsPanel;
        private Button CancelButton;
        private Button OKBbutton;
        private TabControl SettingsTabControl;
        private TabPage CommonTabPage;
        private TextBox PacketSizeTextBox;
        private Label PacketSizeLabel;
        private TextBox PortTextBox;
        private Label PortLabel;
        private TextBox IPTextBox;
        private Label IPLlabel;
        private TextBox NameTextBox;
        private Label NameLabel;
        private TabPage AuthorizeTabPage;
        private TextBox PasswordTextBox;
        private Label PasswordLabel;
        private TextBox LoginTextBox;
        private Label LoginLabel;
        private TabPage ImageTabPage;
        private TextBox SizeYTextBox;
        private Label SizeYLabel;
        private TextBox SizeXTextBox;
        private Label SizeXLabel;
        private Label ImageSizeLabel;
        private TextBox ImageQualityTextBox;
        private Label ImageQualityLabel;
        private Button ScreenSizeButton;
        private ContextMenu ProfilesContextMenu;
        private MenuItem EditContextMenuItem;
        private MenuItem DeleteContextMenuItem;
    }
}
