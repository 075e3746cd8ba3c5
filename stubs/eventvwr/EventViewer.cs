// Stand-in for Windows' Event Viewer (an outside program): "eventvwr /c:<log>" prints the entries
// of that event log (under Mono, the log kept where MONO_EVENTLOG_TYPE says).
using System;
using System.Diagnostics;

namespace StandIn
{
    public static class EventViewer
    {
        public static int Main(string[] args)
        {
            string log = args.Length > 0 && args[0].StartsWith("/c:") ? args[0].Substring(3) : "Application";
            foreach (EventLogEntry entry in new EventLog(log).Entries)
            {
                Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}", entry.TimeGenerated, entry.EntryType, entry.Source, entry.Message);
            }
            return 0;
        }
    }
}
