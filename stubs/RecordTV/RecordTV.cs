// Stand-in for Windows Media Center's TV recorder (a host program, not rebuilt): writes a
// stand-in recording into the record folder, with the metadata Media Center records in its ASF
// header and a body that marks programme and commercial time (see RecordingBody.cs), and keeps
// the record folder in Media Center's registry setting.
// Usage: RecordTV.exe <record folder> <series> <episode> <description> <channel> <segments>
// where segments are minutes of programme (P) and commercials (C), e.g. "20P,4C,20P".
using System;
using System.Collections;
using System.IO;
using System.Text;
using Microsoft.Win32;
using TalleZa.Library.MediaCenter;

namespace StandIn
{
    public static class RecordTV
    {
        public static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: RecordTV.exe <record folder> <series> <episode> <description> <channel> <segments e.g. 20P,4C,20P>");
                return 1;
            }
            // Media Center keeps the folder it records to in its settings.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Service\Recording"))
            {
                key.SetValue("RecordPath", Path.GetFullPath(args[0]));
            }
            Console.WriteLine(Record(args[0], args[1], args[2], args[3], int.Parse(args[4]), args[5], DateTime.MinValue));
            return 0;
        }

        /// <summary>
        /// Writes the recording; a start of DateTime.MinValue means one that ends now.
        /// </summary>
        public static string Record(string folder, string series, string episode, string description, int channel, string segments, DateTime start)
        {
            StringBuilder body = new StringBuilder();
            foreach (string segment in segments.Split(','))
            {
                string s = segment.Trim().ToUpper();
                body.Append(s[s.Length - 1], int.Parse(s.Substring(0, s.Length - 1)) * 60);
            }

            if (start == DateTime.MinValue) { start = DateTime.Now.AddSeconds(-body.Length); }
            string path = Path.Combine(folder, string.Format("{0}_{1}_{2:yyyy_MM_dd_HH_mm_ss}.dvr-ms", series.Replace(' ', '_'), channel, start));
            byte[] header = new byte[30];
            Array.Copy(new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C").ToByteArray(), header, 16);
            BitConverter.GetBytes(30L).CopyTo(header, 16);
            header[28] = 1;
            header[29] = 2;
            RecordingBody.Write(path, header, Encoding.ASCII.GetBytes(body.ToString()));

            Hashtable attributes = new Hashtable();
            attributes["Title"] = series;
            attributes["WM/SubTitle"] = episode;
            attributes["WM/SubTitleDescription"] = description;
            attributes["WM/MediaOriginalChannel"] = channel;
            attributes["Duration"] = TimeSpan.FromSeconds(body.Length).Ticks;
            attributes["WM/WMRVEncodeTime"] = start.ToUniversalTime().Ticks;
            using (DvrmsMetadataEditor editor = new DvrmsMetadataEditor(path))
            {
                editor.SetAttributes(attributes);
            }
            return path;
        }
    }
}
