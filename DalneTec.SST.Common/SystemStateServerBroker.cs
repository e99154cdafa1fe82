using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;

namespace DalneTec.SST.Common
{
    /// <summary>
    /// Server side of the duplex link to the modules (the System State Server); the modules connect
    /// with SystemStateServerCallbackBroker. Calls are not marshalled to the caller's UI thread, so a
    /// UI thread blocked in a wait below cannot hold them up.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SystemStateServerBroker : ISystemStateServer
    {
        private ServiceHost _serviceHost;
        private AutoResetEvent _clientInitializationCompletedEvent = new AutoResetEvent(false);
        private AutoResetEvent _clientUninitializationCompletedEvent = new AutoResetEvent(false);
        // Callback channels of the initialized clients, in order of initialization.
        private List<ISystemStateServerCallback> _clients = new List<ISystemStateServerCallback>();

        public void RunSystemStateServer()
        {
            _serviceHost = new ServiceHost(this);
            _serviceHost.AddServiceEndpoint(typeof(ISystemStateServer), new NetTcpBinding(), Constants.UrlStart + Constants.SystemStateServerIP + Constants.ForwardSlash + Constants.SystemStateServiceEndPoint);
            _serviceHost.Open();
        }

        public void StopSystemStateServer()
        {
            _serviceHost.Abort();
        }

        public void ResetClientInitializationCompletedEvent()
        {
            _clientInitializationCompletedEvent.Reset();
        }

        public void WaitOnClientInitializationCompletedEvent()
        {
            _clientInitializationCompletedEvent.WaitOne();
        }

        /// <summary>
        /// Asks each initialized client, the last initialized first, to uninitialize and waits up to
        /// timeout for its Uninitialized.
        /// </summary>
        public void UninitializeClients(TimeSpan timeout)
        {
            List<ISystemStateServerCallback> clients;
            lock (_clients)
            {
                clients = new List<ISystemStateServerCallback>(_clients);
                _clients.Clear();
            }
            clients.Reverse();
            foreach (ISystemStateServerCallback client in clients)
            {
                _clientUninitializationCompletedEvent.Reset();
                try
                {
                    client.Uninitialize();
                    _clientUninitializationCompletedEvent.WaitOne(timeout);
                }
                catch (CommunicationException)
                {
                    // The client is gone.
                }
            }
        }

        public void Initialized(string clientName)
        {
            lock (_clients)
            {
                _clients.Add(OperationContext.Current.GetCallbackChannel<ISystemStateServerCallback>());
            }
            _clientInitializationCompletedEvent.Set();
        }

        public void KeepAlive()
        {
            //Simple KeepAlive does nothing.
        }

        public bool Uninitialized(string clientName)
        {
            _clientUninitializationCompletedEvent.Set();
            return true;
        }
    }
}
