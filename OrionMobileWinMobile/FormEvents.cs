/*
 * Shows a two-screen event browser for the server named in a Profile. ResizeControl stretches one
 * of two panels over the client area and moves it to child index 0, and both menu handlers read
 * that index to know which screen is in front. From the settings screen, the action item turns the
 * chosen date mode, event types and intervals into a /geteventslist query. That query is sent once
 * bare to get a WWW-Authenticate challenge and again with an Authorizer Digest header, and the
 * reply fills the list box and _eventsVector side by side. From the list screen, the action item
 * fetches /geteventinfo for the selected event the same way.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using System.Security.Cryptography;
using Microsoft.Win32;

using System.Xml.Schema;

using System.Net.Sockets;


using OrionMobileWinMobile.Profiles;


using OrionMobileWinMobile.Events;
using OrionMobileWinMobile.Tools;
using OrionMobileWinMobile.DataSender;


namespace OrionMobileWinMobile
{
    public class FormEvents : System.Windows.Forms.Form
    {
        #region FORM CONTROLS DEFINITION
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu EventsMainMenu;

        private System.Windows.Forms.MenuItem BackEventMenuItem;
        private System.Windows.Forms.MenuItem ActionEventMenuItem;
        #endregion
        #region VARIABLES        
        /// <summary>
        /// Sent in the query's Date parameter as invariant "d" and "T" strings (month/day/year and
        /// 24-hour time), joined by an underscore.
        /// </summary>
        private string _dateStr;
        private string _timeStr;
        private Video.TimeChoice _timeChoice;
        private EventTypeChoice _eventType;
        /// <summary>
        /// Parsed as short from the text boxes and sent as DateInterval and TimeInterval; they are
        /// set to 1 and 0 before parsing.
        /// </summary>
        private int _dateInterval;
        private int _timeInterval;
        private Profile _profile;
        private System.Windows.Forms.Panel EventDateTimePanel;
        private System.Windows.Forms.DateTimePicker EventDateDateTimePicker;
        private System.Windows.Forms.RadioButton EventSelectDateRadioButton;
        private System.Windows.Forms.RadioButton EventDayRadioButton;
        private System.Windows.Forms.RadioButton EventHourRadioButton;
        private System.Windows.Forms.Panel EventTypesPanel;
        private System.Windows.Forms.CheckBox EventFailCheckBox;
        private System.Windows.Forms.CheckBox EventAlarmCheckBox;
        private System.Windows.Forms.CheckBox EventAllCheckBox;
        private System.Windows.Forms.Panel EventIntervalPanel;
        private System.Windows.Forms.TextBox TimeIntervalTextBox;
        private System.Windows.Forms.Label TimeIntervalLabel;
        private System.Windows.Forms.TextBox DateIntervalTextBox;
        private System.Windows.Forms.Label DateIntervalLabel;
        private System.Windows.Forms.Panel EventsListPanel;
        private System.Windows.Forms.ListBox EventsListBox;
        private System.Windows.Forms.Panel EventsSettingsPanel;
        /// <summary>
        /// Holds Event objects in the same order as the list box rows, so a selected row index
        /// picks its event; both are cleared together before each refill.
        /// </summary>
        private ArrayList _eventsVector;
        #endregion

        #region CONSTRUCTOR, DESTRUCTOR
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sizes, positions and texts come from the form's resources through ApplyResources; the
        /// select-date radio and the alarm check box start checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEvents));
            this.EventsMainMenu = new System.Windows.Forms.MainMenu();
            this.BackEventMenuItem = new System.Windows.Forms.MenuItem();
            this.ActionEventMenuItem = new System.Windows.Forms.MenuItem();
            this.EventDateTimePanel = new System.Windows.Forms.Panel();
            this.EventDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.EventSelectDateRadioButton = new System.Windows.Forms.RadioButton();
            this.EventDayRadioButton = new System.Windows.Forms.RadioButton();
            this.EventHourRadioButton = new System.Windows.Forms.RadioButton();
            this.EventTypesPanel = new System.Windows.Forms.Panel();
            this.EventAllCheckBox = new System.Windows.Forms.CheckBox();
            this.EventFailCheckBox = new System.Windows.Forms.CheckBox();
            this.EventAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.EventIntervalPanel = new System.Windows.Forms.Panel();
            this.TimeIntervalTextBox = new System.Windows.Forms.TextBox();
            this.TimeIntervalLabel = new System.Windows.Forms.Label();
            this.DateIntervalTextBox = new System.Windows.Forms.TextBox();
            this.DateIntervalLabel = new System.Windows.Forms.Label();
            this.EventsListPanel = new System.Windows.Forms.Panel();
            this.EventsListBox = new System.Windows.Forms.ListBox();
            this.EventsSettingsPanel = new System.Windows.Forms.Panel();
            this.EventDateTimePanel.SuspendLayout();
            this.EventTypesPanel.SuspendLayout();
            this.EventIntervalPanel.SuspendLayout();
            this.EventsListPanel.SuspendLayout();
            this.EventsSettingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // EventsMainMenu
            // 
            this.EventsMainMenu.MenuItems.Add(this.BackEventMenuItem);
            this.EventsMainMenu.MenuItems.Add(this.ActionEventMenuItem);
            // 
            // BackEventMenuItem
            // 
            resources.ApplyResources(this.BackEventMenuItem, "BackEventMenuItem");
            this.BackEventMenuItem.Click += new System.EventHandler(this.BackEventMenuItem_Click);
            // 
            // ActionEventMenuItem
            // 
            resources.ApplyResources(this.ActionEventMenuItem, "ActionEventMenuItem");
            this.ActionEventMenuItem.Click += new System.EventHandler(this.ActionEventMenuItem_Click);
            // 
            // EventDateTimePanel
            // 
            resources.ApplyResources(this.EventDateTimePanel, "EventDateTimePanel");
            this.EventDateTimePanel.Controls.Add(this.EventDateDateTimePicker);
            this.EventDateTimePanel.Controls.Add(this.EventSelectDateRadioButton);
            this.EventDateTimePanel.Controls.Add(this.EventDayRadioButton);
            this.EventDateTimePanel.Controls.Add(this.EventHourRadioButton);
            this.EventDateTimePanel.Name = "EventDateTimePanel";
            // 
            // EventDateDateTimePicker
            // 
            resources.ApplyResources(this.EventDateDateTimePicker, "EventDateDateTimePicker");
            this.EventDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EventDateDateTimePicker.Name = "EventDateDateTimePicker";
            // 
            // EventSelectDateRadioButton
            // 
            resources.ApplyResources(this.EventSelectDateRadioButton, "EventSelectDateRadioButton");
            this.EventSelectDateRadioButton.Checked = true;
            this.EventSelectDateRadioButton.Name = "EventSelectDateRadioButton";
            // 
            // EventDayRadioButton
            // 
            resources.ApplyResources(this.EventDayRadioButton, "EventDayRadioButton");
            this.EventDayRadioButton.Name = "EventDayRadioButton";
            // 
            // EventHourRadioButton
            // 
            resources.ApplyResources(this.EventHourRadioButton, "EventHourRadioButton");
            this.EventHourRadioButton.Name = "EventHourRadioButton";
            // 
            // EventTypesPanel
            // 
            resources.ApplyResources(this.EventTypesPanel, "EventTypesPanel");
            this.EventTypesPanel.Controls.Add(this.EventAllCheckBox);
            this.EventTypesPanel.Controls.Add(this.EventFailCheckBox);
            this.EventTypesPanel.Controls.Add(this.EventAlarmCheckBox);
            this.EventTypesPanel.Name = "EventTypesPanel";
            // 
            // EventAllCheckBox
            // 
            resources.ApplyResources(this.EventAllCheckBox, "EventAllCheckBox");
            this.EventAllCheckBox.Name = "EventAllCheckBox";
            // 
            // EventFailCheckBox
            // 
            resources.ApplyResources(this.EventFailCheckBox, "EventFailCheckBox");
            this.EventFailCheckBox.Name = "EventFailCheckBox";
            // 
            // EventAlarmCheckBox
            // 
            resources.ApplyResources(this.EventAlarmCheckBox, "EventAlarmCheckBox");
            this.EventAlarmCheckBox.Checked = true;
            this.EventAlarmCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EventAlarmCheckBox.Name = "EventAlarmCheckBox";
            // 
            // EventIntervalPanel
            // 
            resources.ApplyResources(this.EventIntervalPanel, "EventIntervalPanel");
            this.EventIntervalPanel.Controls.Add(this.TimeIntervalTextBox);
            this.EventIntervalPanel.Controls.Add(this.TimeIntervalLabel);
            this.EventIntervalPanel.Controls.Add(this.DateIntervalTextBox);
            this.EventIntervalPanel.Controls.Add(this.DateIntervalLabel);
            this.EventIntervalPanel.Name = "EventIntervalPanel";
            // 
            // TimeIntervalTextBox
            // 
            resources.ApplyResources(this.TimeIntervalTextBox, "TimeIntervalTextBox");
            this.TimeIntervalTextBox.Name = "TimeIntervalTextBox";
            // 
            // TimeIntervalLabel
            // 
            resources.ApplyResources(this.TimeIntervalLabel, "TimeIntervalLabel");
            this.TimeIntervalLabel.Name = "TimeIntervalLabel";
            // 
            // DateIntervalTextBox
            // 
            resources.ApplyResources(this.DateIntervalTextBox, "DateIntervalTextBox");
            this.DateIntervalTextBox.Name = "DateIntervalTextBox";
            // 
            // DateIntervalLabel
            // 
            resources.ApplyResources(this.DateIntervalLabel, "DateIntervalLabel");
            this.DateIntervalLabel.Name = "DateIntervalLabel";
            // 
            // EventsListPanel
            // 
            resources.ApplyResources(this.EventsListPanel, "EventsListPanel");
            this.EventsListPanel.Controls.Add(this.EventsListBox);
            this.EventsListPanel.Name = "EventsListPanel";
            // 
            // EventsListBox
            // 
            resources.ApplyResources(this.EventsListBox, "EventsListBox");
            this.EventsListBox.Name = "EventsListBox";
            this.EventsListBox.SelectedIndexChanged += new System.EventHandler(this.EventsListBox_SelectedIndexChanged);
            // 
            // EventsSettingsPanel
            // 
            resources.ApplyResources(this.EventsSettingsPanel, "EventsSettingsPanel");
            this.EventsSettingsPanel.Controls.Add(this.EventDateTimePanel);
            this.EventsSettingsPanel.Controls.Add(this.EventTypesPanel);
            this.EventsSettingsPanel.Controls.Add(this.EventIntervalPanel);
            this.EventsSettingsPanel.Name = "EventsSettingsPanel";
            // 
            // FormEvents
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.EventsSettingsPanel);
            this.Controls.Add(this.EventsListPanel);
            this.Menu = this.EventsMainMenu;
            this.Name = "FormEvents";
            this.EventDateTimePanel.ResumeLayout(false);
            this.EventTypesPanel.ResumeLayout(false);
            this.EventIntervalPanel.ResumeLayout(false);
            this.EventsListPanel.ResumeLayout(false);
            this.EventsSettingsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        public FormEvents(Profile p)
        {            
            InitializeComponent();
            _profile = p;
            _eventsVector = new ArrayList();
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // Only the exact culture name ru-RU gets a day-first 24-hour picker display, and every
            // other culture gets month-first 12-hour. This is display only, because the value is
            // sent with invariant formatting.
            if (culture.Name == "ru-RU")
            {
                EventDateDateTimePicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            }
            else
            {
                EventDateDateTimePicker.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
            }
            this.ResizeControl(EventsSettingsPanel);
        }        
        #endregion

        private void BackEventMenuItem_Click(object sender, EventArgs e)
        {
            // With settings in front there is no screen to go back to, so the form closes.
            if (this.Controls.GetChildIndex(this.EventsSettingsPanel) == 0)
            {
                this.Close();
            }
            // From the list, settings come back in front and the list keeps its rows.
            if (this.Controls.GetChildIndex(this.EventsListPanel) == 0)
            {
                this.ResizeControl(this.EventsSettingsPanel);
            }
        }

        private void ActionEventMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Controls.GetChildIndex(this.EventsSettingsPanel) == 0)
            {
                DateTime now = DateTime.Now;
                // Day mode subtracts the current hour, minute and second, so 14:35:20 becomes
                // 00:00:00 of today, with milliseconds kept; hour mode keeps the current time.
                if (EventDayRadioButton.Checked)
                {
                    now = now.AddHours(-now.Hour);
                    now = now.AddMinutes(-now.Minute);
                    now = now.AddSeconds(-now.Second);
                }
                this._dateStr = now.ToString("d", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                this._timeStr = now.ToString("T", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                this._timeChoice = Video.TimeChoice.Today;
                // Select-date mode overrides both strings with the picker's value and sends
                // SingleDate instead of Today.
                if (EventSelectDateRadioButton.Checked)
                {
                    this._dateStr = EventDateDateTimePicker.Value.ToString("d", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    this._timeStr = EventDateDateTimePicker.Value.ToString("T", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    this._timeChoice = Video.TimeChoice.SingleDate;
                }
                // Both boxes checked gives Both, only alarm gives Alarm, only fault gives Fault,
                // and neither stays Alarm; All overrides every other choice.
                this._eventType = EventTypeChoice.Alarm;
                if ((EventAlarmCheckBox.Checked) && (EventFailCheckBox.Checked))
                {
                    this._eventType = EventTypeChoice.Both;
                }
                else
                {
                    if (EventAlarmCheckBox.Checked)
                    {
                        this._eventType = EventTypeChoice.Alarm;
                    }
                    if (EventFailCheckBox.Checked)
                    {
                        this._eventType = EventTypeChoice.Fault;
                    }
                }
                if (EventAllCheckBox.Checked)
                {
                    this._eventType = EventTypeChoice.All;
                }
                this._dateInterval = 1;
                this._timeInterval = 0;
                // short.Parse throws on empty, non-numeric or out-of-range text (outside
                // -32768..32767), and the method then returns before anything is sent.
                try
                {
                    this._dateInterval = short.Parse(DateIntervalTextBox.Text);
                    this._timeInterval = short.Parse(TimeIntervalTextBox.Text);
                }
                catch
                {
                    MessageBox.Show(Properties.Resources.DataErrorString, Properties.Resources.ErrorString);
                    return;
                }
                HttpDataSender dataSender = new HttpDataSender(this._profile.IP, this._profile.Port, this._profile.PacketSize);
                if (!dataSender.Connect())
                {
                    return;
                }

                string reqstr = "/geteventslist?" +
                    "TimeChoice=" + (int)this._timeChoice +                        
                    "&Date=" + this._dateStr + "_" + this._timeStr +                        
                    "&EventType=" + (int)this._eventType +                        
                    "&DateInterval=" + this._dateInterval +                        
                    "&TimeInterval=" + this._timeInterval;

                int resultCode;
                // The first request carries no authorization, and its reply is handed to
                // Authorizer to read the challenge's realm, nonce and qop.
                string response = dataSender.SendRequestStringResponse(reqstr, "", "WWW-Authenticate", out resultCode);
                Authorizer auth = new Authorizer(response);
                // The digest uri is the bare path without the query string.
                response = auth.GetAuthorizationRequest("/geteventslist", this._profile.Login, Profile.DecodePassword(this._profile.Password));
                // The same query is repeated with the Digest header. Any status other than 200
                // shows an authorization error and keeps the previous list, since clearing comes
                // only after this check.
                ArrayList lines = dataSender.SendRequestArrayListResponse(reqstr, response, "WWW-Authenticate", out resultCode);
                if (resultCode != 200)
                {
                    MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                    return;
                }
                this.EventsListBox.Items.Clear();
                this._eventsVector.Clear();
                // The body is read as triples of text, event type id and event id; trailing lines
                // short of a full triple are left out, and non-numeric ids throw.
                if (lines.Count < 3) this.EventsListBox.Items.Add(Properties.Resources.EventsAbsentMessage);
                // For 7 lines, i takes 0 and 3, and i = 6 stops because 8 is not below 7.
                for (int i = 0; i + 2 < lines.Count; i += 3)
                {
                    string str = (string)lines[i];
                    int t = Int32.Parse((string)lines[i+1]);
                    int id = Int32.Parse((string)lines[i+2]);
                    OrionMobileWinMobile.Events.Event thisEvent = new OrionMobileWinMobile.Events.Event(id, t, str);
                    this._eventsVector.Add(thisEvent);
                    this.EventsListBox.Items.Add(str);
                }
                // The list screen is shown even when only the absent-events message was added.
                this.ResizeControl(this.EventsListPanel);
            }
            else
            {
                if (this.Controls.GetChildIndex(EventsListPanel) == 0)
                {
                    int index = this.EventsListBox.SelectedIndex;
                    // The index is checked against _eventsVector too, because the absent-events
                    // message row has no matching event.
                    if (index == -1 || index >= this._eventsVector.Count) return;
                    OrionMobileWinMobile.Events.Event thisEvent = (OrionMobileWinMobile.Events.Event)this._eventsVector[index];
                    HttpDataSender dataSender = new HttpDataSender(this._profile.IP, this._profile.Port, this._profile.PacketSize);
                    if (!dataSender.Connect())
                    {
                        return;
                    }
                    string reqstr = "/geteventinfo?";
                    reqstr += "ID=" + thisEvent.ID + "&EventTypeID=" + thisEvent.EventTypeID;
                    int resultCode;
                    // This uses the same two-step exchange as the list query: a bare request for
                    // the challenge, then a Digest-signed repeat.
                    string response = dataSender.SendRequestStringResponse(reqstr, "", "WWW-Authenticate", out resultCode);
                    Authorizer auth = new Authorizer(response);
                    response = auth.GetAuthorizationRequest("/geteventinfo", this._profile.Login, Profile.DecodePassword(this._profile.Password));
                    ArrayList lines = dataSender.SendRequestArrayListResponse(reqstr, response, "WWW-Authenticate", out resultCode);
                    if (resultCode != 200)
                    {
                        MessageBox.Show(Properties.Resources.AuthorizationErrorString, Properties.Resources.ErrorString);
                        return;
                    }
                    string str = "";
                    // Reply lines are joined with no separator between them.
                    for (int i = 0; i < lines.Count; i++)
                    {
                        str += (string)lines[i];
                    }
                    MessageBox.Show(str, Properties.Resources.CommandSendString);                                    
                }
            }                        
        }        

        private void EventsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stretches c over the client area at the origin and adjusts its direct children. It then
        /// moves c to child index 0, which puts it in front and is the state the menu handlers
        /// test.
        /// </summary>
        private void ResizeControl(Control c)
        {            
            c.Size = this.ClientSize;
            c.Location = new Point(0, 0);            
            for (int i = 0; i < c.Controls.Count; i++)
            {
                Control cc = c.Controls[i];
                // Children are matched by exact runtime type name. A PictureBox fills all but a
                // 26-pixel bottom strip, and an ImageButton becomes 24x24 placed 25 pixels above
                // the bottom. A ListBox keeps 4- and 2-pixel margins, so a 240x268 client area
                // gives a 236x266 list.
                if (cc.GetType().Name == "PictureBox")
                {
                    cc.Size = new Size(c.Width, c.Height - 26);
                    cc.Location = new Point(1, 1);                    
                }
                if (cc.GetType().Name == "ImageButton")
                {
                    cc.Location = new Point(cc.Left, c.Height - 25);
                    cc.Size = new Size(24, 24);
                }
                if (cc.GetType().Name == "ListBox")
                {
                    cc.Size = new Size(c.Width - 4, c.Height - 2);                    
                }
            }
            this.Controls.SetChildIndex(c, 0);
        }      
    }
}
