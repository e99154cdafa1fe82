// Stand-in for the tag server module's program: runs TagServerHost and reports to the System
// State Server as a module. Arguments given by the runtime (<cfg path> True) are ignored.
using System;
using System.Threading;
using DalneTec.SST.Common;

namespace TagServerModule
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TagServerHost host = new TagServerHost();
            host.Start();
            Console.WriteLine("Tag server listening on " + TagServerHost.Address);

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
            systemStateServer.NotifyInitializationCompletion("TagServerModule");
            systemStateServer.WaitOnClientUninitializationStartEvent();
            systemStateServer.NotifyUninitializationCompletion("TagServerModule");
            systemStateServer.Uninitialize();
            // Ending the process closes the host. Under Mono, stopping it with Abort can make a
            // listener thread throw and end the process with an error.
            Environment.Exit(0);
        }
    }
}
