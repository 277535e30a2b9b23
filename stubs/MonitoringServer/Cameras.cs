// Stand-in's cameras and scripts: the camera list and the scripts that /executescript runs.
using System.Collections.Generic;

namespace MonitoringServer
{
    public partial class Server
    {
        public static readonly string[] Cameras = { "Entrance", "Parking", "Hall", "Warehouse" };
        public static readonly string[] Scripts = { "Lights on", "Lights off", "Open gate", "Siren test" };

        // The scripts run, in order.
        public readonly List<string> ScriptsRun = new List<string>();

        Response ExecuteScript(Dictionary<string, string> query)
        {
            int n = Int(query, "ScriptChoice", -1);
            if (n < 0 || n >= Scripts.Length)
                return Response.Status(404);
            lock (ScriptsRun) ScriptsRun.Add(Scripts[n]);
            return Response.Text("Script \"" + Scripts[n] + "\" has run.");
        }
    }
}
