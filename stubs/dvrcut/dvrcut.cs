// Stand-in for dvrcut (an outside program that cuts .dvr-ms recordings): writes the parts of a
// stand-in recording's body (see RecordTV/RecordingBody.cs) that the arguments keep into a new
// recording whose header has no metadata, as a cut does.
// Usage: dvrcut.exe <input> <output> <start> <end> [<start> <end> ...] (seconds)
using System;
using System.Globalization;
using System.IO;

namespace StandIn
{
    public static class DvrCut
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4 || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("usage: dvrcut.exe <input> <output> <start> <end> [<start> <end> ...]");
                return 1;
            }

            byte[] header, body;
            RecordingBody.Read(args[0], out header, out body);
            MemoryStream kept = new MemoryStream();
            for (int i = 2; i < args.Length; i += 2)
            {
                int start = (int)double.Parse(args[i], CultureInfo.InvariantCulture);
                int end = Math.Min(body.Length, (int)double.Parse(args[i + 1], CultureInfo.InvariantCulture));
                kept.Write(body, start, end - start);
            }

            byte[] bare = new byte[30];
            Array.Copy(header, bare, 16);
            BitConverter.GetBytes(30L).CopyTo(bare, 16);
            bare[28] = 1;
            bare[29] = 2;
            RecordingBody.Write(args[1], bare, kept.ToArray());
            return 0;
        }
    }
}
