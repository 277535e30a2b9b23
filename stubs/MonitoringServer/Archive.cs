// Stand-in's video archive: the records of a camera's day, computed from the camera and the date,
// and their playback frame by frame, with the magnifier's part of the frame enlarged.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace MonitoringServer
{
    public class Playback
    {
        public string Record;
        public int FrameCount;
        public bool Stopped;
        // The frames served, in order, and the magnifier's request of the last one ("" without).
        public readonly List<int> Frames = new List<int>();
        public string Magnifier = "";
    }

    public partial class Server
    {
        public readonly Dictionary<int, Playback> Playbacks = new Dictionary<int, Playback>();

        // The records of a day: none after today, else two to four twenty-minute records.
        public static string[] Records(int camera, DateTime day)
        {
            if (day.Date > DateTime.Today)
                return new string[0];
            string[] records = new string[2 + (camera + day.Day) % 3];
            for (int i = 0; i < records.Length; i++)
                records[i] = string.Format("{0:00}:00-{0:00}:20 {1}", 1 + camera + 5 * i, Cameras[camera]);
            return records;
        }

        static string[] Records(Dictionary<string, string> query)
        {
            int camera = Int(query, "CameraChoice", -1);
            string date;
            DateTime day;
            if (camera < 0 || camera >= Cameras.Length || !query.TryGetValue("Date", out date) ||
                !DateTime.TryParseExact(date, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                return null;
            return Records(camera, day);
        }

        Response VideoList(Dictionary<string, string> query)
        {
            string[] records = Records(query);
            return records == null ? Response.Status(404) : Response.Text(records);
        }

        Response Play(Dictionary<string, string> query)
        {
            int id = Int(query, "ID", -1);
            Playback p;
            if (id == -1)
            {
                string[] records = Records(query);
                int record = Int(query, "RecordChoice", -1);
                if (records == null || record < 0 || record >= records.Length)
                    return Response.Status(404);
                lock (Playbacks)
                {
                    id = Playbacks.Count + 1;
                    Playbacks[id] = new Playback { Record = records[record], FrameCount = 200 + 100 * record };
                    return Response.Text(id + "&" + Playbacks[id].FrameCount + "&");
                }
            }
            lock (Playbacks)
                if (!Playbacks.TryGetValue(id, out p) || p.Stopped)
                    return Response.Status(404);
            int frame = Int(query, "Frame", 0);
            if (frame < 0 || frame >= p.FrameCount)
                return Response.Status(404);
            Thread.Sleep(100);
            string scale;
            double zoom = 1;
            if (query.TryGetValue("Scale", out scale))
                zoom = double.Parse(scale.Replace(',', '.'), CultureInfo.InvariantCulture);
            p.Magnifier = zoom == 1 ? "" : "Scale=" + scale + "&Top=" + Int(query, "Top", 0) + "&Left=" + Int(query, "Left", 0);
            lock (p.Frames) p.Frames.Add(frame);
            using (Bitmap whole = Picture(query, Color.FromArgb(70, 50, 20), new[] { p.Record, "frame " + frame }))
            {
                if (zoom == 1)
                    return Jpeg(whole, query, new byte[25]);
                // The magnifier: the part at Left, Top of the frame scaled by Scale, in the frame's size.
                using (Bitmap part = new Bitmap(whole.Width, whole.Height))
                using (Graphics g = Graphics.FromImage(part))
                {
                    g.DrawImage(whole, new Rectangle(0, 0, part.Width, part.Height),
                                new RectangleF((float)(Int(query, "Left", 0) / zoom), (float)(Int(query, "Top", 0) / zoom),
                                               (float)(part.Width / zoom), (float)(part.Height / zoom)), GraphicsUnit.Pixel);
                    return Jpeg(part, query, new byte[25]);
                }
            }
        }

        Response StopPlay(Dictionary<string, string> query)
        {
            Playback p;
            lock (Playbacks)
                if (!Playbacks.TryGetValue(Int(query, "ID", -1), out p))
                    return Response.Status(404);
            p.Stopped = true;
            return Response.Text("stopped");
        }
    }
}
