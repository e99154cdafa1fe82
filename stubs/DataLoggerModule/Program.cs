// Stand-in for the data logger module's program: runs DataLoggerHost and reports to the System
// State Server as a module. Arguments given by the runtime (<cfg path> True) are ignored.
using System;
using System.Threading;
using DalneTec.SST.Common;

namespace DataLoggerModule
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DataLoggerHost host = new DataLoggerHost("DataLoggerModule.received.xml");
            host.Start();
            Console.WriteLine("Data logger listening on " + DataLoggerHost.Address);

            SystemStateServerCallbackBroker systemStateServer = new SystemStateServerCallbackBroker();
            try
            {
                systemStateServer.Initialize();
            }
            catch (Exception)
            {
                Console.WriteLine("No System State Server; stop with Ctrl+C.");
                Thread.Sleep(Timeout.Infinite);
            }
            systemStateServer.NotifyInitializationCompletion("DataLoggerModule");
            systemStateServer.WaitOnClientUninitializationStartEvent();
            systemStateServer.NotifyUninitializationCompletion("DataLoggerModule");
            systemStateServer.Uninitialize();
            // Ending the process closes the host. Under Mono, stopping it with Abort can make a
            // listener thread throw and end the process with an error.
            Environment.Exit(0);
        }
    }
}
