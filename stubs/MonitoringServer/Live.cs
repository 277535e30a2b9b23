// Stand-in's live video: a viewing session a camera, whose frames are drawn from its state and
// changed by the commands of Video/VideoCommands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace MonitoringServer
{
    public class LiveSession
    {
        public int Camera, Frames, PanX, PanY, Zoom = 1, Preset;
        public bool Armed, Recording, Stopped;
        public readonly List<int> Commands = new List<int>();
    }

    public partial class Server
    {
        // Live sessions by id.
        public readonly Dictionary<int, LiveSession> Live = new Dictionary<int, LiveSession>();

        Response LiveVideo(Dictionary<string, string> query)
        {
            int id = Int(query, "ID", -1);
            LiveSession s;
            lock (Live)
            {
                if (id == -1)
                {
                    int camera = Int(query, "CameraChoice", -1);
                    if (camera < 0 || camera >= Cameras.Length)
                        return Response.Status(404);
                    id = Live.Count + 1;
                    Live[id] = new LiveSession { Camera = camera };
                    return Response.Text(id.ToString());
                }
                if (!Live.TryGetValue(id, out s) || s.Stopped)
                    return Response.Status(404);
            }
            int command = Int(query, "Command", 0);
            if (command != 0)
            {
                Console.WriteLine("camera " + Cameras[s.Camera] + ": command " + command);
                Apply(s, command);
            }
            Thread.Sleep(100);
            s.Frames++;
            string[] text = {
                Cameras[s.Camera], "frame " + s.Frames, "pan " + s.PanX + "," + s.PanY,
                "zoom " + s.Zoom + "  PTZ " + s.Preset, (s.Armed ? "ARMED " : "") + (s.Recording ? "REC" : "")
            };
            byte[] state = new byte[25];
            state[24] = (byte)((s.Armed ? 1 : 0) + (s.Recording ? 2 : 0));
            using (Bitmap frame = Picture(query, Color.FromArgb(40, 60 + (30 * s.Preset % 180 + 180) % 180, 90), text))
                return Jpeg(frame, query, state);
        }

        static void Apply(LiveSession s, int command)
        {
            s.Commands.Add(command);
            switch (command)
            {
                case 1: s.PanY--; break;
                case 2: s.PanY++; break;
                case 3: s.PanX--; break;
                case 4: s.PanX++; break;
                case 5: s.Zoom++; break;
                case 6: if (s.Zoom > 1) s.Zoom--; break;
                case 7: s.Preset++; break;
                case 8: s.Preset--; break;
                case 101: s.Armed = !s.Armed; break;
                case 102: s.Recording = !s.Recording; break;
            }
        }

        Response StopLive(Dictionary<string, string> query)
        {
            LiveSession s;
            lock (Live)
                if (!Live.TryGetValue(Int(query, "ID", -1), out s))
                    return Response.Status(404);
            s.Stopped = true;
            return Response.Text("stopped");
        }

        // A picture of the asked Width x Height with the text drawn on it.
        static Bitmap Picture(Dictionary<string, string> query, Color back, string[] text)
        {
            Bitmap bitmap = new Bitmap(Int(query, "Width", 160), Int(query, "Height", 100));
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                g.Clear(back);
                for (int x = 0; x < bitmap.Width; x += 20)
                    g.DrawLine(Pens.Gray, x, 0, x, bitmap.Height);
                for (int i = 0; i < text.Length; i++)
                    g.DrawString(text[i], font, Brushes.White, 2, 2 + 13 * i);
            }
            return bitmap;
        }

        // The picture as a JPEG at the asked Quality, then the tail.
        static Response Jpeg(Bitmap bitmap, Dictionary<string, string> query, byte[] tail)
        {
            using (MemoryStream body = new MemoryStream())
            {
                EncoderParameters quality = new EncoderParameters(1);
                quality.Param[0] = new EncoderParameter(Encoder.Quality, (long)Int(query, "Quality", 50));
                ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.MimeType == "image/jpeg");
                bitmap.Save(body, jpeg, quality);
                body.Write(tail, 0, tail.Length);
                return new Response { Body = body.ToArray() };
            }
        }
    }
}
