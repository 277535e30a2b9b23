/*
 * Shows the names of a ProfilesContainer's profiles in a list and lets the user pick one or go
 * back; the caller reads SelectedIndex after the form closes. The list is filled in container
 * order, so a list index is also a container index. Return or the Select menu item store the
 * highlighted index, Back stores -1, and each of them closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OrionMobileWinMobile.Profiles
{
    public class ProfilesLoader : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox ProfilesListBox;
        private System.Windows.Forms.Label SelectProfileLabel;
        private System.Windows.Forms.MainMenu ProfilesLoaderMainMenu;
        private System.Windows.Forms.MenuItem BackMenuItem;
        private System.Windows.Forms.MenuItem SelectMenuItem;
        private int _selectedIndex;

        /// <summary>
        /// Disposes the designer component container before the base form.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfilesLoader));
            this.ProfilesListBox = new System.Windows.Forms.ListBox();
            this.SelectProfileLabel = new System.Windows.Forms.Label();
            this.ProfilesLoaderMainMenu = new System.Windows.Forms.MainMenu();
            this.BackMenuItem = new System.Windows.Forms.MenuItem();
            this.SelectMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // ProfilesListBox
            // 
            resources.ApplyResources(this.ProfilesListBox, "ProfilesListBox");
            this.ProfilesListBox.Name = "ProfilesListBox";
            this.ProfilesListBox.SelectedIndexChanged += new System.EventHandler(this.ProfilesListBox_SelectedIndexChanged);
            this.ProfilesListBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ProfilesListBox_KeyPress);
            this.ProfilesListBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ProfilesListBox_KeyUp);
            // 
            // SelectProfileLabel
            // 
            resources.ApplyResources(this.SelectProfileLabel, "SelectProfileLabel");
            this.SelectProfileLabel.Name = "SelectProfileLabel";
            // 
            // ProfilesLoaderMainMenu
            // 
            this.ProfilesLoaderMainMenu.MenuItems.Add(this.BackMenuItem);
            this.ProfilesLoaderMainMenu.MenuItems.Add(this.SelectMenuItem);
            // 
            // BackMenuItem
            // 
            resources.ApplyResources(this.BackMenuItem, "BackMenuItem");
            this.BackMenuItem.Click += new System.EventHandler(this.BackMenuItem_Click);
            // 
            // SelectMenuItem
            // 
            resources.ApplyResources(this.SelectMenuItem, "SelectMenuItem");
            this.SelectMenuItem.Click += new System.EventHandler(this.SelectMenuItem_Click);
            // 
            // ProfilesLoader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.SelectProfileLabel);
            this.Controls.Add(this.ProfilesListBox);
            this.KeyPreview = true;
            this.Menu = this.ProfilesLoaderMainMenu;
            this.Name = "ProfilesLoader";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProfilesLoader_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        public ProfilesLoader(ProfilesContainer pc)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The list is filled once here; later changes to the container are not shown.
            ProfilesListBox.Items.Clear();
            for(int i = 0; i < pc.Count; i++)
            {
                ProfilesListBox.Items.Add(pc.GetProfile(i).Name);
            }

            // Closing the form other than through the handlers below leaves 0, the first profile.
            _selectedIndex = 0;
        }

        private void ProfilesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        private void ProfilesListBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview is on, so the form sees Return before the list box does.
        /// </summary>
        private void ProfilesLoader_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The list box gives -1 when nothing is highlighted, and that value is passed on.
                _selectedIndex = ProfilesListBox.SelectedIndex;
                this.Close();
            }
        }

        private void ProfilesListBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

        }

        private void SelectMenuItem_Click(object sender, System.EventArgs e)
        {
            _selectedIndex = ProfilesListBox.SelectedIndex;
            this.Close();
        }

        private void BackMenuItem_Click(object sender, System.EventArgs e)
        {
            // -1 tells the caller no profile was chosen.
            _selectedIndex = -1;
            this.Close();
        }
    }
}
