using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    [DataContract(Name = "AutoScanMode", Namespace = "http://schemas.datacontract.org/2004/07/TalleZa.MediaCenter.Lifextender.Common")]
    [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public enum AutoScanMode
    {
        [EnumMember]
        Manual,
        [EnumMember]
        Interval,
        [EnumMember]
        Scheduled,
        [EnumMember]
        FileWatcher,
        [EnumMember]
        CommandLine,
        [EnumMember]
        MediaCenterAddIn
    }
}
