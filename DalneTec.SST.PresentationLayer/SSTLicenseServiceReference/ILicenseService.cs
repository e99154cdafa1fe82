namespace DalneTec.SST.PresentationLayer.SSTLicenseServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SSTLicenseServiceReference.ILicenseService")]
    public interface ILicenseService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/PingService", ReplyAction="http://tempuri.org/ILicenseService/PingServiceResponse")]
        bool PingService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/GetLicenseKey", ReplyAction="http://tempuri.org/ILicenseService/GetLicenseKeyResponse")]
        string GetLicenseKey(ActivationKeyType key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicenseService/GetActivationKeys", ReplyAction="http://tempuri.org/ILicenseService/GetActivationKeysResponse")]
        string[] GetActivationKeys(int numKeys);
    }
}
