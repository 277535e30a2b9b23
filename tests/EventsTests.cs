/*
 * Drives the events form from the main menu and compares what its list box shows with the texts
 * the test server gives for the same query. Each step sets the radio buttons, type check boxes and
 * interval boxes, presses Action to list and Back to return. Expected asks Server.Events with the
 * type, date and intervals the form should have sent, so both lists must agree entry for entry.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OrionMobileWinMobile;
using Xunit;

namespace Tests
{
    public class EventsTests : ServerTests
    {
        /// <summary>
        /// Opens Menu &gt; Events and runs test on the FormEvents instance once it appears. It
        /// returns MainMenu's list of strings, which the tests search for the messages shown.
        /// </summary>
        System.Collections.Generic.List<string> Events(Action<FormEvents> test)
        {
            return MainMenu("Events", Ui.On("FormEvents", f => test((FormEvents)f)));
        }

        static string[] Listed(FormEvents fe)
        {
            return Ui.Get<ListBox>(fe, "EventsListBox").Items.Cast<string>().ToArray();
        }

        static void Check(FormEvents fe, bool alarm, bool fault, bool all)
        {
            Ui.Get<CheckBox>(fe, "EventAlarmCheckBox").Checked = alarm;
            Ui.Get<CheckBox>(fe, "EventFailCheckBox").Checked = fault;
            Ui.Get<CheckBox>(fe, "EventAllCheckBox").Checked = all;
        }

        /// <summary>
        /// The type arguments used below follow the boxes ticked: 2 with fault only, 3 with alarm
        /// and fault, and 10 with all three ticked.
        /// </summary>
        string[] Expected(int type, DateTime at, int days, int hours)
        {
            return Server.Events(type, at, days, hours).Select(e => e.Text).ToArray();
        }

        [Fact]
        public void ActionListsEventsOfTypesDateAndIntervals()
        {
            Events(fe =>
            {
                Ui.Get<RadioButton>(fe, "EventDayRadioButton").Checked = true;
                Ui.Click(fe.Menu, "Action");
                // With only the day radio set and the boxes as the form starts, the query pairs
                // with type 1 over one day from today. NotEmpty keeps the comparison from passing
                // on two empty lists.
                Assert.Equal(Expected(1, DateTime.Today, 1, 0), Listed(fe));
                Assert.NotEmpty(Listed(fe));
                Ui.Click(fe.Menu, "Back");

                var picker = Ui.Get<DateTimePicker>(fe, "EventDateDateTimePicker");
                picker.Value = DateTime.Today.AddDays(-5);
                Ui.Get<RadioButton>(fe, "EventSelectDateRadioButton").Checked = true;
                Check(fe, false, true, false);
                Ui.Get<TextBox>(fe, "DateIntervalTextBox").Text = "2";
                Ui.Get<TextBox>(fe, "TimeIntervalTextBox").Text = "6";
                Ui.Click(fe.Menu, "Action");
                Assert.Equal(Expected(2, DateTime.Today.AddDays(-5), 2, 6), Listed(fe));
                Ui.Click(fe.Menu, "Back");

                Check(fe, true, true, false);
                Ui.Click(fe.Menu, "Action");
                Assert.Equal(Expected(3, DateTime.Today.AddDays(-5), 2, 6), Listed(fe));
                Ui.Click(fe.Menu, "Back");

                Ui.Get<RadioButton>(fe, "EventHourRadioButton").Checked = true;
                Check(fe, true, false, true);
                Ui.Get<TextBox>(fe, "DateIntervalTextBox").Text = "0";
                Ui.Get<TextBox>(fe, "TimeIntervalTextBox").Text = "-3";
                Ui.Click(fe.Menu, "Action");
                // In hour mode the form picks the date itself, so the test reads it back from the
                // last request. The 19 characters after "&Date=" are exactly the length of
                // MM/dd/yyyy_HH:mm:ss.
                string sent = Server.Requests.Last(r => r.Contains("/geteventslist?"));
                sent = sent.Substring(sent.IndexOf("&Date=") + 6, 19);
                var all = Expected(10, DateTime.ParseExact(sent, "MM/dd/yyyy_HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), 0, -3);
                Assert.Equal(all, Listed(fe));
                // One listed text belongs to a logged event of type 5, so ticking all reaches
                // beyond the types chosen earlier.
                Assert.Contains(Server.Log, e => e.Type == 5 && all.Contains(e.Text));
                Ui.Click(fe.Menu, "Back");

                picker.Value = DateTime.Today.AddDays(3);
                Ui.Get<RadioButton>(fe, "EventSelectDateRadioButton").Checked = true;
                Ui.Click(fe.Menu, "Action");
                // A date three days ahead has no events, and the form lists the single line No
                // events rather than nothing.
                Assert.Equal(new[] { "No events" }, Listed(fe));
                Ui.Click(fe.Menu, "Back");
                Ui.Click(fe.Menu, "Back");
            });
        }

        [Fact]
        public void ActionOnEventShowsItsDetails()
        {
            var log = Events(fe =>
            {
                Ui.Get<RadioButton>(fe, "EventDayRadioButton").Checked = true;
                Check(fe, true, true, false);
                Ui.Get<TextBox>(fe, "DateIntervalTextBox").Text = "-3";
                Ui.Click(fe.Menu, "Action");
                Ui.Get<ListBox>(fe, "EventsListBox").SelectedIndex = 1;
                Ui.Click(fe.Menu, "Action");
                Ui.Click(fe.Menu, "Back");
                Ui.Click(fe.Menu, "Back");
            });
            // Index 1 matches the SelectedIndex set above, with the same type 3, today and a day
            // interval of -3.
            var shown = Server.Events(3, DateTime.Today, -3, 0)[1];
            // Type 1 reads Alarm and any other type Fault, and the zone is Id % 7, so an event
            // with Id 10 shows zone 3.
            Assert.Equal("Server response: Event " + shown.Id + ": " + (shown.Type == 1 ? "Alarm" : "Fault") + " at " +
                         shown.Time.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) +
                         ", zone " + shown.Id % 7 + ".", log.Last());
        }

        [Fact]
        public void AnswerShortOfAnEventShowsNoEvents()
        {
            // Connect requests and requests carrying Authorization get a 200 whose four-byte body
            // is none; the rest get a Digest 401. The events answer therefore holds no event.
            using (var server = new ScriptedServer(head => head.StartsWith("GET /connect ") || head.Contains("Authorization:")
                ? new[] { "HTTP/1.1 200 OK\r\nContent-Length: 4\r\n\r\nnone" }
                : new[] { "HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Digest realm=\"r\", nonce=\"1\"\r\nContent-Length: 0\r\n\r\n" }))
            {
                Profile.Port = server.Port;
                Events(fe =>
                {
                    Ui.Click(fe.Menu, "Action");
                    Assert.Equal(new[] { "No events" }, Listed(fe));
                    Ui.Click(fe.Menu, "Back");
                    Ui.Click(fe.Menu, "Back");
                });
            }
        }

        [Fact]
        public void BadIntervalShowsErrorAndBackReturnsThenCloses()
        {
            FormEvents events = null;
            var log = Events(fe =>
            {
                events = fe;
                // The text two is not a number, so Action must send no request and leave the
                // settings panel in front at child index 0. The log gets the wrong-data error.
                int before = RequestCount;
                Ui.Get<TextBox>(fe, "TimeIntervalTextBox").Text = "two";
                Ui.Click(fe.Menu, "Action");
                Assert.Equal(before, RequestCount);
                Assert.Equal(0, fe.Controls.GetChildIndex(Ui.Get<Panel>(fe, "EventsSettingsPanel")));
                Ui.Get<TextBox>(fe, "TimeIntervalTextBox").Text = "0";
                Ui.Click(fe.Menu, "Action");
                Assert.Equal(0, fe.Controls.GetChildIndex(Ui.Get<Panel>(fe, "EventsListPanel")));
                // Back from the list returns to the settings panel, and Back there closes the
                // form, as the Visible check after the run confirms.
                Ui.Click(fe.Menu, "Back");
                Assert.Equal(0, fe.Controls.GetChildIndex(Ui.Get<Panel>(fe, "EventsSettingsPanel")));
                Ui.Click(fe.Menu, "Back");
            });
            Assert.Contains("Error: Wrong data: check the values.", log);
            Assert.False(events.Visible);
        }
    }
}
