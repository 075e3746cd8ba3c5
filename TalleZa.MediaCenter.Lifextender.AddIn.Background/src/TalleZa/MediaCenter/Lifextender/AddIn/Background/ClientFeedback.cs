using System.Runtime.Serialization;

namespace TalleZa.MediaCenter.Lifextender.AddIn.Background.ClientFeedback
{
    /// <summary>
    /// Progress that the background service reports to a client.
    /// </summary>
    [DataContract]
    public class ClientProgressReporterData
    {
    }

    /// <summary>
    /// A message that the background service shows on a client.
    /// </summary>
    [DataContract]
    public class ClientMessageData
    {
    }
}
