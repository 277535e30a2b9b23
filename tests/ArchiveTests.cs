using System;
using System.Linq;
using System.Windows.Forms;
using OrionMobileWinMobile;
using OrionMobileWinMobile.Video;
using VisualComponents;
using Xunit;

namespace Tests
{
    public class ArchiveTests : ServerTests
    {
        // Menu > Video, the third camera, Action > Archive; test runs on the open archive.
        System.Collections.Generic.List<string> Archive(Action<FormArchive> test)
        {
            MainMenu("Video");
            // Index 2 is the camera behind every CameraChoice=2 request and every
            // Server.Records(2, …) comparison below.
            Things.SelectedIndex = 2;
            return Ui.Run(() => Ui.Click(Main.Menu.MenuItems[1], "Archive"), Ui.On("FormArchive", f => test((FormArchive)f)));
        }

        static string[] Listed(FormArchive fa)
        {
            // Cast<string> throws InvalidCastException if any listed item is not a string.
            return Ui.Get<ListBox>(fa, "RecordsListBox").Items.Cast<string>().ToArray();
        }

        // Picks the day with the radio button, lists its records, plays the first one.
        MonitoringServer.Playback Play(FormArchive fa)
        {
            Ui.Get<RadioButton>(fa, "TodayRadioButton").Checked = true;
            Ui.Click(fa.Menu, "Action");
            Ui.Get<ListBox>(fa, "RecordsListBox").SelectedIndex = 0;
            Ui.Click(fa.Menu, "Action");
            Assert.True(Ui.WaitFor(() => { lock (Server.Playbacks) return Server.Playbacks.Count == 1; }));
            return Server.Playbacks[1];
        }

        static int[] Frames(MonitoringServer.Playback p)
        {
            // Locks the list the server adds to while serving frames and copies it, so callers
            // compare a snapshot that no longer changes.
            lock (p.Frames) return p.Frames.ToArray();
        }

        // Taps the button and waits until count more frames have come; returns them.
        static int[] After(FormArchive fa, string button, MonitoringServer.Playback p, int count)
        {
            int before = Frames(p).Length;
            if (button != null) Ui.Tap(Ui.Get<ImageButton>(fa, button));
            // The button name is the failure message; with button null nothing is tapped and this
            // only waits.
            Assert.True(Ui.WaitFor(() => Frames(p).Length >= before + count), button);
            // Skip(before) keeps every frame served since the count was taken, which may be more
            // than count.
            return Frames(p).Skip(before).ToArray();
        }

        [Fact]
        public void EachDateChoiceListsThatDaysRecords()
        {
            Archive(fa =>
            {
                Ui.Click(fa.Menu, "Action");
                // On a 7th, for instance, camera 2 gets 2 + (2 + 7) % 3 = 2 records, 03:00-03:20
                // Hall and 08:00-08:20 Hall, their hours being 1 + 2 + 5i.
                Assert.Equal(MonitoringServer.Server.Records(2, DateTime.Today), Listed(fa));
                // Hour, checked at the start, asks for the hour up to now
                Assert.Contains(Server.Requests, r => r.StartsWith("GET /getvideolist?CameraChoice=2&TimeChoice=0&"));
                Ui.Click(fa.Menu, "Back");
                Ui.Get<RadioButton>(fa, "YesterdayRadioButton").Checked = true;
                Ui.Click(fa.Menu, "Action");
                Assert.Equal(MonitoringServer.Server.Records(2, DateTime.Today.AddDays(-1)), Listed(fa));
                Ui.Click(fa.Menu, "Back");
                Ui.Get<RadioButton>(fa, "SelectDateRadioButton").Checked = true;
                var picker = Ui.Get<DateTimePicker>(fa, "DateDateTimePicker");
                picker.Value = new DateTime(2026, 3, 7, 12, 0, 0);
                Ui.Click(fa.Menu, "Action");
                Assert.Equal(MonitoringServer.Server.Records(2, picker.Value), Listed(fa));
                // The trailing space is the one before the HTTP version in the request line, so
                // Time must be the last query parameter.
                Assert.Contains(Server.Requests, r => r.Contains("/getvideolist?CameraChoice=2&TimeChoice=3&Date=03/07/2026&Time=12:00:00 "));
                Ui.Click(fa.Menu, "Back");
                picker.Value = DateTime.Today.AddDays(2);
                Ui.Click(fa.Menu, "Action");
                Assert.Equal(new[] { "No records" }, Listed(fa));
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Back");
            });
        }

