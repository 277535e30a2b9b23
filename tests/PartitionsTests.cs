/*
 * Opens the partitions form from the main menu and checks the partitions it holds, the colours it
 * draws and the commands it sends against the test server. The Partitions helper keeps the form
 * and its PartitionControl in fields for the other helpers. It waits until the first page is drawn
 * and its states match the server, runs the test, then presses Back, which must return within five
 * seconds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OrionMobileWinMobile;
using OrionMobileWinMobile.Partitions;
using Xunit;

namespace Tests
{
    public class PartitionsTests : ServerTests
    {
        /// <summary>
        /// Set by the Partitions helper and read by Box, Selecter, Shown and Drawn, so these only
        /// work inside a test body.
        /// </summary>
        FormPartitions _form;
        PartitionControl _pc;

        // Menu > Partitions; test runs once the first page is drawn, then Back closes the form.
        System.Collections.Generic.List<string> Partitions(Action test)
        {
            var log = MainMenu("Partitions", Ui.On("FormPartitions", f =>
            {
                _form = (FormPartitions)f;
                _pc = Ui.Get<PartitionControl>(f, "_pc");
                Assert.True(Ui.WaitFor(() => Shown().Length > 0 && Box.Image != null), "first page drawn");
                // The drawing thread's first round ends with the states; it shares the connection.
                Assert.True(Ui.WaitFor(() => Shown().All(p => p.State == OnServer(p.Index).State)), "states");
                test();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                Ui.Click(f.Menu, "Back");
                Assert.True(watch.ElapsedMilliseconds < 5000, "Back stops the drawing thread at once");
            }));
            Assert.DoesNotContain(log, l => l.StartsWith("Error: "));
            return log;
        }

        PictureBox Box
        {
            get { return Ui.Get<PictureBox>(_form, "PartitionsPictureBox"); }
        }

        PartitionSelecter Selecter
        {
            get { return Ui.Get<PartitionSelecter>(_pc, "_selecter"); }
        }

        Partition[] Shown()
        {
            return Ui.Get<ArrayList>(_pc, "_partitions").Cast<Partition>().ToArray();
        }

        MonitoringServer.Partition OnServer(int index)
        {
            return Server.Partitions.Single(p => p.Index == index);
        }

        /// <summary>
        /// A page holds CountX * CountY partitions. Direction 0 gives the first page, 1 the one
        /// after lastIndex, and -1 the one before it, as the arrows test uses them.
        /// </summary>
        int[] Page(int direction, int lastIndex)
        {
            return Server.Page(Selecter.CountX * Selecter.CountY, direction, lastIndex).Select(p => p.Index).ToArray();
        }

        // The colour drawn in the middle of the n-th box of the page.
        Color Drawn(int n)
        {
            var s = Selecter;
            // The picture is split into CountX columns and CountY + 2 rows, and the boxes start
            // one row down. With Width 240, CountX 4, Height 300 and CountY 4, box 5 is sampled at
            // (63, 103).
            int w = Box.Width / s.CountX, h = Box.Height / (s.CountY + 2);
            Color c = ((Bitmap)Box.Image).GetPixel((n % s.CountX) * w + 3, (n / s.CountX + 1) * h + 3);
            // Rebuilt from its ARGB value so it compares equal to colours made by Color.FromArgb.
            return Color.FromArgb(c.ToArgb());
        }

        [Fact]
        public void OpeningShowsFirstPageInStateColours()
        {
            var log = Partitions(() =>
            {
                Assert.Equal(Page(0, 0), Shown().Select(p => p.Index));
                Assert.Equal(Server.Page(Shown().Length, 0, 0).Select(p => p.Name), Shown().Select(p => p.Name));
                // Waits the full 300 ms, giving the drawing time to settle.
                Ui.WaitFor(() => false, 300);
                // State 0 is drawn white, 6 silver grey, 3 blue and 1 black.
                int[] states = { 0, 6, 3, 1 };
                Color[] colours = { Color.FromArgb(255, 255, 255), Color.FromArgb(192, 192, 192), Color.FromArgb(0, 0, 255), Color.FromArgb(0, 0, 0) };
                for (int i = 0; i < states.Length; i++)
                {
                    int n = Array.FindIndex(Shown(), p => p.State == states[i]);
                    // Box 0 is where the selection starts, so a match there is replaced by the
                    // next partition with the same state.
                    Assert.Equal(colours[i], Drawn(n == 0 ? 1 + Array.FindIndex(Shown().Skip(1).ToArray(), p => p.State == states[i]) : n));
                }
                var image = (Bitmap)Box.Image;
                // A normal partition's white box shows its number in black.
                int white = Array.FindIndex(Shown(), p => p.State == 0), cw = Box.Width / Selecter.CountX;
                int ch = Box.Height / (Selecter.CountY + 2), cx = white % Selecter.CountX * cw, cy = (white / Selecter.CountX + 1) * ch;
                // Searches the box, less a 4-pixel margin, for a dark pixel.
                Assert.Contains(Enumerable.Range(4, cw - 8).SelectMany(x => Enumerable.Range(4, ch - 8).Select(y => image.GetPixel(cx + x, cy + y))),
                                c => c.R < 100 && c.G < 100 && c.B < 100);
                Assert.Contains(Enumerable.Range(0, 60), x => image.GetPixel(x, 8).ToArgb() != Color.White.ToArgb());
                // A new drawing releases the one it replaces
                Ui.Key(_form, Keys.Right);
                Assert.Throws<ArgumentException>(() => image.Width);
            });
            Assert.DoesNotContain(log, l => l.Contains("InvalidOperationException"));
        }

        [Fact]
        public void ArrowsAndTapMoveSelectionAndPage()
        {
            Partitions(() =>
            {
                var s = Selecter;
                Ui.Key(_form, Keys.Right);
                Ui.Key(_form, Keys.Down);
                // PartitionNum counts row by row: CoordY * CountX + CoordX.
                Assert.Equal(new[] { 1, 1, 1 + s.CountX }, new[] { s.CoordX, s.CoordY, s.PartitionNum });
                Ui.Key(_form, Keys.Left);
                Ui.Key(_form, Keys.Up);
                Assert.Equal(new[] { 0, 0, 0 }, new[] { s.CoordX, s.CoordY, s.PartitionNum });
                int w = Box.Width / s.CountX, h = Box.Height / (s.CountY + 2);
                Ui.TapAt(Box, 2 * w + 5, 3 * h + 5);
                // The tap lands in pixel row 3, which is grid row 2, because the first pixel row
                // lies above the boxes.
                Assert.Equal(new[] { 2, 2, 2 + 2 * s.CountX }, new[] { s.CoordX, s.CoordY, s.PartitionNum });

                int last = Shown().Last().Index;
                // Pixel row CountY is the bottom grid row, so Down from there loads the next page
                // and moves the selection to the top.
                Ui.TapAt(Box, 2 * w + 5, s.CountY * h + 5);
                Ui.Key(_form, Keys.Down);
                Assert.True(Ui.WaitFor(() => Shown().Select(p => p.Index).SequenceEqual(Page(1, last))), "next page");
                Assert.Equal(0, s.CoordY);
                int first = Shown().First().Index;
                Ui.Key(_form, Keys.Up);
                Assert.True(Ui.WaitFor(() => Shown().Select(p => p.Index).SequenceEqual(Page(-1, first))), "previous page");
                Assert.Equal(s.CountY - 1, s.CoordY);
            });
        }

        [Fact]
        public void ArmDisarmRecallChangeStatesAndBackStops()
        {
            Partitions(() =>
            {
                int n = Array.FindIndex(Shown(), p => p.State == 6);
                // The partition with state 6 must be in the first row but not in box 0, so Right
                // presses alone can reach it.
                Assert.InRange(n, 1, Selecter.CountX - 1);
                for (int i = 0; i < n; i++)
                    Ui.Key(_form, Keys.Right);
                Partition p6 = Shown()[n];
                Assert.Equal(n, Selecter.PartitionNum);
                Ui.Click(_form.Menu.MenuItems[1], "Arm");
                Assert.Equal(0, OnServer(p6.Index).State);
                Assert.Equal(0, p6.State);
                Assert.Equal(Color.FromArgb(255, 255, 255), Drawn(n));
                Ui.Click(_form.Menu.MenuItems[1], "Disarm");
                Assert.Equal(6, OnServer(p6.Index).State);
                Assert.Equal(Color.FromArgb(192, 192, 192), Drawn(n));

                // Changed only on the server: Recall partition must fetch the new state 5, which
                // is drawn red.
                OnServer(p6.Index).State = 5;
                Ui.Click(_form.Menu.MenuItems[1], "Recall partition");
                Assert.Equal(5, p6.State);
                Assert.Equal(Color.FromArgb(255, 0, 0), Drawn(n));

                // Each partition of the first page turns to state 2 on the server. Recall all must
                // bring them all, and box 0 is then drawn green.
                foreach (var p in Server.Page(Shown().Length, 0, 0))
                    p.State = 2;
                Ui.Click(_form.Menu.MenuItems[1], "Recall all");
                Assert.True(Shown().All(p => p.State == 2));
                Assert.Equal(Color.FromArgb(0, 128, 0), Drawn(0));
            });
            Assert.False(_form.Visible);
            // After Back, the form is hidden and the drawing thread has ended.
            Assert.False(Ui.Get<Thread>(_pc, "_thread").IsAlive);
        }
    }
}
