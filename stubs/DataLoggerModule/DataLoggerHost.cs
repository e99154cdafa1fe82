// Stand-in for the data logger module: hosts the data-logging configuration service
// (IDataLoggingConfig) and writes each configuration it receives to a file of its own.
using System.IO;
using System.ServiceModel;
using DalneTec.SST.Common;

namespace DataLoggerModule
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class DataLoggerHost : IDataLoggingConfig
    {
        public const string Address = "net.tcp://127.0.0.1:9872/DataLoggingConfig";
        private readonly string _receivedFile;
        private ServiceHost _serviceHost;

        public DataLoggerHost(string receivedFile)
        {
            _receivedFile = receivedFile;
        }

        public void Start()
        {
            _serviceHost = new ServiceHost(this);
            _serviceHost.AddServiceEndpoint(typeof(IDataLoggingConfig), new NetTcpBinding(), Address);
            _serviceHost.Open();
        }

        public void Stop()
        {
            _serviceHost.Abort();
        }

        public void SetDataLoggingConfigData(string data)
        {
            File.WriteAllText(_receivedFile, data);
        }
    }
}
