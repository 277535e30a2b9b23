// Stand-in's guarded partitions: forty partitions with a name, an index number and a state (the
// numbers of PartitionControl.StateToColor), served a page at a time and armed or disarmed on command.
using System;
using System.Collections.Generic;

namespace MonitoringServer
{
    public class Partition
    {
        public string Name;
        public int Index, State;
    }

    public partial class Server
    {
        public readonly List<Partition> Partitions = new List<Partition>();

        void FillPartitions()
        {
            string[] rooms = { "Office", "Hall", "Store", "Server room", "Garage" };
            int[] states = { 0, 0, 6, 0, 3, 0, 1, 6 };
            for (int i = 0; i < 40; i++)
                Partitions.Add(new Partition { Name = rooms[i % rooms.Length] + " " + (i + 1), Index = 101 + i, State = states[i % states.Length] });
        }

        // The page of at most BoxCount partitions: the first for Direction 0, the one after the
        // partition numbered LastIndex for 1, the one before it for -1, wrapping round at the ends.
        public List<Partition> Page(int boxCount, int direction, int lastIndex)
        {
            int n = Partitions.Count, count = System.Math.Min(boxCount, n);
            int last = Partitions.FindIndex(p => p.Index == lastIndex);
            int first = direction == 0 || last < 0 ? 0 : direction > 0 ? last + 1 : last - count;
            List<Partition> page = new List<Partition>();
            for (int i = 0; i < count; i++)
                page.Add(Partitions[((first + i) % n + n) % n]);
            return page;
        }

        List<Partition> Page(Dictionary<string, string> query)
        {
            return Page(Int(query, "BoxCount", 0), Int(query, "Direction", 0), Int(query, "LastIndex", 0));
        }

        Response PartitionList(Dictionary<string, string> query, bool names)
        {
            return Response.Text(Page(query).ConvertAll(p => names ? p.Name : p.Index.ToString()).ToArray());
        }

        Response PartitionState(Dictionary<string, string> query)
        {
            int index = Int(query, "PartitionIndex", -1);
            lock (Partitions)
            {
                if (index == -1)
                    return Response.Text(Page(query).ConvertAll(p => p.State.ToString()).ToArray());
                Partition partition = Partitions.Find(p => p.Index == index);
                if (partition == null)
                    return Response.Status(404);
                int command = Int(query, "PartitionCommand", 0);
                if (command == 1001)
                    partition.State = 0;
                if (command == 1002)
                    partition.State = 6;
                if (command != 0)
                    Console.WriteLine("partition " + index + ": command " + command);
                return Response.Text(partition.State.ToString());
            }
        }
    }
}
