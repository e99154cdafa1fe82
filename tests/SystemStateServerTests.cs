/*
 * Tests the handshake between SystemStateServerBroker on the runtime side and
 * SystemStateServerCallbackBroker on the module side. A module calls Initialize and
 * NotifyInitializationCompletion, which releases the broker's wait once that wait has been reset.
 * On shutdown, UninitializeClients signals the modules, and each answers with
 * NotifyUninitializationCompletion. Dispose uninitializes every module and stops the server only
 * if this test started it. The sleeps give one-way calls time to arrive before the step whose
 * order is being tested.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DalneTec.SST.Common;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The runtime's System State Server and modules talking to it over net.tcp on 127.0.0.1.
    /// Tests that open the fixed ports share the "Services" collection so they never run at once.
    /// Blocking waits run on threads of their own: under Mono, WCF needs the few pool threads.
    /// </summary>
    [Collection("Services")]
    public class SystemStateServerTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly SystemStateServerBroker _broker = new SystemStateServerBroker();
        /// <summary>
        /// Every module a test starts, so Dispose can uninitialize them even after an assert fails
        /// midway.
        /// </summary>
        private readonly List<SystemStateServerCallbackBroker> _modules = new List<SystemStateServerCallbackBroker>();
        /// <summary>
        /// Set only once RunSystemStateServer has returned, so the test without a server never
        /// calls StopSystemStateServer.
        /// </summary>
        private bool _serverRunning;

        private void RunServer()
        {
            _broker.RunSystemStateServer();
            _serverRunning = true;
        }

        private SystemStateServerCallbackBroker StartModule(string name)
        {
            SystemStateServerCallbackBroker module = new SystemStateServerCallbackBroker();
            // Listed before Initialize, so a module whose Initialize or notification throws is
            // still uninitialized in Dispose.
            _modules.Add(module);
            module.Initialize();
            module.NotifyInitializationCompletion(name);
            return module;
        }

        private static Thread StartThread(ThreadStart action)
        {
            // A background thread keeps a wait that never returns from holding the test process
            // open; callers Join it with a timeout, so a hang becomes a failed assert.
            Thread thread = new Thread(action);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        private bool BrokerWaitReturns(TimeSpan timeout)
        {
            return StartThread(_broker.WaitOnClientInitializationCompletedEvent).Join(timeout);
        }

        public void Dispose()
        {
            foreach (SystemStateServerCallbackBroker module in _modules)
            {
                module.Uninitialize();
            }
            if (_serverRunning)
            {
                _broker.StopSystemStateServer();
            }
        }

        [Fact]
        public void ModuleInitializationReleasesTheWait()
        {
            RunServer();
            // Reset before the module signals, because a signal sent before the reset does not
            // release the wait, as the next test shows.
            _broker.ResetClientInitializationCompletedEvent();

            StartModule("TagServer");

            Assert.True(BrokerWaitReturns(Timeout));
        }

        [Fact]
        public void SignalBeforeResetDoesNotReleaseTheWait()
        {
            RunServer();
            StartModule("First");
            // Let the one-way notification reach the server before the reset.
            Thread.Sleep(1000);
            _broker.ResetClientInitializationCompletedEvent();

            Thread wait = StartThread(_broker.WaitOnClientInitializationCompletedEvent);
            // A one-second Join that returns false shows the wait is still blocked, because the
            // reset discarded the first module's signal.
            Assert.False(wait.Join(TimeSpan.FromSeconds(1)));

            StartModule("Second");
            Assert.True(wait.Join(Timeout));
        }

        [Fact]
        public void ShutdownReleasesModulesInReverseOrderAndTheyAnswer()
        {
            RunServer();
            List<string> released = new List<string>();
            List<Thread> modules = new List<Thread>();
            foreach (string name in new[] { "First", "Second" })
            {
                // The event is reset for each module, so each wait is released by that module's
                // own notification, and the start order is First, then Second.
                _broker.ResetClientInitializationCompletedEvent();
                SystemStateServerCallbackBroker module = StartModule(name);
                Assert.True(BrokerWaitReturns(Timeout));
                // What a module's Main does after initializing.
                modules.Add(StartThread(() =>
                {
                    module.WaitOnClientUninitializationStartEvent();
                    lock (released)
                    {
                        released.Add(name);
                    }
                    module.NotifyUninitializationCompletion(name);
                }));
            }
            // Let both modules reach their wait.
            Thread.Sleep(500);

            _broker.UninitializeClients(Timeout);

            foreach (Thread module in modules)
            {
                Assert.True(module.Join(Timeout));
            }
            // Shutdown reaches the last-started module first.
            Assert.Equal(new[] { "Second", "First" }, released);
        }

        [Fact]
        public void ShutdownSentBeforeTheModuleWaitsStillReleasesIt()
        {
            RunServer();
            SystemStateServerCallbackBroker module = StartModule("Early");
            Assert.True(BrokerWaitReturns(Timeout));
            // UninitializeClients blocks until the module answers, so it runs on its own thread
            // while the test acts as the module.
            Thread shutdown = StartThread(() => _broker.UninitializeClients(Timeout));
            // Let the shutdown callback reach the module before it waits.
            Thread.Sleep(1000);

            // The wait returns even though the signal came before it, so the module side keeps the
            // shutdown signal set until it waits.
            Assert.True(StartThread(module.WaitOnClientUninitializationStartEvent).Join(Timeout));
            module.NotifyUninitializationCompletion("Early");
            Assert.True(shutdown.Join(Timeout));
        }

        [Fact]
        public void ShutdownDoesNotHangOnAModuleThatDoesNotAnswer()
        {
            RunServer();
            StartModule("Silent");
            Assert.True(BrokerWaitReturns(Timeout));

            // The module never answers, and the one-second limit must let UninitializeClients
            // return well inside the ten-second Join.
            Assert.True(StartThread(() => _broker.UninitializeClients(TimeSpan.FromSeconds(1))).Join(Timeout));
        }

        [Fact]
        public void ModuleInitializeFailsWhenNoServerListens()
        {
            SystemStateServerCallbackBroker module = new SystemStateServerCallbackBroker();

            // .NET reports EndpointNotFoundException, Mono the SocketException beneath it.
            Assert.ThrowsAny<Exception>(() => module.Initialize());
        }
    }
}
