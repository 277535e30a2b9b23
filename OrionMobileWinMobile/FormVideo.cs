/*
 * Shows live video from one camera of a profile and turns button presses and taps on the picture
 * into commands for an ImageReciever. The constructor hands the receiver the picture box, the arm
 * and record buttons, the camera index and the profile, then starts it. After that, every control
 * handler only assigns the receiver's Command property. Leaving through Back or Archive calls Stop
 * on the receiver before the form closes, and the form's control box is hidden.
 */
namespace OrionMobileWinMobile
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using OrionMobileWinMobile.DataSender;
  using OrionMobileWinMobile.Profiles;
  using OrionMobileWinMobile.Tools;
  using OrionMobileWinMobile.Video;
  using VisualComponents;


  public class FormVideo : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MainMenu VideoMainMenu;
    private System.Windows.Forms.MenuItem BackMenuItem;
    private System.Windows.Forms.PictureBox VideoPictureBox;
    private ImageButton RecImageButton;
    private ImageButton ArmImageButton;
    private ImageButton ArcImageButton;
    private ImageButton MagPlusImageButton;
    private ImageButton MagMinusImageButton;
    private ImageButton PrevPTZImageButton;
    private ImageButton NextPTZImageButton;

    /// <summary>
    /// Created and started in the constructor and used by every handler below.
    /// </summary>
    ImageReciever _imageReciever;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrionMobileWinMobile.FormVideo));
      this.VideoMainMenu = new System.Windows.Forms.MainMenu();
      this.BackMenuItem = new System.Windows.Forms.MenuItem();
      this.NextPTZImageButton = new VisualComponents.ImageButton();
      this.PrevPTZImageButton = new VisualComponents.ImageButton();
      this.MagMinusImageButton = new VisualComponents.ImageButton();
      this.MagPlusImageButton = new VisualComponents.ImageButton();
      this.ArcImageButton = new VisualComponents.ImageButton();
      this.ArmImageButton = new VisualComponents.ImageButton();
      this.RecImageButton = new VisualComponents.ImageButton();
      this.VideoPictureBox = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // VideoMainMenu
      // 
      this.VideoMainMenu.MenuItems.Add(this.BackMenuItem);
      // 
      // BackMenuItem
      // 
      resources.ApplyResources(this.BackMenuItem, "BackMenuItem");
      this.BackMenuItem.Click += new System.EventHandler(this.BackMenuItem_Click);
      // 
      // NextPTZImageButton
      // 
      this.NextPTZImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("NextPTZImageButton.BackgroundImage")));
      resources.ApplyResources(this.NextPTZImageButton, "NextPTZImageButton");
      this.NextPTZImageButton.Name = "NextPTZImageButton";
      this.NextPTZImageButton.Click += new System.EventHandler(this.NextPTZImageButton_Click);
      // 
      // PrevPTZImageButton
      // 
      this.PrevPTZImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PrevPTZImageButton.BackgroundImage")));
      resources.ApplyResources(this.PrevPTZImageButton, "PrevPTZImageButton");
      this.PrevPTZImageButton.Name = "PrevPTZImageButton";
      this.PrevPTZImageButton.Click += new System.EventHandler(this.PrevPTZImageButton_Click);
      // 
      // MagMinusImageButton
      // 
      this.MagMinusImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MagMinusImageButton.BackgroundImage")));
      resources.ApplyResources(this.MagMinusImageButton, "MagMinusImageButton");
      this.MagMinusImageButton.Name = "MagMinusImageButton";
      this.MagMinusImageButton.Click += new System.EventHandler(this.MagMinusImageButton_Click);
      // 
      // MagPlusImageButton
      // 
      this.MagPlusImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MagPlusImageButton.BackgroundImage")));
      resources.ApplyResources(this.MagPlusImageButton, "MagPlusImageButton");
      this.MagPlusImageButton.Name = "MagPlusImageButton";
      this.MagPlusImageButton.Click += new System.EventHandler(this.MagPlusImageButton_Click);
      // 
      // ArcImageButton
      // 
      this.ArcImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ArcImageButton.BackgroundImage")));
      resources.ApplyResources(this.ArcImageButton, "ArcImageButton");
      this.ArcImageButton.Name = "ArcImageButton";
      this.ArcImageButton.Click += new System.EventHandler(this.ArcImageButton_Click);
      // 
      // ArmImageButton
      // 
      this.ArmImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ArmImageButton.BackgroundImage")));
      resources.ApplyResources(this.ArmImageButton, "ArmImageButton");
      this.ArmImageButton.Name = "ArmImageButton";
      this.ArmImageButton.Click += new System.EventHandler(this.ArmImageButton_Click_1);
      // 
      // RecImageButton
      // 
      this.RecImageButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("RecImageButton.BackgroundImage")));
      resources.ApplyResources(this.RecImageButton, "RecImageButton");
      this.RecImageButton.Name = "RecImageButton";
      this.RecImageButton.Click += new System.EventHandler(this.RecImageButton_Click);
      // 
      // VideoPictureBox
      // 
      resources.ApplyResources(this.VideoPictureBox, "VideoPictureBox");
      this.VideoPictureBox.Name = "VideoPictureBox";
      this.VideoPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VideoPictureBox_MouseUp);
      // 
      // FormVideo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.NextPTZImageButton);
      this.Controls.Add(this.PrevPTZImageButton);
      this.Controls.Add(this.MagMinusImageButton);
      this.Controls.Add(this.MagPlusImageButton);
      this.Controls.Add(this.ArcImageButton);
      this.Controls.Add(this.ArmImageButton);
      this.Controls.Add(this.RecImageButton);
      this.Controls.Add(this.VideoPictureBox);
      this.KeyPreview = true;
      this.Menu = this.VideoMainMenu;
      this.Name = "FormVideo";
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormVideo_KeyDown);
      this.ResumeLayout(false);
    }
    #endregion

    public FormVideo(int camChoice, Profile profile)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      _imageReciever = new ImageReciever(VideoPictureBox,ArmImageButton,RecImageButton,camChoice,profile); 
      _imageReciever.Start();      
    }

    private void BackMenuItem_Click(object sender, System.EventArgs e)
    {
      if(_imageReciever == null)
      {
        this.Close();
      }
      // Stop is called before Close, so the receiver is halted while the form goes away.
      _imageReciever.Stop();

      this.Close();
    }

    private void ArcImageButton_Click(object sender, System.EventArgs e)
    {
      // The live view is stopped before the archive opens for the same camera and profile. This
      // form closes once the archive dialog returns, which leads back to the main form.
      _imageReciever.Stop();
      FormArchive fa = new FormArchive(_imageReciever.CameraChoice,_imageReciever.Profile);
      fa.ShowDialog();
      fa.Dispose();
      this.Close();
    }

    private void ArmImageButton_Click_1(object sender, System.EventArgs e)
    {
      _imageReciever.Command = VideoCommands.ArmOnOff;
    }

    private void RecImageButton_Click(object sender, System.EventArgs e)
    {
      _imageReciever.Command = VideoCommands.RecOnOff;
    }

    private void FormVideo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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

    private void MagPlusImageButton_Click(object sender, System.EventArgs e)
    {
      _imageReciever.Command = VideoCommands.ZoomIn;
    }

    private void MagMinusImageButton_Click(object sender, System.EventArgs e)
    {
      _imageReciever.Command = VideoCommands.ZoomOut;
    }

    private void VideoPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // The 60-pixel bands along the edges act as pan arrows; the 60-pixel corner squares belong
      // to none of them.
      Rectangle ru = new Rectangle(60, 0, VideoPictureBox.Width - 120, 60);
      // For a 240 by 180 box, rd spans x 60 to 179 and y 120 to 179. A tap at (100, 150) gives
      // MoveDown, while (20, 150) falls in a corner square and gives nothing.
      Rectangle rd = new Rectangle(60, VideoPictureBox.Height - 60, VideoPictureBox.Width - 120, 60);
      Rectangle rl = new Rectangle(0, 60, 60, VideoPictureBox.Height - 120);
      Rectangle rr = new Rectangle(VideoPictureBox.Width - 60, 60, 60, VideoPictureBox.Height - 120);

      // The bands do not overlap, so a tap sets at most one command.
      if(ru.Contains(e.X,e.Y))
      {
        _imageReciever.Command = VideoCommands.MoveUp;
      }

      if(rd.Contains(e.X,e.Y))
      {
        _imageReciever.Command = VideoCommands.MoveDown;
      }

      if(rl.Contains(e.X,e.Y))
      {
        _imageReciever.Command = VideoCommands.MoveLeft;
      }

      if(rr.Contains(e.X,e.Y))
      {
        _imageReciever.Command = VideoCommands.MoveRight;
      }
    }

    private void PrevPTZImageButton_Click(object sender, System.EventArgs e)
    {
      // PTZ stepping and zoom, like the pan taps, only set Command, leaving the action to the
      // receiver.
      _imageReciever.Command = VideoCommands.PreviousPTZ;
    }

    private void NextPTZImageButton_Click(object sender, System.EventArgs e)
    {
      _imageReciever.Command = VideoCommands.NextPTZ;
    }
  }
}
