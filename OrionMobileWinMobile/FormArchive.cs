/*
 * Lets the user pick a day for a camera, fetch that day's list of recorded videos from the server
 * over HTTP, and play one of them with playback and magnifier controls. The form holds three
 * full-screen panels and treats whichever one is at child index 0 as the current screen.
 * ResizeControl lays a panel out and brings it to the front, and the Action and Back handlers
 * check which panel is in front to decide what to do. The date, time and time choice picked on the
 * first screen are kept in fields and reused when a VideoReciever is created for the chosen list
 * position. The playback buttons only set flags and values on that receiver, and magnifier mode
 * reuses the plus and minus buttons for zoom.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OrionMobileWinMobile.DataSender;
using OrionMobileWinMobile.Profiles;
using OrionMobileWinMobile.Tools;
using OrionMobileWinMobile.Video;
using System.Globalization;

namespace OrionMobileWinMobile
{
	public class FormArchive : System.Windows.Forms.Form
	{
		/// <summary>
		/// Camera number from the constructor; it is sent as CameraChoice in the list request and
		/// passed to the receiver.
		/// </summary>
		int _cameraChoice;
		/// <summary>
		/// Set only when a record is played, so the video-panel handlers and Back on the video
		/// panel depend on a record having been started first.
		/// </summary>
		VideoReciever _videoReciever;
		Profile _profile;
		/// <summary>
		/// Set together with _timeStr and _timeChoice when the list is fetched, then handed
		/// unchanged to the receiver, so playback asks about the same day as the list.
		/// </summary>
		string _dateStr;
		string _timeStr;
		TimeChoice _timeChoice;
			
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormArchive));
            this.ArchiveMainMenu = new System.Windows.Forms.MainMenu();
            this.BackMenuItem = new System.Windows.Forms.MenuItem();
            this.ActionMenuItem = new System.Windows.Forms.MenuItem();
            this.DateTimePanel = new System.Windows.Forms.Panel();
            this.YesterdayRadioButton = new System.Windows.Forms.RadioButton();
            this.DateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.SelectDateRadioButton = new System.Windows.Forms.RadioButton();
            this.TodayRadioButton = new System.Windows.Forms.RadioButton();
            this.HourRadioButton = new System.Windows.Forms.RadioButton();
            this.RecordContextMenu = new System.Windows.Forms.ContextMenu();
            this.PlayMenuItem = new System.Windows.Forms.MenuItem();
            this.RecordsListBox = new System.Windows.Forms.ListBox();
            this.RecordsPanel = new System.Windows.Forms.Panel();
            this.VideoPanel = new System.Windows.Forms.Panel();
            this.MinusImageButton = new VisualComponents.ImageButton();
            this.MagnifierImageButton = new VisualComponents.ImageButton();
            this.VideoPictureBox = new System.Windows.Forms.PictureBox();
            this.PlusImageButton = new VisualComponents.ImageButton();
            this.FastFwdImageButton = new VisualComponents.ImageButton();
            this.StepFwdImageButton = new VisualComponents.ImageButton();
            this.PauseImageButton = new VisualComponents.ImageButton();
            this.StepBwdImageButton = new VisualComponents.ImageButton();
            this.RewindImageButton = new VisualComponents.ImageButton();
            this.DateTimePanel.SuspendLayout();
            this.RecordsPanel.SuspendLayout();
            this.VideoPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // ArchiveMainMenu
            //
            this.ArchiveMainMenu.MenuItems.Add(this.BackMenuItem);
            this.ArchiveMainMenu.MenuItems.Add(this.ActionMenuItem);
            //
            // BackMenuItem
            //
            resources.ApplyResources(this.BackMenuItem, "BackMenuItem");
            this.BackMenuItem.Click += new System.EventHandler(this.BackMenuItem_Click);
            //
            // ActionMenuItem
            //
            resources.ApplyResources(this.ActionMenuItem, "ActionMenuItem");
            this.ActionMenuItem.Click += new System.EventHandler(this.ActionMenuItem_Click);
            //
            // DateTimePanel
            //
            resources.ApplyResources(this.DateTimePanel, "DateTimePanel");
            this.DateTimePanel.Controls.Add(this.YesterdayRadioButton);
            this.DateTimePanel.Controls.Add(this.DateDateTimePicker);
            this.DateTimePanel.Controls.Add(this.SelectDateRadioButton);
            this.DateTimePanel.Controls.Add(this.TodayRadioButton);
            this.DateTimePanel.Controls.Add(this.HourRadioButton);
            this.DateTimePanel.Name = "DateTimePanel";
            //
            // YesterdayRadioButton
            //
            resources.ApplyResources(this.YesterdayRadioButton, "YesterdayRadioButton");
            this.YesterdayRadioButton.Name = "YesterdayRadioButton";
            //
            // DateDateTimePicker
            //
            resources.ApplyResources(this.DateDateTimePicker, "DateDateTimePicker");
            this.DateDateTimePicker.CustomFormat = null;
            this.DateDateTimePicker.Name = "DateDateTimePicker";
            //
            // SelectDateRadioButton
            //
            resources.ApplyResources(this.SelectDateRadioButton, "SelectDateRadioButton");
            this.SelectDateRadioButton.Name = "SelectDateRadioButton";
            //
            // TodayRadioButton
            //
            resources.ApplyResources(this.TodayRadioButton, "TodayRadioButton");
            this.TodayRadioButton.Name = "TodayRadioButton";
            //
            // HourRadioButton
            //
            resources.ApplyResources(this.HourRadioButton, "HourRadioButton");
            this.HourRadioButton.Name = "HourRadioButton";
            //
            // RecordContextMenu
            //
            this.RecordContextMenu.MenuItems.Add(this.PlayMenuItem);
            //
            // PlayMenuItem
            //
            resources.ApplyResources(this.PlayMenuItem, "PlayMenuItem");
            this.PlayMenuItem.Click += new System.EventHandler(this.PlayMenuItem_Click);
            //
            // RecordsListBox
            //
            resources.ApplyResources(this.RecordsListBox, "RecordsListBox");
            this.RecordsListBox.ContextMenu = this.RecordContextMenu;
            this.RecordsListBox.Name = "RecordsListBox";
            //
            // RecordsPanel
            //
            resources.ApplyResources(this.RecordsPanel, "RecordsPanel");
            this.RecordsPanel.Controls.Add(this.RecordsListBox);
            this.RecordsPanel.Name = "RecordsPanel";
            //
            // VideoPanel
            //
            resources.ApplyResources(this.VideoPanel, "VideoPanel");
            this.VideoPanel.Controls.Add(this.MinusImageButton);
            this.VideoPanel.Controls.Add(this.PlusImageButton);
            this.VideoPanel.Controls.Add(this.FastFwdImageButton);
            this.VideoPanel.Controls.Add(this.StepFwdImageButton);
            this.VideoPanel.Controls.Add(this.PauseImageButton);
            this.VideoPanel.Controls.Add(this.StepBwdImageButton);
            this.VideoPanel.Controls.Add(this.RewindImageButton);
            this.VideoPanel.Controls.Add(this.VideoPictureBox);
            this.VideoPanel.Controls.Add(this.MagnifierImageButton);
            this.VideoPanel.Name = "VideoPanel";
            //
            // MinusImageButton
            //
            resources.ApplyResources(this.MinusImageButton, "MinusImageButton");
            this.MinusImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("MinusImageButton.BackgroundImage");
            this.MinusImageButton.Name = "MinusImageButton";
            this.MinusImageButton.Click += new System.EventHandler(this.MinusImageButton_Click);
            //
            // MagnifierImageButton
            //
            resources.ApplyResources(this.MagnifierImageButton, "MagnifierImageButton");
            this.MagnifierImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("MagnifierImageButton.BackgroundImage");
            this.MagnifierImageButton.Name = "MagnifierImageButton";
            this.MagnifierImageButton.Click += new System.EventHandler(this.MagnifierImageButton_Click);
            //
            // VideoPictureBox
            //
            resources.ApplyResources(this.VideoPictureBox, "VideoPictureBox");
            this.VideoPictureBox.Name = "VideoPictureBox";
            this.VideoPictureBox.Click += new System.EventHandler(this.VideoPictureBox_Click);
            this.VideoPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VideoPictureBox_MouseDown);
            this.VideoPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VideoPictureBox_MouseMove);
            this.VideoPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VideoPictureBox_MouseUp);
            //
            // PlusImageButton
            //
            resources.ApplyResources(this.PlusImageButton, "PlusImageButton");
            this.PlusImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("PlusImageButton.BackgroundImage");
            this.PlusImageButton.Name = "PlusImageButton";
            this.PlusImageButton.Click += new System.EventHandler(this.PlusImageButton_Click);
            //
            // FastFwdImageButton
            //
            resources.ApplyResources(this.FastFwdImageButton, "FastFwdImageButton");
            this.FastFwdImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("FastFwdImageButton.BackgroundImage");
            this.FastFwdImageButton.Name = "FastFwdImageButton";
            this.FastFwdImageButton.Click += new System.EventHandler(this.FastFwdImageButton_Click);
            //
            // StepFwdImageButton
            //
            resources.ApplyResources(this.StepFwdImageButton, "StepFwdImageButton");
            this.StepFwdImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("StepFwdImageButton.BackgroundImage");
            this.StepFwdImageButton.Name = "StepFwdImageButton";
            this.StepFwdImageButton.Click += new System.EventHandler(this.StepFwdImageButton_Click);
            //
            // PauseImageButton
            //
            resources.ApplyResources(this.PauseImageButton, "PauseImageButton");
            this.PauseImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("PauseImageButton.BackgroundImage");
            this.PauseImageButton.Name = "PauseImageButton";
            this.PauseImageButton.Click += new System.EventHandler(this.PauseImageButton_Click);
            //
            // StepBwdImageButton
            //
            resources.ApplyResources(this.StepBwdImageButton, "StepBwdImageButton");
            this.StepBwdImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("StepBwdImageButton.BackgroundImage");
            this.StepBwdImageButton.Name = "StepBwdImageButton";
            this.StepBwdImageButton.Click += new System.EventHandler(this.StepBwdImageButton_Click);
            //
            // RewindImageButton
            //
            resources.ApplyResources(this.RewindImageButton, "RewindImageButton");
            this.RewindImageButton.BackgroundImage = (global::System.Drawing.Image)resources.GetObject("RewindImageButton.BackgroundImage");
            this.RewindImageButton.Name = "RewindImageButton";
            this.RewindImageButton.Click += new System.EventHandler(this.RewindImageButton_Click);
            //
            // FormArchive
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.RecordsPanel);
            this.Controls.Add(this.VideoPanel);
            this.Controls.Add(this.DateTimePanel);
            this.KeyPreview = true;
            this.Menu = this.ArchiveMainMenu;
            this.Name = "FormArchive";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormArchive_KeyDown);
            this.DateTimePanel.ResumeLayout(false);
            this.RecordsPanel.ResumeLayout(false);
            this.VideoPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu ArchiveMainMenu;
		private System.Windows.Forms.MenuItem BackMenuItem;
		private System.Windows.Forms.MenuItem ActionMenuItem;
		private System.Windows.Forms.Panel DateTimePanel;
		private System.Windows.Forms.RadioButton YesterdayRadioButton;
		private System.Windows.Forms.DateTimePicker DateDateTimePicker;
		private System.Windows.Forms.RadioButton SelectDateRadioButton;
		private System.Windows.Forms.RadioButton TodayRadioButton;
		private System.Windows.Forms.RadioButton HourRadioButton;
		private VisualComponents.ImageButton MagnifierImageButton;
		private System.Windows.Forms.ContextMenu RecordContextMenu;
		private System.Windows.Forms.MenuItem PlayMenuItem;
		private System.Windows.Forms.Panel RecordsPanel;
		private System.Windows.Forms.ListBox RecordsListBox;
		private System.Windows.Forms.PictureBox VideoPictureBox;
		private System.Windows.Forms.Panel VideoPanel;
		private VisualComponents.ImageButton RewindImageButton;
		private VisualComponents.ImageButton StepBwdImageButton;
		private VisualComponents.ImageButton StepFwdImageButton;
		private VisualComponents.ImageButton PauseImageButton;
		private VisualComponents.ImageButton FastFwdImageButton;
		private VisualComponents.ImageButton MinusImageButton;
		private VisualComponents.ImageButton PlusImageButton;

		public FormArchive(int camChoice, Profile p)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_cameraChoice = camChoice;
			_profile = p;
			// Hour is the default choice. The radio buttons share DateTimePanel, so checking one
			// clears the others.
			HourRadioButton.Checked = true;
			// Shows the date panel first; its front position is what the Action and Back handlers
			// test.
			ResizeControl(DateTimePanel);
		}

		void ActionMenuItem_Click(object sender, System.EventArgs e)
		{
			// The date panel is in front, so the press fetches the record list for the chosen day.
			// Today is the default, and the radio checks below overwrite it; Hour asks for the hour
			// up to now.
			if(Controls.GetChildIndex(DateTimePanel) == 0)
			{				
				// Invariant "d" and "T" give MM/dd/yyyy and HH:mm:ss whatever the device culture,
				// so the server always gets one layout.
				this._dateStr = DateTime.Now.ToString("d", DateTimeFormatInfo.InvariantInfo);
				this._timeStr = DateTime.Now.ToString("T", DateTimeFormatInfo.InvariantInfo);
				this._timeChoice = OrionMobileWinMobile.Video.TimeChoice.Today;
				
				if(this.HourRadioButton.Checked)
				{
					this._timeChoice = OrionMobileWinMobile.Video.TimeChoice.Hour;
				}
				if(this.SelectDateRadioButton.Checked)
				{
					// Both strings come from the picker, so the picker's time of day is sent as
					// well.
					this._dateStr = this.DateDateTimePicker.Value.ToString("d", DateTimeFormatInfo.InvariantInfo);
					this._timeStr = this.DateDateTimePicker.Value.ToString("T", DateTimeFormatInfo.InvariantInfo);
					this._timeChoice = OrionMobileWinMobile.Video.TimeChoice.SingleDate;
				}
				if(this.YesterdayRadioButton.Checked)
				{					
					// Yesterday keeps the current time of day, moved one day earlier.
					DateTime dt = DateTime.Now;
					dt = dt.AddDays(-1);
					this._dateStr = dt.ToString("d", DateTimeFormatInfo.InvariantInfo);
					this._timeStr = dt.ToString("T", DateTimeFormatInfo.InvariantInfo);
					this._timeChoice = OrionMobileWinMobile.Video.TimeChoice.Yestreday;
				}

				#region Date Choice
				//	send to Serv
				//	get response
				//	draw list
				//	resize control to RecordsPanel
				HttpDataSender dataSender = new HttpDataSender(_profile.IP, _profile.Port, _profile.PacketSize);
				
				// A failed connect leaves the date panel in front and shows no message.
				if(!dataSender.Connect())
					return;

				int responcecode;

				//get avalible records
				string cmd = "/getvideolist";
				// The same command string, with its query, is used for both requests below.
				cmd += "?CameraChoice=" + _cameraChoice
					+ "&TimeChoice=" + ((int)_timeChoice)
					+ "&Date=" + _dateStr
					+ "&Time=" + _timeStr;
				
				// The first request goes without credentials only to read the WWW-Authenticate
				// challenge; its response code is not checked. The Authorizer then builds an
				// authorization value from that challenge for the bare path, using the stored
				// login and the decoded password.
				string authString = dataSender.SendRequestStringResponse(cmd, "" , "WWW-Authenticate", out responcecode);
				Authorizer authorizer = new Authorizer(authString);
				authString = authorizer.GetAuthorizationRequest("/getvideolist", this._profile.Login, Profile.DecodePassword(this._profile.Password));
				
				// The command is sent again with the built value. Only a 200 fills the list; any
				// other code shows the authorization error and stays on the date panel.
				ArrayList records = dataSender.SendRequestArrayListResponse(cmd, authString, "WWW-Authenticate", out responcecode);
				if(responcecode != 200)
				{					
					MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
					return;
				}

				// Clearing first means a new fetch replaces the earlier list instead of adding to
				// it.
				this.RecordsListBox.Items.Clear();                
                // An empty list gets one placeholder line, which is not played.
                if(records.Count == 0)
                {
                    this.RecordsListBox.Items.Add(Properties.Resources.RecordsAbsentMessage);
                }
				for(int i = 0; i < records.Count; i++)
				{
					this.RecordsListBox.Items.Add((string)records[i]);
				}
				// Switches to the records screen once the list is filled.
				ResizeControl(RecordsPanel);
				#endregion
				return;
			}
			
			if(Controls.GetChildIndex(RecordsPanel) == 0)
			{
				#region Play Records Panel
				// Nothing is played with no record selected or on the placeholder line. The
				// receiver gets a position in the list, not a record name, so the list order must
				// match the server's order.
				int index = this.RecordsListBox.SelectedIndex;
				if(index == -1 || (string)this.RecordsListBox.Items[index] == Properties.Resources.RecordsAbsentMessage)
					return;
				// The panel is laid out first, so the picture box already has its full size when
				// the receiver is given it.
				ResizeControl(VideoPanel);
				//create stream and draw video
				_videoReciever = new VideoReciever(VideoPictureBox, this._cameraChoice, index, this._profile, this._timeChoice, this._dateStr, this._timeStr);
				_videoReciever.Start();
				return;
				#endregion
			}
		}

		/// <summary>
		/// Back walks the screens in reverse: from the date panel it closes the form, from the
		/// video it returns to the list, and from the list it returns to the date panel.
		/// </summary>
		void BackMenuItem_Click(object sender, System.EventArgs e)
		{
			#region Date Time Panel
			if(Controls.GetChildIndex(DateTimePanel) == 0)
			{
				Close();
				return;
			}
			#endregion

			#region Video Panel
			if(Controls.GetChildIndex(VideoPanel) == 0)
			{
				_videoReciever.Stop();
				// The next record starts without the magnifier, so its buttons come back here
				if(_videoReciever.IsMagnifier)
					MagnifierImageButton_Click(sender, e);
				// A blank bitmap the size of the picture box replaces the last frame, so that
				// frame is not shown when the next record opens.
				VideoPictureBox.Image = new Bitmap(VideoPictureBox.Width, VideoPictureBox.Height);
				ResizeControl(RecordsPanel);
				return;
			}
			#endregion

			#region Records Panel
			if(Controls.GetChildIndex(RecordsPanel) == 0)
			{
				ResizeControl(DateTimePanel);
				return;
			}
			#endregion
			
		}

		private void VideoPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void VideoPictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Toggles magnifier mode and flips the visibility of the five playback buttons. Each press
		/// flips all of them together, so if they start visible they stay hidden exactly while the
		/// magnifier is on. Pause and step are cleared on each switch.
		/// </summary>
		private void MagnifierImageButton_Click(object sender, System.EventArgs e)
		{
			_videoReciever.IsMagnifier = !_videoReciever.IsMagnifier;
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = false;
			FastFwdImageButton.Visible = !FastFwdImageButton.Visible;
			RewindImageButton.Visible = !RewindImageButton.Visible;
			StepBwdImageButton.Visible = !StepBwdImageButton.Visible;
			StepFwdImageButton.Visible = !StepFwdImageButton.Visible;
			PauseImageButton.Visible = !PauseImageButton.Visible;
		}

		private void FormArchive_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void VideoPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!_videoReciever.IsMagnifier)
				return;

			// In magnifier mode, a tap near an edge pans the magnifier. Each band is 60 pixels
			// deep and stops 60 pixels short of the corners, so corners and the centre move
			// nothing. For a 240 by 200 picture box, the top band covers x 60 to 179 and y 0 to
			// 59. The bands do not overlap, so one release moves at most one way.
			Rectangle upRect = new Rectangle(60, 0, VideoPictureBox.Width-120, 60);
			Rectangle downRect = new Rectangle(60, VideoPictureBox.Height-60, VideoPictureBox.Width-120, 60);
			Rectangle leftRect = new Rectangle(0, 60, 60, VideoPictureBox.Height-120);
			Rectangle rightRect = new Rectangle(VideoPictureBox.Width-60, 60, 60, VideoPictureBox.Height-120);
			
			if(upRect.Contains(e.X, e.Y))
			{
				_videoReciever.Magnifier.MoveUp();
			}
			if(downRect.Contains(e.X, e.Y))
			{
				_videoReciever.Magnifier.MoveDown();
			}
			if(leftRect.Contains(e.X, e.Y))
			{
				_videoReciever.Magnifier.MoveLeft();
			}
			if(rightRect.Contains(e.X, e.Y))
			{
				_videoReciever.Magnifier.MoveRight();
			}
			// These are set after any release in magnifier mode, including taps that matched no
			// band.
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = true;
		}

		private void VideoPictureBox_Click(object sender, System.EventArgs e)
		{
			// A tap on the picture toggles pause. In magnifier mode Pause returns at once, so the
			// tap only pans, through MouseUp.
			PauseImageButton_Click(sender, e);
		}

		/// <summary>
		/// Fills the client area with the panel, lays out its children by exact short type name and
		/// brings the panel to the front, which marks it as the current screen. The picture box
		/// leaves 26 pixels at the bottom, where each 24 by 24 button sits in one row at its own
		/// left offset. With a 240 by 268 client area the picture is 240 by 242 and the buttons
		/// start at y 243. A list box is inset by 4 and 2 pixels.
		/// </summary>
		void ResizeControl(Control c)
		{
			c.Size = this.ClientSize;
			c.Location = new Point(0, 0);
			for(int i = 0; i < c.Controls.Count; i++)
			{
				Control cc = c.Controls[i];
				if(cc.GetType().Name == "PictureBox")
				{
					cc.Size = new Size(c.Width, c.Height - 26);
					cc.Location = new Point(1, 1);
				}
				if(cc.GetType().Name == "ImageButton")
				{
					cc.Location = new Point(cc.Left, c.Height - 25);
					cc.Size = new Size(24, 24);
				}
				if(cc.GetType().Name == "ListBox")
				{
					cc.Size = new Size(c.Width - 4, c.Height - 2);
				}
			}
			this.Controls.SetChildIndex(c, 0);
		}

		/// <summary>
		/// Ignored in magnifier mode. The icon shows what the next press will do: play while
		/// paused, pause while playing. Refresh redraws it at once.
		/// </summary>
		private void PauseImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
				return;
			_videoReciever.IsPaused = !_videoReciever.IsPaused;
			_videoReciever.IsStep = false;
			if(_videoReciever.IsPaused)
				PauseImageButton.BackgroundImage = Properties.Resources.media_play;
			else
				PauseImageButton.BackgroundImage = Properties.Resources.media_pause;
			PauseImageButton.Refresh();
		}

		/// <summary>
		/// In magnifier mode this zooms in. Otherwise it doubles Speed while it is below 8, so from
		/// 1, presses give 2, 4 and 8 and then change nothing.
		/// </summary>
		private void PlusImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
			{
				_videoReciever.Magnifier.Enlarge();
				return;
			}
			if (_videoReciever.Speed < 8)
			{
				_videoReciever.Speed *= 2;
			}
		}

		/// <summary>
		/// In magnifier mode this zooms out. Otherwise it halves Speed while it is above 1, so from
		/// 8, presses give 4, 2 and 1 and then stop.
		/// </summary>
		private void MinusImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
			{
				_videoReciever.Magnifier.Decrease();
				return;
			}
			if(_videoReciever.Speed > 1)
			{
				_videoReciever.Speed /= 2;
			}
		}

		/// <summary>
		/// Ignored in magnifier mode. It asks for a single step forward by setting Direction 1,
		/// clearing pause and setting IsStep; StepBwd below differs only in Direction -1.
		/// </summary>
		private void StepFwdImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
				return;
			_videoReciever.Direction = 1;
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = true;
		}

		private void StepBwdImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
				return;
			_videoReciever.Direction = -1;
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = true;
		}

		/// <summary>
		/// Continuous play forward uses the same flags as a step but with IsStep cleared; Rewind
		/// differs only in Direction -1.
		/// </summary>
		private void FastFwdImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
				return;
			_videoReciever.Direction = 1;
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = false;
		}

		private void RewindImageButton_Click(object sender, System.EventArgs e)
		{
			if(_videoReciever.IsMagnifier)
				return;
			_videoReciever.Direction = -1;
			_videoReciever.IsPaused = false;
			_videoReciever.IsStep = false;
		}

		private void PlayMenuItem_Click(object sender, System.EventArgs e)
		{
			// The list's context menu does the same as Action, which plays the selected record
			// while the records panel is in front.
			ActionMenuItem_Click(sender, e);
		}
	}
}
