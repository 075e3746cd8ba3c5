// Stand-in for TalleZa.Library.MediaCenter (the maker's library, which cannot be had): reads and
// writes the attributes of a .dvr-ms recording. A .dvr-ms file is an ASF file; its attributes are
// the descriptors of the header's Extended Content Description object. Values are kept as
// string (Unicode), byte[] (binary), bool (BOOL), int (DWORD), long (QWORD) and short (WORD).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace TalleZa.Library.MediaCenter
{
    public sealed class DvrmsMetadataEditor : IDisposable
    {
        private static readonly Guid HeaderObject = new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C");
        private static readonly Guid ExtendedContentDescription = new Guid("D2D0A440-E307-11D2-97F0-00A0C95EA850");

        private readonly string fileName;
        private readonly long headerSize;
        private readonly List<byte[]> otherObjects = new List<byte[]>();
        private readonly Hashtable attributes = new Hashtable();

        public DvrmsMetadataEditor(string fileName)
        {
            this.fileName = fileName;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (new Guid(reader.ReadBytes(16)) != HeaderObject)
                {
                    throw new InvalidDataException("Not an ASF file: " + fileName);
                }
                headerSize = reader.ReadInt64();
                int count = reader.ReadInt32();
                reader.ReadBytes(2);
                for (int i = 0; i < count; i++)
                {
                    Guid id = new Guid(reader.ReadBytes(16));
                    long size = reader.ReadInt64();
                    if (id == ExtendedContentDescription)
                    {
                        ReadDescriptors(reader);
                    }
                    else
                    {
                        reader.BaseStream.Seek(-24, SeekOrigin.Current);
                        otherObjects.Add(reader.ReadBytes((int)size));
                    }
                }
            }
        }

        private void ReadDescriptors(BinaryReader reader)
        {
            int count = reader.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadUInt16())).TrimEnd('\0');
                int type = reader.ReadUInt16();
                byte[] data = reader.ReadBytes(reader.ReadUInt16());
                object value;
                switch (type)
                {
                    case 0: value = Encoding.Unicode.GetString(data).TrimEnd('\0'); break;
                    case 2: value = BitConverter.ToInt32(data, 0) != 0; break;
                    case 3: value = BitConverter.ToInt32(data, 0); break;
                    case 4: value = BitConverter.ToInt64(data, 0); break;
                    case 5: value = BitConverter.ToInt16(data, 0); break;
                    default: value = data; break;
                }
                attributes[name] = value;
            }
        }

        public IDictionary GetAttributes()
        {
            return new Hashtable(attributes);
        }

        public MetaDataPicture GetWMPicture()
        {
            byte[] data = attributes["WM/Picture"] as byte[];
            return data == null ? null : MetaDataPicture.FromBytes(data);
        }

        /// <summary>
        /// Writes the given attributes over the stored ones (the others stay) and rewrites the
        /// file's header.
        /// </summary>
        public void SetAttributes(IDictionary values)
        {
            foreach (DictionaryEntry entry in values)
            {
                attributes[entry.Key] = entry.Value is MetaDataPicture ? ((MetaDataPicture)entry.Value).ToBytes() : entry.Value;
            }

            MemoryStream objects = new MemoryStream();
            foreach (byte[] o in otherObjects) { objects.Write(o, 0, o.Length); }
            byte[] ecd = WriteDescriptors();
            objects.Write(ecd, 0, ecd.Length);

            string temp = fileName + ".tmp";
            using (FileStream source = File.OpenRead(fileName))
            using (BinaryWriter writer = new BinaryWriter(File.Create(temp)))
            {
                writer.Write(HeaderObject.ToByteArray());
                writer.Write(30 + objects.Length);
                writer.Write(otherObjects.Count + 1);
                writer.Write(new byte[] { 1, 2 });
                writer.Write(objects.ToArray());
                source.Seek(headerSize, SeekOrigin.Begin);
                source.CopyTo(writer.BaseStream);
            }
            File.Delete(fileName);
            File.Move(temp, fileName);
        }

        private byte[] WriteDescriptors()
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write((ushort)attributes.Count);
            foreach (DictionaryEntry entry in attributes)
            {
                byte[] name = Encoding.Unicode.GetBytes(entry.Key + "\0");
                ushort type;
                byte[] data;
                object value = entry.Value;
                if (value is string) { type = 0; data = Encoding.Unicode.GetBytes(value + "\0"); }
                else if (value is bool) { type = 2; data = BitConverter.GetBytes((bool)value ? 1 : 0); }
                else if (value is int) { type = 3; data = BitConverter.GetBytes((int)value); }
                else if (value is long) { type = 4; data = BitConverter.GetBytes((long)value); }
                else if (value is short) { type = 5; data = BitConverter.GetBytes((short)value); }
                else { type = 1; data = (byte[])value; }
                writer.Write((ushort)name.Length);
                writer.Write(name);
                writer.Write(type);
                writer.Write((ushort)data.Length);
                writer.Write(data);
            }

            MemoryStream result = new MemoryStream();
            BinaryWriter objectWriter = new BinaryWriter(result);
            objectWriter.Write(ExtendedContentDescription.ToByteArray());
            objectWriter.Write(24 + body.Length);
            objectWriter.Write(body.ToArray());
            return result.ToArray();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Typed reads from an attribute dictionary; a missing attribute gives the empty value.
    /// </summary>
    public static class MetaDataTags
    {
        public static string GetString(string name, IDictionary attributes)
        {
            object value = attributes[name];
            return value == null ? string.Empty : value.ToString();
        }

        public static TimeSpan GetTimeSpan(string name, IDictionary attributes)
        {
            return new TimeSpan(GetLong(name, attributes));
        }

        /// <summary>A date stored as text (e.g. "2007-10-17T00:00:00Z") or as ticks.</summary>
        public static DateTime GetDateTime(string name, IDictionary attributes)
        {
            object value = attributes[name];
            DateTime date;
            if (value is string && DateTime.TryParse((string)value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out date))
            {
                return date;
            }
            return value is long ? new DateTime((long)value) : DateTime.MinValue;
        }

        public static bool GetBool(string name, IDictionary attributes)
        {
            object value = attributes[name];
            return value is bool ? (bool)value : Convert.ToInt64(value ?? 0) != 0;
        }

        public static int GetInt(string name, IDictionary attributes)
        {
            return (int)GetLong(name, attributes);
        }

        public static long GetLong(string name, IDictionary attributes)
        {
            object value = attributes[name];
            return value == null || value is byte[] || value is string ? 0 : Convert.ToInt64(value);
        }
    }

    /// <summary>
    /// WM/Picture: picture type (byte), data length (DWORD), MIME type and description
    /// (null-terminated UTF-16), then the image bytes.
    /// </summary>
    public class MetaDataPicture
    {
        private byte[] data;
        private string mimeType = "image/jpeg";


        public Image Picture
        {
            get { return Image.FromStream(new MemoryStream(data)); }
        }

        internal static MetaDataPicture FromBytes(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            reader.ReadByte();
            int length = reader.ReadInt32();
            MetaDataPicture picture = new MetaDataPicture();
            picture.mimeType = ReadText(reader);
            ReadText(reader);
            picture.data = reader.ReadBytes(length);
            return picture;
        }

        internal byte[] ToBytes()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)3);
            writer.Write(data.Length);
            writer.Write(Encoding.Unicode.GetBytes(mimeType + "\0"));
            writer.Write(Encoding.Unicode.GetBytes("\0"));
            writer.Write(data);
            return stream.ToArray();
        }

        private static string ReadText(BinaryReader reader)
        {
            StringBuilder sb = new StringBuilder();
            char c;
            while ((c = (char)reader.ReadUInt16()) != '\0') { sb.Append(c); }
            return sb.ToString();
        }
    }
}
