/*
 * Opens live video of a camera from the main menu and checks both the picture box and the test
 * server's live session. Play starts playback and runs the test on the video form, and NextFrame
 * waits for each new frame. Session reads the one session the server holds, so the asserts after a
 * run see what the form sent: commands, camera and the stop request.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OrionMobileWinMobile;
using OrionMobileWinMobile.Video;
using VisualComponents;
using Xunit;

namespace Tests
{
    public class LiveVideoTests : ServerTests
    {
        MonitoringServer.LiveSession Session
        {
            // Read under a lock on Live. SingleOrDefault gives null before any session exists and
            // throws if there are two.
            get { lock (Server.Live) return Server.Live.Values.SingleOrDefault(); }
        }

        // Menu > Video, the first camera, Action > Play; test runs on the open live view.
        System.Collections.Generic.List<string> Play(Action<FormVideo> test, params Tuple<string, Action<Form>>[] more)
        {
            MainMenu("Video");
            Things.SelectedIndex = 1;
            // Handlers passed in more follow the video one, for forms the test opens from the live
            // view.
            return Ui.Run(() => Ui.Click(Main.Menu.MenuItems[1], "Play"),
                          new[] { Ui.On("FormVideo", f => test((FormVideo)f)) }.Concat(more).ToArray());
        }

        static string NextFrame(FormVideo fv, string last)
        {
            var box = Ui.Get<PictureBox>(fv, "VideoPictureBox");
            string frame = null;
            // Pixels gives a comparable text of the image. Once it differs from last, a new frame
            // has been drawn, and the result is passed back as last for the next wait.
            Assert.True(Ui.WaitFor(() => (frame = Ui.Pixels(box.Image)) != null && frame != last));
            return frame;
        }

        [Fact]
        public void PlayShowsChangingFramesAndBackStops()
        {
            var log = Play(fv =>
            {
                string first = NextFrame(fv, null);
                var replaced = Ui.Get<PictureBox>(fv, "VideoPictureBox").Image;
                NextFrame(fv, first);
                // The frame replaced is released
                Assert.Throws<ArgumentException>(() => replaced.Width);
                Ui.Click(fv.Menu, "Back");
            });
            // The receiver, stopped in its wait for the picture box, says that its work is over.
            Assert.Equal(new[] { "FormVideo" }, log.Where(l => l != ": Work is over. "));
            // The server saw camera 1, and a stop for camera 1 with ID 1.
            Assert.Equal(1, Session.Camera);
            Assert.True(Session.Stopped);
            Assert.Contains(Server.Requests, r => r.StartsWith("GET /stopgetvideofromcamera?CameraChoice=1&ID=1 "));
        }

        [Fact]
        public void ButtonsAndEdgeTapsSendTheirCommands()
        {
            Play(fv =>
            {
                var reciever = Ui.Get<ImageReciever>(fv, "_imageReciever");
                var box = Ui.Get<PictureBox>(fv, "VideoPictureBox");
                var taps = new Tuple<Action, VideoCommands>[]
                {
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "ArmImageButton")), VideoCommands.ArmOnOff),
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "RecImageButton")), VideoCommands.RecOnOff),
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "MagPlusImageButton")), VideoCommands.ZoomIn),
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "MagMinusImageButton")), VideoCommands.ZoomOut),
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "NextPTZImageButton")), VideoCommands.NextPTZ),
                    Tuple.Create<Action, VideoCommands>(() => Ui.Tap(Ui.Get<ImageButton>(fv, "PrevPTZImageButton")), VideoCommands.PreviousPTZ),
                    Tuple.Create<Action, VideoCommands>(() => Ui.TapAt(box, box.Width / 2, 10), VideoCommands.MoveUp),
                    Tuple.Create<Action, VideoCommands>(() => Ui.TapAt(box, box.Width / 2, box.Height - 10), VideoCommands.MoveDown),
                    Tuple.Create<Action, VideoCommands>(() => Ui.TapAt(box, 10, box.Height / 2), VideoCommands.MoveLeft),
                    Tuple.Create<Action, VideoCommands>(() => Ui.TapAt(box, box.Width - 10, box.Height / 2), VideoCommands.MoveRight),
                };
                string frame = NextFrame(fv, null);
                foreach (var tap in taps)
                {
                    tap.Item1();
                    // Each tap must reach the server as its own command before the next one, and a
                    // fresh frame must follow it.
                    Assert.True(Ui.WaitFor(() => Session.Commands.LastOrDefault() == (int)tap.Item2), tap.Item2.ToString());
                    frame = NextFrame(fv, frame);
                    // After Arm and then Rec, the receiver's State reaches 3.
                    if (tap.Item2 == VideoCommands.RecOnOff)
                        Assert.True(Ui.WaitFor(() => reciever.State == 3), "armed and recording: " + reciever.State);
                }
                // A tap in the middle of the picture sends no command, so the final list holds
                // just the ten commands from the table.
                Ui.TapAt(box, box.Width / 2, box.Height / 2);
                Ui.Click(fv.Menu, "Back");
            });
            // Commands arrive in table order. The moves come in opposite pairs, so the pan ends at
            // 0,0, and the preset ends at 0 after next then previous.
            Assert.Equal(new[] { 101, 102, 5, 6, 7, 8, 1, 2, 3, 4 }, Session.Commands);
            Assert.Equal(new object[] { 0, 0, 1, 0 }, new object[] { Session.PanX, Session.PanY, Session.Zoom, Session.Preset });
        }

        [Fact]
        public void ArcOpensArchiveOfSameCamera()
        {
            FormArchive archive = null;
            var log = Play(fv =>
            {
                NextFrame(fv, null);
                Ui.Tap(Ui.Get<ImageButton>(fv, "ArcImageButton"));
            }, Ui.On("FormArchive", f =>
            {
                archive = (FormArchive)f;
                Ui.Click(f.Menu, "Back");
            }));
            Assert.Equal(new[] { "FormVideo", "FormArchive" }, log.Where(l => l != ": Work is over. "));
            // The archive form gets the same camera number and the very same profile object, and
            // the live session is stopped on the way.
            Assert.Equal(1, Ui.Get<int>(archive, "_cameraChoice"));
            Assert.Same(Profile, Ui.Get(archive, "_profile"));
            Assert.True(Session.Stopped);
            Assert.False(archive.Visible);
        }
    }
}
