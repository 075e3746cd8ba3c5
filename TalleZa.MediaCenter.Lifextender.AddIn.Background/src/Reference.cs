#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ILifextenderHostedService", CallbackContract=typeof(ILifextenderHostedServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
public interface ILifextenderHostedService {
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/ScanMediaLibrary")]
    void ScanMediaLibrary(TalleZa.MediaCenter.Lifextender.Common.AutoScanMode scanMode);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/EstablishConnection")]
    void EstablishConnection();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILifextenderHostedService/IsUpdateAvailable", ReplyAction="http://tempuri.org/ILifextenderHostedService/IsUpdateAvailableResponse")]
    bool IsUpdateAvailable();
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/ApplyUpdate")]
    void ApplyUpdate();
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/ClientDisconnect")]
    void ClientDisconnect();
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/PingServer")]
    void PingServer();
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public interface ILifextenderHostedServiceCallback {
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/TVShowUnCommercializeComplete")]
    void TVShowUnCommercializeComplete(string fileName);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/NotifyOK")]
    void NotifyOK(string message, bool autoHide);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/NotifyOKTimeout")]
    void NotifyOKTimeout(string message, int timeout);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/PingClient")]
    void PingClient();
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/NotifyNewVersion")]
    void NotifyNewVersion(string version, bool allowUpdate);
    
    [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILifextenderHostedService/ServerDisconnect")]
    void ServerDisconnect();
}

#pragma warning restore 1591
