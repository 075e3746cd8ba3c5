// Stand-in for the commercial detectors Comskip and ShowAnalyzer (outside programs): finds the
// commercial time marked in a stand-in recording's body (see RecordTV/RecordingBody.cs) and
// writes an edit list, <name>.edl in the output folder: "start end 0", in seconds, a line a
// commercial. Usage: comskip.exe [--ini=file] <recording> <output folder>;
// ShowAnalyzer.exe <recording> <output folder>, or ShowAnalyzer.exe /install to record its
// folder in the registry as its installer does.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace StandIn
{
    public static class Detect
    {
        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "/install")
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ShowAnalyzer"))
                {
                    key.SetValue("InstallLocation", AppDomain.CurrentDomain.BaseDirectory);
                }
                return 0;
            }

            List<string> files = new List<string>();
            foreach (string arg in args)
            {
                if (!arg.StartsWith("--")) { files.Add(arg); }
            }
            if (files.Count != 2)
            {
                Console.Error.WriteLine("usage: <recording> <output folder>");
                return 1;
            }

            byte[] header, body;
            RecordingBody.Read(files[0], out header, out body);
            using (StreamWriter edl = new StreamWriter(Path.Combine(files[1], Path.GetFileNameWithoutExtension(files[0]) + ".edl")))
            {
                for (int i = 0; i < body.Length; i++)
                {
                    if (body[i] != 'C') { continue; }
                    int start = i;
                    while (i < body.Length && body[i] == 'C') { i++; }
                    edl.WriteLine("{0} {1} 0", start, i);
                }
            }
            return 0;
        }
    }
}