        [Fact]
        public void PlaybackControlsActOnTheFrames()
        {
            var log = Archive(fa =>
            {
                var p = Play(fa);
                After(fa, null, p, 3);
                // Frame numbers start at 1, not 0.
                Assert.Equal(new[] { 1, 2, 3 }, Frames(p).Take(3));
                After(fa, "PauseImageButton", p, 0);
                // The last frame is read between two idle waits and must stay the same across the
                // second, so no frame is served while paused.
                Ui.WaitFor(() => false, 400);
                int last = Frames(p).Last();
                Ui.WaitFor(() => false, 400);
                Assert.Equal(last, Frames(p).Last());
                // Stepping forward serves the next frame, and stepping back serves the paused one
                // again.
                Assert.Equal(new[] { last + 1 }, After(fa, "StepFwdImageButton", p, 1));
                Assert.Equal(new[] { last }, After(fa, "StepBwdImageButton", p, 1));
                var rewind = After(fa, "RewindImageButton", p, 2);
                // Rewind goes backwards one frame at a time from the paused frame.
                Assert.Equal(new[] { last - 1, last - 2 }, rewind.Take(2));
                Ui.Tap(Ui.Get<ImageButton>(fa, "FastFwdImageButton"));
                // Each Plus doubles the step between frames, 2, 4, 8, and a fourth tap keeps 8, so
                // 8 is the highest step.
                foreach (int speed in new[] { 2, 4, 8, 8 })
                {
                    var frames = After(fa, "PlusImageButton", p, 3);
                    Assert.Equal(speed, frames[2] - frames[1]);
                }
                var slower = After(fa, "MinusImageButton", p, 3);
                Assert.Equal(4, slower[2] - slower[1]);
                Assert.True(Ui.WaitFor(() => p.Stopped, 20000), "the record's end stops playback");
                // At a step of 4 the next frame may lie past the end, so the last one served must
                // be at least FrameCount − 4, which is 196 for record 0.
                Assert.True(Frames(p).Last() >= p.FrameCount - 4);
                var receiver = Ui.Get<System.Threading.Thread>(Ui.Get<VideoReciever>(fa, "_videoReciever"), "_thread");
                Assert.True(Ui.WaitFor(() => !receiver.IsAlive), "the receiver ends itself");
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Back");
            });
            // Assert.Single fails unless the log has exactly one ": Work is over. " line.
            Assert.Single(log, ": Work is over. ");
            Assert.DoesNotContain(log, l => l.StartsWith("Error: "));
        }

        [Fact]
        public void MagnifierZoomsAndPans()
        {
            Archive(fa =>
            {
                var p = Play(fa);
                var box = Ui.Get<PictureBox>(fa, "VideoPictureBox");
                After(fa, "MagnifierImageButton", p, 2);
                // In the magnifier only Plus and Minus stay visible.
                Assert.Equal(new[] { false, false, false, false, false, true, true },
                             new[] { "RewindImageButton", "StepBwdImageButton", "PauseImageButton", "StepFwdImageButton",
                                     "FastFwdImageButton", "PlusImageButton", "MinusImageButton" }
                             .Select(b => Ui.Get<ImageButton>(fa, b).Visible));
                int frame = Frames(p).Last();
                Assert.Equal("Scale=2&Top=0&Left=0", p.Magnifier);
                string before = Ui.Pixels(box.Image);
                var replaced = box.Image;
                After(fa, "PlusImageButton", p, 2);
                Assert.Equal("Scale=2.3&Top=0&Left=0", p.Magnifier);
                // A tap near the right edge moves Left by 10; for a 160 by 100 frame at scale 2.3
                // the server then draws from x = 10 / 2.3 ≈ 4.3 a part 160 / 2.3 ≈ 69.6 wide.
                Ui.TapAt(box, box.Width - 10, box.Height / 2);
                Assert.True(Ui.WaitFor(() => p.Magnifier == "Scale=2.3&Top=0&Left=10"));
                Ui.TapAt(box, box.Width / 2, box.Height - 10);
                Assert.True(Ui.WaitFor(() => p.Magnifier == "Scale=2.3&Top=10&Left=10"));
                Assert.True(Ui.WaitFor(() => Ui.Pixels(box.Image) != before));
                // The frame replaced is released
                Assert.Throws<ArgumentException>(() => replaced.Width);
                Ui.Tap(Ui.Get<ImageButton>(fa, "MinusImageButton"));
                Ui.TapAt(box, 10, box.Height / 2);
                // Minus lowers the scale below 2.3, and a tap near the left edge brings Left back
                // from 10 to 0.
                Assert.True(Ui.WaitFor(() => p.Magnifier.EndsWith("&Top=10&Left=0") && !p.Magnifier.StartsWith("Scale=2.3")));
                // Zoom and pan requests serve the same frame again, so playback holds still while
                // the magnifier is on.
                Assert.Equal(frame, Frames(p).Last());
                Ui.Tap(Ui.Get<ImageButton>(fa, "MagnifierImageButton"));
                Assert.True(Ui.Get<ImageButton>(fa, "PauseImageButton").Visible);
                After(fa, null, p, 2);
                Assert.True(Frames(p).Last() > frame);
                // Left with the magnifier on, the record plays again with all its buttons
                Ui.Tap(Ui.Get<ImageButton>(fa, "MagnifierImageButton"));
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Action");
                Assert.True(Ui.Get<ImageButton>(fa, "PauseImageButton").Visible);
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Back");
                Ui.Click(fa.Menu, "Back");
            });
        }

        [Fact]
        public void BackWalksVideoRecordsDatesThenCloses()
        {
            FormArchive archive = null;
            var log = Archive(fa =>
            {
                archive = fa;
                var p = Play(fa);
                After(fa, null, p, 2);
                Ui.Click(fa.Menu, "Back");
                Assert.True(p.Stopped);
                // Child index 0 is the front of the z-order, so the records panel is the one
                // shown.
                Assert.Equal(0, fa.Controls.GetChildIndex(Ui.Get<Panel>(fa, "RecordsPanel")));
                Ui.Click(fa.Menu, "Back");
                Assert.Equal(0, fa.Controls.GetChildIndex(Ui.Get<Panel>(fa, "DateTimePanel")));
                Ui.Click(fa.Menu, "Back");
            });
            Assert.False(archive.Visible);
            Assert.DoesNotContain(log, l => l.StartsWith("Error: "));
            // The space after ID=1 makes the id the whole query.
            Assert.Contains(Server.Requests, r => r.StartsWith("GET /stopplayvideo?ID=1 "));
        }
    }
}
