/*
 * Shows partitions drawn by a PartitionControl into the form's picture box, and lets the user move
 * a selection and send commands for it. The control is created and started in the constructor.
 * Arrow keys and taps on the picture move the selection, and both the Action submenu and the
 * picture's context menu call the same four commands on the control. Back stops the control and
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OrionMobileWinMobile.Profiles;
using OrionMobileWinMobile.Partitions;

namespace OrionMobileWinMobile
{
	public class FormPartitions : System.Windows.Forms.Form
	{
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormPartitions));
            this.PartitionsMainMenu = new System.Windows.Forms.MainMenu();
            this.BackPartitionsMenuItem = new System.Windows.Forms.MenuItem();
            this.ActionMenuItem = new System.Windows.Forms.MenuItem();
            this.TakingMainMenuItem = new System.Windows.Forms.MenuItem();
            this.RemovalMainMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.RecallPartMainMenuItem = new System.Windows.Forms.MenuItem();
            this.RecallAllMainMenuItem = new System.Windows.Forms.MenuItem();
            this.PartitionsPictureBox = new System.Windows.Forms.PictureBox();
            this.PartitionsContextMenu = new System.Windows.Forms.ContextMenu();
            this.TakingMenuItem = new System.Windows.Forms.MenuItem();
            this.RemovalMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.RecallPartMenuItem = new System.Windows.Forms.MenuItem();
            this.RecallAllMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            //
            // PartitionsMainMenu
            //
            this.PartitionsMainMenu.MenuItems.Add(this.BackPartitionsMenuItem);
            this.PartitionsMainMenu.MenuItems.Add(this.ActionMenuItem);
            //
            // BackPartitionsMenuItem
            //
            resources.ApplyResources(this.BackPartitionsMenuItem, "BackPartitionsMenuItem");
            this.BackPartitionsMenuItem.Click += new System.EventHandler(this.BackPartitionsMenuItem_Click);
            //
            // ActionMenuItem
            //
            resources.ApplyResources(this.ActionMenuItem, "ActionMenuItem");
            this.ActionMenuItem.MenuItems.Add(this.TakingMainMenuItem);
            this.ActionMenuItem.MenuItems.Add(this.RemovalMainMenuItem);
            this.ActionMenuItem.MenuItems.Add(this.menuItem4);
            this.ActionMenuItem.MenuItems.Add(this.RecallPartMainMenuItem);
            this.ActionMenuItem.MenuItems.Add(this.RecallAllMainMenuItem);
            //
            // TakingMainMenuItem
            //
            resources.ApplyResources(this.TakingMainMenuItem, "TakingMainMenuItem");
            this.TakingMainMenuItem.Click += new System.EventHandler(this.TakingMainMenuItem_Click);
            //
            // RemovalMainMenuItem
            //
            resources.ApplyResources(this.RemovalMainMenuItem, "RemovalMainMenuItem");
            this.RemovalMainMenuItem.Click += new System.EventHandler(this.RemovalMainMenuItem_Click);
            //
            // menuItem4
            //
            resources.ApplyResources(this.menuItem4, "menuItem4");
            //
            // RecallPartMainMenuItem
            //
            resources.ApplyResources(this.RecallPartMainMenuItem, "RecallPartMainMenuItem");
            this.RecallPartMainMenuItem.Click += new System.EventHandler(this.RecallPartMainMenuItem_Click);
            //
            // RecallAllMainMenuItem
            //
            resources.ApplyResources(this.RecallAllMainMenuItem, "RecallAllMainMenuItem");
            this.RecallAllMainMenuItem.Click += new System.EventHandler(this.RecallAllMainMenuItem_Click);
            //
            // PartitionsPictureBox
            //
            resources.ApplyResources(this.PartitionsPictureBox, "PartitionsPictureBox");
            this.PartitionsPictureBox.ContextMenu = this.PartitionsContextMenu;
            this.PartitionsPictureBox.Name = "PartitionsPictureBox";
            this.PartitionsPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PartitionsPictureBox_MouseDown);
            //
            // PartitionsContextMenu
            //
            this.PartitionsContextMenu.MenuItems.Add(this.TakingMenuItem);
            this.PartitionsContextMenu.MenuItems.Add(this.RemovalMenuItem);
            this.PartitionsContextMenu.MenuItems.Add(this.menuItem1);
            this.PartitionsContextMenu.MenuItems.Add(this.RecallPartMenuItem);
            this.PartitionsContextMenu.MenuItems.Add(this.RecallAllMenuItem);
            //
            // TakingMenuItem
            //
            resources.ApplyResources(this.TakingMenuItem, "TakingMenuItem");
            this.TakingMenuItem.Click += new System.EventHandler(this.TakingMenuItem_Click);
            //
            // RemovalMenuItem
            //
            resources.ApplyResources(this.RemovalMenuItem, "RemovalMenuItem");
            this.RemovalMenuItem.Click += new System.EventHandler(this.RemovalMenuItem_Click);
            //
            // menuItem1
            //
            resources.ApplyResources(this.menuItem1, "menuItem1");
            //
            // RecallPartMenuItem
            //
            resources.ApplyResources(this.RecallPartMenuItem, "RecallPartMenuItem");
            this.RecallPartMenuItem.Click += new System.EventHandler(this.RecallPartMenuItem_Click);
            //
            // RecallAllMenuItem
            //
            resources.ApplyResources(this.RecallAllMenuItem, "RecallAllMenuItem");
            this.RecallAllMenuItem.Click += new System.EventHandler(this.RecallAllMenuItem_Click);
            //
            // FormPartitions
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.PartitionsPictureBox);
            this.KeyPreview = true;
            this.Menu = this.PartitionsMainMenu;
            this.Name = "FormPartitions";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPartitions_KeyDown);
            this.ResumeLayout(false);
        }
		#endregion

        private IContainer components;
		private MainMenu PartitionsMainMenu;
		private MenuItem BackPartitionsMenuItem;
		private PictureBox PartitionsPictureBox;
		private ContextMenu PartitionsContextMenu;
		private MenuItem TakingMenuItem;
		private MenuItem RemovalMenuItem;
		private MenuItem menuItem1;
		private MenuItem RecallPartMenuItem;
		private MenuItem RecallAllMenuItem;
		private MenuItem ActionMenuItem;
		private MenuItem TakingMainMenuItem;
		private MenuItem RemovalMainMenuItem;
		private MenuItem menuItem4;
		private MenuItem RecallPartMainMenuItem;
		private MenuItem RecallAllMainMenuItem;

		/// <summary>
		/// Draws into PartitionsPictureBox; every handler below forwards to it.
		/// </summary>
		private PartitionControl _pc;

		public FormPartitions(Profile profile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The control is started at once, so it is running before the form is shown. It has to
			// be stopped when leaving, as the Back handler does.
			// Its first drawing goes through Invoke, which needs the form's window handle.
			CreateHandle();
			_pc = new PartitionControl(PartitionsPictureBox, profile);
			_pc.Start();
		}
		/// <summary>
		/// KeyPreview is on, so arrow keys reach the form first, and each one moves the selection
		/// one way.
		/// </summary>
		private void FormPartitions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Up)
			{
				_pc.MoveUp();
			}
			if(e.KeyCode == Keys.Down)
			{
				_pc.MoveDown();
			}
			if(e.KeyCode == Keys.Left)
			{
				_pc.MoveLeft();
			}
			if(e.KeyCode == Keys.Right)
			{
				_pc.MoveRight();
			}
		}

		private void BackPartitionsMenuItem_Click(object sender, System.EventArgs e)
		{
			if(_pc == null)
			{
				Close();
			}
			// Stop is called before Close, while the form and its picture box still exist.
			_pc.Stop();
			Close();
		}

		private void TakingMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.SendOnCommand();
		}

		private void PartitionsPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Tap coordinates are in picture box pixels and are passed to MoveSelecter unchanged.
			_pc.MoveSelecter(e.X, e.Y);
		}

		private void RemovalMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.SendOffCommand();
		}

		private void RecallPartMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.RecallPartitionCommand();
		}

		private void RecallAllMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.RecallAll();
		}

		/// <summary>
		/// The main-menu items mirror the context-menu ones, with each pair calling the same
		/// PartitionControl method, so a change to one belongs in both.
		/// </summary>
		private void TakingMainMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.SendOnCommand();
		}

		private void RemovalMainMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.SendOffCommand();
		}

		private void RecallPartMainMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.RecallPartitionCommand();
		}

		private void RecallAllMainMenuItem_Click(object sender, System.EventArgs e)
		{
			_pc.RecallAll();
		}
	}
}
