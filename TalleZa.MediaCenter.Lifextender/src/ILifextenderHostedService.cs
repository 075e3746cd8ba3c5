using System.Runtime.Serialization;
using System.ServiceModel;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender
{
    public delegate void ScanFileSystemEventHandler(object sender, ScanFileSystemEventArgs e);

    /// <summary>
    /// Processing figures of the file being worked on.
    /// </summary>
    [DataContract]
    public class FileProcessingStat
    {
    }

    /// <summary>
    /// The pipe service's contract. The add-in's Reference.cs was generated from it, so the
    /// operations and their names must stay the same.
    /// </summary>
    [ServiceContract(Name = "ILifextenderHostedService", SessionMode = SessionMode.Required, CallbackContract = typeof(ILifextenderHostedServiceCallback))]
    public interface ILifextenderHostedService
    {
        [OperationContract(IsOneWay = true)]
        void ScanMediaLibrary(AutoScanMode scanMode);

        [OperationContract(IsOneWay = true)]
        void EstablishConnection();

        [OperationContract]
        bool IsUpdateAvailable();

        [OperationContract(IsOneWay = true)]
        void ApplyUpdate();

        [OperationContract(IsOneWay = true)]
        void ClientDisconnect();

        [OperationContract(IsOneWay = true)]
        void PingServer();
    }

    /// <summary>
    /// What the service calls on its clients.
    /// </summary>
    public interface ILifextenderHostedServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void TVShowUnCommercializeComplete(string fileName);

        [OperationContract(IsOneWay = true)]
        void NotifyOK(string message, bool autoHide);

        [OperationContract(IsOneWay = true)]
        void NotifyOKTimeout(string message, int timeout);

        [OperationContract(IsOneWay = true)]
        void PingClient();

        [OperationContract(IsOneWay = true)]
        void NotifyNewVersion(string version, bool allowUpdate);

        [OperationContract(IsOneWay = true)]
        void ServerDisconnect();
    }
}

namespace TalleZa.MediaCenter.Lifextender.Proxy
{
    /// <summary>
    /// A client's side of the service's callbacks.
    /// </summary>
    public interface ILifextenderHostedServiceCallback : Lifextender.ILifextenderHostedServiceCallback
    {
    }

    /// <summary>
    /// Client of the service, used by a second Lifextender to hand a scan to the running one.
    /// </summary>
    public class LifextenderHostedServiceClient : DuplexClientBase<Lifextender.ILifextenderHostedService>
    {
        public LifextenderHostedServiceClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(callbackInstance, binding, remoteAddress)
        {
        }

        public void ScanMediaLibrary(AutoScanMode scanMode)
        {
            Channel.ScanMediaLibrary(scanMode);
        }

        public void EstablishConnection()
        {
            Channel.EstablishConnection();
        }

        public void ClientDisconnect()
        {
            Channel.ClientDisconnect();
        }
    }
}
