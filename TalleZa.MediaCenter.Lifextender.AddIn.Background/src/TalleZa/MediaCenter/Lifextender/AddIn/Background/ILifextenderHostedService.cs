using System;

using System.ServiceModel;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender.AddIn.Background
{
    /// <summary>
    /// This interface defines the operations that the background service client exposes
    /// to the clients.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(global::ILifextenderHostedServiceCallback))]
    public interface ILifextenderHostedService
    {
        /// <summary>
        /// Requests the background service to scan the media library. The scan mode
        /// determines whether services shall be stopped prior to scanning or not.
        /// This implies that this operation is a long running operation, and it should
        /// be treated as an asynchronous operation, where the client may pass in a callback
        /// for the results.
        /// </summary>
        /// <param name="scanMode"></param>
        [OperationContract(IsOneWay=true)]
        void ScanMediaLibrary(AutoScanMode scanMode);

        /// <summary>
        /// Attempts to establish a connection the client backend
        /// </summary>
        [OperationContract(IsOneWay=true)]
        void EstablishConnection();

        /// <summary>
        /// Checks to see if an update is available
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        Boolean IsUpdateAvailable();

        /// <summary>
        /// Applies the available update (if one exists)
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ApplyUpdate();

        /// <summary>
        /// Notifies the backend that the client disconnects
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ClientDisconnect();

        /// <summary>
        /// Pings the backend
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PingServer();

    }
    /// <summary>
    /// Client side contracts are defined separately in the client application. These method calls
    /// are defined in the shared service contract to allow the client backend to invoke the exposed
    /// client side. As a rule, these should be operations that are generic in nature, global in
    /// scope and purpose.
    /// </summary>
    [ServiceContract]
    public interface ILifextenderHostedServiceCallback
    {
        [OperationContract(IsOneWay=true)]
        void ReportProgressToClient(ClientFeedback.ClientProgressReporterData data);

        [OperationContract(IsOneWay = true)]
        void DisplayMessage(ClientFeedback.ClientMessageData data);

        [OperationContract(IsOneWay=true)]
        void SaveCanary();

        [OperationContract(IsOneWay=true)]
        void ReloadCanary();

        [OperationContract(IsOneWay = true)]
        void BackendConnectionClosed();

        [OperationContract(IsOneWay = true)]
        void BackendDispatchNullServiceSideException();

        [OperationContract(IsOneWay = true)]
        void BackendTerminatingNoBackendClients();

        [OperationContract(IsOneWay=true)]
        void BackendTerminatingWithException(string message);

        [OperationContract(IsOneWay = true)]
        void ConnectionEstablished();

        [OperationContract(IsOneWay=true)]
        void SendAssemblyRestartRequiredMessage();

        [OperationContract(IsOneWay=true)]
        void SendSymbolLoadingFailure(string message);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LifextenderHostedServiceClient : System.ServiceModel.DuplexClientBase<TalleZa.MediaCenter.Lifextender.AddIn.Background.ILifextenderHostedService>, TalleZa.MediaCenter.Lifextender.AddIn.Background.ILifextenderHostedService
    {
        public LifextenderHostedServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        public LifextenderHostedServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public LifextenderHostedServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public LifextenderHostedServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public LifextenderHostedServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void ScanMediaLibrary(TalleZa.MediaCenter.Lifextender.Common.AutoScanMode scanMode)
        {
            base.Channel.ScanMediaLibrary(scanMode);
        }
        
        public void EstablishConnection()
        {
            base.Channel.EstablishConnection();
        }
        
        public bool IsUpdateAvailable()
        {
            return base.Channel.IsUpdateAvailable();
        }
        
        public void ApplyUpdate()
        {
            base.Channel.ApplyUpdate();
        }
        
        public void ClientDisconnect()
        {
            base.Channel.ClientDisconnect();
        }
        
        public void PingServer()
        {
            base.Channel.PingServer();
        }
    }
}
