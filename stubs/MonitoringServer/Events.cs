// Stand-in's event log: an event every 45 minutes over the 30 days before the server started, of
// three types (1 alarm, 2 fault, 5 partition armed), listed by type and time window.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MonitoringServer
{
    public class LogEvent
    {
        public int Id, Type;
        public DateTime Time;
        public string Text;
    }

    public partial class Server
    {
        static readonly string[] TypeNames = { "", "Alarm", "Fault", "", "", "Partition armed" };
        public readonly List<LogEvent> Log = new List<LogEvent>();

        void FillLog()
        {
            int[] types = { 1, 2, 5, 2, 5 };
            DateTime start = DateTime.Now;
            for (DateTime t = start.AddDays(-30); t < start; t = t.AddMinutes(45))
            {
                int id = Log.Count + 1;
                int type = types[id % types.Length];
                Log.Add(new LogEvent { Id = id, Type = type, Time = t,
                    Text = t.ToString("MM/dd HH:mm", CultureInfo.InvariantCulture) + " " + TypeNames[type] + ", zone " + id % 7 });
            }
        }

        // The events of EventType (1 alarm, 2 fault, 3 both, 10 all) between Date and Date plus the
        // intervals (days and hours, either sign).
        public List<LogEvent> Events(int eventType, DateTime date, int days, int hours)
        {
            DateTime end = date.AddDays(days).AddHours(hours);
            DateTime from = end < date ? end : date, to = end < date ? date : end;
            return Log.FindAll(e => e.Time >= from && e.Time < to &&
                (eventType == 10 || e.Type == eventType || eventType == 3 && e.Type < 3));
        }

        Response EventsList(Dictionary<string, string> query)
        {
            string date;
            DateTime at;
            if (!query.TryGetValue("Date", out date) ||
                !DateTime.TryParseExact(date, "MM/dd/yyyy_HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out at))
                return Response.Status(404);
            List<string> lines = new List<string>();
            foreach (LogEvent e in Events(Int(query, "EventType", 1), at, Int(query, "DateInterval", 1), Int(query, "TimeInterval", 0)))
            {
                lines.Add(e.Text);
                lines.Add(e.Type.ToString());
                lines.Add(e.Id.ToString());
            }
            return Response.Text(lines.ToArray());
        }

        Response EventInfo(Dictionary<string, string> query)
        {
            int id = Int(query, "ID", -1), type = Int(query, "EventTypeID", -1);
            LogEvent e = Log.Find(x => x.Id == id && x.Type == type);
            if (e == null)
                return Response.Status(404);
            return Response.Text("Event " + e.Id + ": " + TypeNames[e.Type] + " at " +
                                 e.Time.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + ", zone " + e.Id % 7 + ".");
        }
    }
}
