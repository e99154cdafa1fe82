/*
 * Connects to the system state service over a duplex net.tcp channel, calls KeepAlive on it once a
 * minute, and forwards this client's initialization and uninitialization reports. When the server
 * calls Uninitialize on the callback object, an auto-reset event is set, and
 * WaitOnClientUninitializationStartEvent blocks on that event. Initialize must run first, because
 * it creates the callback object, the factory and the proxy and starts the timer. Uninitialize
 * clears the proxy, stops the timer and aborts the factory if it is open.
 */
using System.ServiceModel;
using System.Threading;
using System.Timers;

namespace DalneTec.SST.Common
{
    public class SystemStateServerCallbackBroker
    {
        private DuplexChannelFactory<DalneTec.SST.Common.ISystemStateServer> _tcpFactory;
        private DalneTec.SST.Common.ISystemStateServer _systemStateServerProxy;
        private SystemStateServerCallback _systemStateServerCallback;
        /// <summary>
        /// Created by each start and set to null by each stop, so it is null while no timer runs.
        /// </summary>
        private System.Timers.Timer _channelKeepAliveTimer;

        private void StartChannelKeepAliveTimer()
        {
            _channelKeepAliveTimer = new System.Timers.Timer();
            _channelKeepAliveTimer.Elapsed += new System.Timers.ElapsedEventHandler(ChannelKeepAliveTimerElapsed);
            // 60000 ms gives one KeepAlive call per minute.
            _channelKeepAliveTimer.Interval = 60000;
            _channelKeepAliveTimer.Enabled = true;
            _channelKeepAliveTimer.Start();
        }
        private void StopChannelKeepAliveTimer()
        {
            if (_channelKeepAliveTimer != null)
            {
                _channelKeepAliveTimer.Stop();
                _channelKeepAliveTimer.Enabled = false;
                // Removing a freshly built delegate works because delegates to the same method on
                // the same target compare equal.
                _channelKeepAliveTimer.Elapsed -= new System.Timers.ElapsedEventHandler(ChannelKeepAliveTimerElapsed);
                _channelKeepAliveTimer = null;
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and does nothing once Uninitialize has cleared the proxy.
        /// </summary>
        private void ChannelKeepAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (_systemStateServerProxy != null)
            {
                _systemStateServerProxy.KeepAlive();
            }
        }

        public bool Initialize()
        {
            _systemStateServerCallback = new SystemStateServerCallback();
            // The InstanceContext lets the server call back into this object over the same
            // channel.
            InstanceContext systemStateServerCallbackInstanceContext = new InstanceContext(_systemStateServerCallback);

            string systemStateServerCallbackEndPoint = Constants.UrlStart + Constants.SystemStateServerIP + Constants.ForwardSlash + Constants.SystemStateServiceEndPoint;
            _tcpFactory = new DuplexChannelFactory<DalneTec.SST.Common.ISystemStateServer>(systemStateServerCallbackInstanceContext, new NetTcpBinding(), new EndpointAddress(systemStateServerCallbackEndPoint));
            _systemStateServerProxy = _tcpFactory.CreateChannel();
            // The first call opens the channel, so an unreachable endpoint throws here rather than
            // on a later timer tick.
            _systemStateServerProxy.KeepAlive();

            StartChannelKeepAliveTimer();

            // Failures surface as exceptions, so the result is true whenever the method returns.
            return true;
        }

        public void Uninitialize()
        {
            // Cleared before the timer stops, so a tick that fires during shutdown finds no proxy.
            _systemStateServerProxy = null;

            StopChannelKeepAliveTimer();

            // The factory reaches Opened once its first channel opens; otherwise nothing is
            // aborted.
            if (_tcpFactory != null && _tcpFactory.State == CommunicationState.Opened)
            {
                _tcpFactory.Abort();
            }
        }

        public void NotifyInitializationCompletion(string clientName)
        {
            if (_systemStateServerProxy != null)
            {
                _systemStateServerProxy.Initialized(clientName);
            }
        }

        public void NotifyUninitializationCompletion(string clientName)
        {
            // Unlike Initialized, this call waits for the server's reply, and the returned bool is
            // not used.
            if (_systemStateServerProxy != null)
            {
                _systemStateServerProxy.Uninitialized(clientName);
            }
        }

        /// <summary>
        /// A shutdown request that arrived before this call is kept by the event, so it releases
        /// the wait at once.
        /// </summary>
        public void WaitOnClientUninitializationStartEvent()
        {
            // Must follow Initialize, because before it the callback field is null.
            _systemStateServerCallback._clientUninitializationStartEvent.WaitOne();
        }
    }

    internal class SystemStateServerCallback
    : ISystemStateServerCallback
    {
        /// <summary>
        /// Starts unsignalled; one Set releases exactly one WaitOne, and then the event resets
        /// itself.
        /// </summary>
        internal AutoResetEvent _clientUninitializationStartEvent = new AutoResetEvent(false);

        /// <summary>
        /// The server calls this over the duplex channel to ask the client to shut down.
        /// </summary>
        public void Uninitialize()
        {
            _clientUninitializationStartEvent.Set();
        }

        public void KeepAlive()
        {
            //Simple KeepAlive does nothing.
        }
    }
}
