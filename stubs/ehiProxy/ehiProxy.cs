// Stand-in for Windows Media Center's ehiProxy.dll (a host program, not rebuilt): Media Center's
// entries for its recordings. Every recording file has an entry; what is written to an entry is
// kept in an XML file (MediaCenterRecordings.xml in the common application data folder).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ehiProxy
{
    /// <summary>
    /// A ResourceMgrClass gives a RecordingDispatcher, which gives a RecordingML; its
    /// RecordingScheduleItems returns an item only for a file that exists, else null. Each item is
    /// keyed on the file's lower-cased full path. Every getter reloads MediaCenterRecordings.xml
    /// and reads that item's attribute. Every setter loads or creates the document, adds or updates
    /// the attribute (a DateTime as ticks) and saves at once. Missing values read as empty text, 0
    /// or DateTime.MinValue, and Watching is always false.
    /// </summary>
    public interface ResourceMgr
    {
        void GetTVThumb(out TVThumb thumb);
        void GetRecordingDispatcher(out RecordingDispatcher dispatcher);
    }

    public class ResourceMgrClass : ResourceMgr
    {
        public void GetTVThumb(out TVThumb thumb) { thumb = new TVThumb(); }
        public void GetRecordingDispatcher(out RecordingDispatcher dispatcher) { dispatcher = new RecordingDispatcher(); }
    }

    public class TVThumb { }

    public class RecordingDispatcher
    {
        public void GetRecordingML(out object recordingML, bool refresh) { recordingML = new RecordingML(); }
    }

    public interface IRecordingML
    {
        RecordingScheduleItems RecordingScheduleItems { get; }
    }

    internal class RecordingML : IRecordingML
    {
        public RecordingScheduleItems RecordingScheduleItems { get { return new RecordingScheduleItems(); } }
    }

    public class RecordingScheduleItems
    {
        internal static string StorePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MediaCenterRecordings.xml"); }
        }

        public IRecordingScheduleItem ItemWithFileName(string fileName)
        {
            return File.Exists(fileName) ? new RecordingScheduleItem(fileName) : null;
        }
    }

    public interface IRecordingScheduleItem
    {
        string Description { get; set; }
        int ActualSoftPostPadding { get; set; }
        int ActualSoftPrePadding { get; set; }
        int OriginalSoftPostPadding { get; set; }
        int OriginalSoftPrePadding { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        long RunTime { get; set; }
        DateTime ExpectedDeleteDate { get; set; }
        bool Watching { get; }
    }

    internal class RecordingScheduleItem : IRecordingScheduleItem
    {
        private readonly string fileName;

        internal RecordingScheduleItem(string fileName)
        {
            this.fileName = Path.GetFullPath(fileName).ToLower();
        }

        private string Get(string name)
        {
            if (!File.Exists(RecordingScheduleItems.StorePath)) { return null; }
            XElement item = XDocument.Load(RecordingScheduleItems.StorePath).Root.Elements("item").FirstOrDefault(e => (string)e.Attribute("file") == fileName);
            return item == null ? null : (string)item.Attribute(name);
        }

        private void Set(string name, object value)
        {
            XDocument doc = File.Exists(RecordingScheduleItems.StorePath) ? XDocument.Load(RecordingScheduleItems.StorePath) : new XDocument(new XElement("recordings"));
            XElement item = doc.Root.Elements("item").FirstOrDefault(e => (string)e.Attribute("file") == fileName);
            if (item == null)
            {
                item = new XElement("item", new XAttribute("file", fileName));
                doc.Root.Add(item);
            }
            item.SetAttributeValue(name, value is DateTime ? ((DateTime)value).Ticks : value);
            doc.Save(RecordingScheduleItems.StorePath);
        }

        private DateTime GetDate(string name) { string v = Get(name); return v == null ? DateTime.MinValue : new DateTime(long.Parse(v)); }
        private int GetInt(string name) { string v = Get(name); return v == null ? 0 : int.Parse(v); }

        public string Description { get { return Get("description") ?? string.Empty; } set { Set("description", value); } }
        public int ActualSoftPostPadding { get { return GetInt("actualPostPadding"); } set { Set("actualPostPadding", value); } }
        public int ActualSoftPrePadding { get { return GetInt("actualPrePadding"); } set { Set("actualPrePadding", value); } }
        public int OriginalSoftPostPadding { get { return GetInt("originalPostPadding"); } set { Set("originalPostPadding", value); } }
        public int OriginalSoftPrePadding { get { return GetInt("originalPrePadding"); } set { Set("originalPrePadding", value); } }
        public DateTime StartTime { get { return GetDate("start"); } set { Set("start", value); } }
        public DateTime EndTime { get { return GetDate("end"); } set { Set("end", value); } }
        public long RunTime { get { string v = Get("runTime"); return v == null ? 0 : long.Parse(v); } set { Set("runTime", value); } }
        public DateTime ExpectedDeleteDate { get { return GetDate("expectedDelete"); } set { Set("expectedDelete", value); } }
        public bool Watching { get { return false; } }
    }
}
