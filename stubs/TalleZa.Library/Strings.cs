// Stand-in for TalleZa.Library (the maker's shared library, which cannot be had): the string and
// XML helpers that Lifextender calls, written from their callers.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace TalleZa.Library
{
    public static class Strings
    {
        /// <summary>"SeriesTitle" gives "Series Title".</summary>
        public static string ProperSpaceEnum(string name)
        {
            return Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        /// <summary>"recorded tv" gives "Recorded Tv".</summary>
        public static string ProperCase(string text)
        {
            StringBuilder sb = new StringBuilder(text.ToLower());
            for (int i = 0; i < sb.Length; i++)
            {
                if (i == 0 || char.IsWhiteSpace(sb[i - 1])) { sb[i] = char.ToUpper(sb[i]); }
            }
            return sb.ToString();
        }

        /// <summary>A byte count as text, e.g. 1536 gives "1.5 KB".</summary>
        public static string GetFileSize(long bytes)
        {
            string[] units = { "bytes", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return unit == 0 ? string.Format("{0} bytes", bytes) : string.Format("{0:0.#} {1}", size, units[unit]);
        }
    }

    public static class Xml
    {
        public static void Serialize(object o, string path)
        {
            XmlSerializer serializer = new XmlSerializer(o.GetType());
            using (StreamWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, o);
            }
        }

        public static T Deserialize<T>(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(path))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}

namespace TalleZa.Library.Extensions
{
    public static class StringExtensions
    {
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string ProperSpaceEnum(this string name)
        {
            return Strings.ProperSpaceEnum(name);
        }

        public static string ProperCase(this string text)
        {
            return Strings.ProperCase(text);
        }
    }
}
