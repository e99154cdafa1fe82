namespace DalneTec.SST.Common {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DalneTec.SST.Common.IDataLoggingConfig")]
    public interface IDataLoggingConfig {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDataLoggingConfig/SetDataLoggingConfigData", ReplyAction="http://tempuri.org/IDataLoggingConfig/SetDataLoggingConfigDataResponse")]
        void SetDataLoggingConfigData(string data);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DataLoggingConfigClient : System.ServiceModel.ClientBase<DalneTec.SST.Common.IDataLoggingConfig>, DalneTec.SST.Common.IDataLoggingConfig {
        
        public DataLoggingConfigClient() {
        }
        
        public void SetDataLoggingConfigData(string data) {
            base.Channel.SetDataLoggingConfigData(data);
        }
    }
}
