using System.ServiceModel;

namespace DalneTec.SST.Common
{
    /// <summary>
    /// Interface of System State Server Callback
    /// </summary>
    [ServiceContract]
    public interface ISystemStateServerCallback
    {
        /// <summary>
        /// The server call this service to notify the client to un register from the call back and call Bye().
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Uninitialize();

        /// <summary>
        /// Called by the server to keep the connection alive
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void KeepAlive();
    }
}
