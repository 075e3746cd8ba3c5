// Part of the stand-ins for Windows Media Center's recorder, Comskip and dvrcut (see README): the
// body of a stand-in recording. After the ASF header comes the ASF Data object (GUID, size, file
// id, packet count, two reserved bytes) whose payload holds one byte a second of video:
// 'P' for programme, 'C' for commercial.
using System;
using System.IO;

namespace StandIn
{
    public static class RecordingBody
    {
        private static readonly Guid DataObject = new Guid("75B22636-668E-11CF-A6D9-00AA0062CE6C");

        public static void Read(string path, out byte[] header, out byte[] body)
        {
            byte[] file = File.ReadAllBytes(path);
            int headerSize = (int)BitConverter.ToInt64(file, 16);
            header = new byte[headerSize];
            Array.Copy(file, header, headerSize);
            body = new byte[file.Length - headerSize - 50];
            Array.Copy(file, headerSize + 50, body, 0, body.Length);
        }

        public static void Write(string path, byte[] header, byte[] body)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(header);
                writer.Write(DataObject.ToByteArray());
                writer.Write(50L + body.Length);
                writer.Write(Guid.NewGuid().ToByteArray());
                writer.Write((long)body.Length);
                writer.Write(new byte[] { 1, 1 });
                writer.Write(body);
            }
        }
    }
}
