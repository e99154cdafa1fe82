namespace DalneTec.SST.PresentationLayer.SSTLicenseServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LicenseServiceClient : System.ServiceModel.ClientBase<DalneTec.SST.PresentationLayer.SSTLicenseServiceReference.ILicenseService>, DalneTec.SST.PresentationLayer.SSTLicenseServiceReference.ILicenseService {
        
        public LicenseServiceClient() {
        }
        
        public bool PingService() {
            return base.Channel.PingService();
        }
        
        public string GetLicenseKey(DalneTec.SST.PresentationLayer.SSTLicenseServiceReference.ActivationKeyType key) {
            return base.Channel.GetLicenseKey(key);
        }
        
        public string[] GetActivationKeys(int numKeys) {
            return base.Channel.GetActivationKeys(numKeys);
        }
    }
}
