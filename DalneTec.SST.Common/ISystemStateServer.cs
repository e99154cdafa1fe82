/*
 * Duplex WCF contract a client uses to report it has initialized, keep its session alive, and
 * report uninitialization, which waits for a bool reply.
 */
using System.ServiceModel;

namespace DalneTec.SST.Common
{
    [ServiceContract(CallbackContract = typeof(ISystemStateServerCallback))]
    public interface ISystemStateServer
    {
        [OperationContract(IsOneWay = true)]
        void Initialized(string clientName);

        [OperationContract(IsOneWay = true)]
        void KeepAlive();

        [OperationContract]
        bool Uninitialized(string clientName);
    }
}
